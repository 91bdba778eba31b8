using UnityEngine;

//The game's settings and score
public class Game : MonoBehaviour {

	public static float[] levelMilestones = { 300, 1000, 2500, 5000, 8000 };
	public static float[] lavaSpeed = { 20, 60, 110, 180, 260, 340 };
	public static int[] monsterLimit = { 3, 4, 4, 5, 5, 6 };

	//Percent thresholds of a drop, tried in this order
	public static int quadChance = 5;
	public static int spreadChance = 10;
	public static int moneyChance = 50;

	//Seconds between two drops of a kind
	public static float quadDelay = 20;
	public static float spreadDelay = 10;
	public static float moneyRate = 1;

	public static int score;
	public static Viking viking;
	public static Game instance;

	public GameObject pickupQuad;
	public GameObject pickupSpread;
	public GameObject pickupCoin0;
	public GameObject pickupCoin1;
	public GameObject pickupCoin2;

	void Awake () {
		instance = this;
		score = 0;
	}

	// Update is called once per frame
	void Update () {
		Monster.quadDelay -= Time.deltaTime;
		Monster.spreadDelay -= Time.deltaTime;
	}
}
