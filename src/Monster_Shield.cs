/*
 * Jumps, then strafes while toggling a shield, and ignores damage while shielded.
 */
using UnityEngine;

public class Monster_Shield : Monster {
	
	private bool shielded;
	public GameObject shotGO;

	private float strafeOffset;
	private float stateTime;
	private float shieldDelay = 1;

	// Use this for initialization
	public override void Start ()
	{
		base.Start();

		cost = 5;
		// Shield starts closed, as shielded goes from false to true.
		ToggleShield();
		velo = Vector3.up * 9;
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		switch (state) {
		case STATE.JUMP:
			velo.y -= GameConfig.monsterGravity * Time.deltaTime;
			if (velo.y <= 0) {
				state = STATE.STRAFE;
				velo.x = 3;
			}
			break;
			
		case STATE.STRAFE:
			velo.y = Mathf.Sin(strafeOffset) * 1.7f;
			
			if (transform.position.x < -6) {
				velo.x = 3;
			} else if (transform.position.x > 6) {
				velo.x = -3;
			}
			
			strafeOffset += 4 * Time.deltaTime;
			stateTime += Time.deltaTime;

			// Toggling happens only in STRAFE: first open after 1 s, then a switch every 2 s.
			shieldDelay -= Time.deltaTime;
			if (shieldDelay <= 0) {
				ToggleShield();
				shieldDelay = 2;
			}
			break;

		case STATE.FALL:
			velo.y -= GameConfig.monsterGravity * Time.deltaTime;
			break;
		}
		
		transform.Translate(velo * Time.deltaTime);
		if (transform.localPosition.y < -2) {
			if (parentDispatcher)
				parentDispatcher.RemoveMonster(id);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// While shielded no health, combo or bar change happens, and false tells the caller the hit
	/// failed.
	/// </summary>
	public override bool Hurt(int hp) {
		if (!shielded)
			return base.Hurt(hp);
		else {
			return false;
		}
	}

	private void ToggleShield() {
		// Trigger is chosen from the state before the flip: closed plays Open, open plays Close.
		if (shielded) {
			GetComponent<Animator>().SetTrigger("Open");
		} else {
			GetComponent<Animator>().SetTrigger("Close");
		}
		shielded = !shielded;
	}
}
