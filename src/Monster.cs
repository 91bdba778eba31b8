/*
 * Base enemy: flies on a manual velocity with gravity, deals with damage and death rewards, and
 * reports its removal to the dispatcher that spawned it under an id. On death it may drop a pickup
 * or coins, adds speed to the viking and combo-scaled score, then either plays a death animation
 * or explodes and is removed at once. Subclasses override Start, Update, Hurt and Die and reuse
 * the shared fields and Clear.
 */
using UnityEngine;

public class Monster : MonoBehaviour
{
	public Viking viking;
	public MonsterDispatcher parentDispatcher;
	public GameObject explosion;
	public GameObject bomb;
	public int id;
	public Vector3 velo;

	protected enum STATE {
		JUMP,
		STRAFE,
		CHARGE,
		ATTACK,
		FALL
	}

	public int health = 1;
	protected int healthMax;
	public int cost = 3;
	public int maxCount;
	public int type;
	public HealthBar healthBar;
	public GameObject scorePop;

	protected Animator anim;

	public virtual void Awake() {}

	/// <summary>
	/// Shared by every monster; while above zero, Die skips that pickup for all of them.
	/// </summary>
	public static float quadDelay = 0;
	public static float spreadDelay = 0;

	// Use this for initialization
	public virtual void Start ()
	{
		// Side push toward the centre: right of x 0 moves left at 3, otherwise right.
		float offsX = transform.position.x > 0? -3 : 3;
		velo = Vector3.up * 8 + new Vector3(offsX, 0, 0); //Vel up start
		
		state = STATE.JUMP;	//Set state
		viking = GameObject.Find("Viking").GetComponent<Viking>();

		// Captured from the inspector value so the health bar ratio starts at 1.
		healthMax = health;

		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		velo.y -= GameConfig.monsterGravity * Time.deltaTime;	//Apply gravity
		transform.Translate(velo * Time.deltaTime);	//Move

		// Reporting to the dispatcher before destroying keeps its per-type counts in step.
		if (transform.localPosition.y < -2) {
			if (parentDispatcher)
				parentDispatcher.RemoveMonster(id);
			Destroy(gameObject);
		}
	}
	
	public AudioClip audioDeath;
	public AudioClip audioHurt;
	public AudioClip audioAttack;

	/// <summary>
	/// Combo grows only if the monster was alive before the hit. Bar gets the ratio, e.g. 3 of 4
	/// gives 0.75. Always returns true here; Monster_Shield returns false while shielded.
	/// </summary>
	public virtual bool Hurt(int hp) {
		if (health > 0)
			Game.viking.ComboAdd();

		health -= hp;
		
		if (healthBar != null) {
			healthBar.Health = health / (float)healthMax;
		}
		
		if (health <= 0) {
			Die();
		} else {
			if (audioHurt) {
				AudioManager.PlaySound(audioHurt, transform.position);
			}
		}

		return true;
	}

	protected STATE state;

	protected bool isDead;

	public virtual void Die() {
		if (isDead) return;
		// rand is 0 to 100 inclusive; quad, spread and money are tried in that order, so a later
		// chance only applies when earlier ones fail or are on delay.
		int rand = Random.Range(0, 101);

		if (rand < Game.quadChance && Monster.quadDelay <= 0) {
			Instantiate(Game.instance.pickupQuad, transform.position, Quaternion.identity);
			Monster.quadDelay = Game.quadDelay;
		} else
			if (rand < Game.spreadChance && Monster.spreadDelay <= 0) {
				Instantiate(Game.instance.pickupSpread, transform.position, Quaternion.identity);
				Monster.spreadDelay = Game.spreadDelay;
		} else
			if (rand < Game.moneyChance) {

				int value = (int) ((Game.viking.heightCurrent/10/100 + cost*10) * Game.moneyRate);

				GameObject money;
				// Coins split value into tiers: value 347 gives 7 small, 2 medium and 3 large
				// coins.
				for (int i = 0; i < value%20; i++) {
					money = (GameObject)Instantiate(Game.instance.pickupCoin0, transform.position + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0), Quaternion.identity);

					// Pushes each coin away along its random offset from the monster.
					money.rigidbody2D.AddForce((money.transform.position - transform.position)*150);
					PickUp pup = money.GetComponent<PickUp>();
					pup.type = PickUp.TYPE.COIN0;
				}
				for (int i = 0; i < value%100/20; i++) {
					money = (GameObject)Instantiate(Game.instance.pickupCoin1, transform.position + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0), Quaternion.identity);

					money.rigidbody2D.AddForce((money.transform.position - transform.position)*150);
					PickUp pup = money.GetComponent<PickUp>();
					pup.type = PickUp.TYPE.COIN1;
				}
				for (int i = 0; i < value/100; i++) {
					money = (GameObject)Instantiate(Game.instance.pickupCoin2, transform.position + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0), Quaternion.identity);

					money.rigidbody2D.AddForce((money.transform.position - transform.position)*150);
					PickUp pup = money.GetComponent<PickUp>();
					pup.type = PickUp.TYPE.COIN2;
				}
			}
		
		KillMeter.AddKillCount();

		if (audioDeath) {
			AudioManager.PlaySound(audioDeath, transform.position);
		}

		// Reward, e.g. cost 3 with combo 4 adds 120 score.
		Game.viking.speedActual += cost;
		GameObject pop = (GameObject)Instantiate(scorePop, new Vector3(transform.position.x, transform.position.y, -7.6f), Quaternion.identity);
		pop.GetComponent<BonusDigits>().SetNumber(cost * 10 * Game.viking.comboCount);
		Game.score += cost * 10 * Game.viking.comboCount;
		// With an Animator the object is left in place here; without one it explodes and is
		// removed now.
		if (anim) {
			anim.SetTrigger("Death");
		} else {
			Instantiate(explosion, transform.position, Quaternion.identity);
			if (parentDispatcher)
				parentDispatcher.RemoveMonster(id);
			Destroy(gameObject);
		}

		// Guard checked at the top of Die, so repeated hits give no extra rewards.
		isDead = true;
	}

	/// <summary>
	/// Removal with no rewards, explosion or sound.
	/// </summary>
	public void Clear() {
		if (parentDispatcher)
			parentDispatcher.RemoveMonster(id);
		Destroy(gameObject);
	}

	public void JumpAtRandom() {
		// Int overload: the result is 7 to 10.
		velo.y = Random.Range(7, 11);
	}
}
