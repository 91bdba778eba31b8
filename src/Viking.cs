using UnityEngine;

//The hero: he climbs the tower, his speed raised by the monsters he kills
public class Viking : MonoBehaviour {

	public float speed = 2;
	public int health = 5;

	public float speedActual;
	public float heightCurrent;
	public float heightPrev;
	public int comboCount;

	public MonsterDispatcher dispatcher;

	void Awake () {
		Game.viking = this;
	}

	// Use this for initialization
	void Start () {
		speedActual = speed;
		dispatcher.Enable();
	}
	
	// Update is called once per frame
	void Update () {
		heightPrev = heightCurrent;
		heightCurrent += speedActual * Time.deltaTime;
	}

	public void ComboAdd() {
		comboCount++;
	}

	public void Hurt(int hp) {
		health -= hp;
		comboCount = 0;
		if (health <= 0) {
			speedActual = 0;
			dispatcher.Disable();
		}
	}
}
