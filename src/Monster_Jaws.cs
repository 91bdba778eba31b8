/*
 * Cycles through jump, strafe, charge and a fast upward attack, then falls until removed below
 * local y -2; it hurts the viking only on contact while attacking. Start skips base.Start, so
 * there is no side push, and sets cost and healthMax itself.
 */
using UnityEngine;

public class Monster_Jaws : Monster {
	
	public GameObject greenBlood;
	private float strafeOffset;
	private float stateTime;

	// Use this for initialization
	public override void Start ()
	{
		velo = Vector3.up * 7.4f;
		state = STATE.JUMP;	
		viking = GameObject.Find("Viking").GetComponent<Viking>();

		cost = 4;

		healthMax = health;

		anim = GetComponent<Animator>();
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
			// After 2.3 s of strafing it stops dead and winds up.
			if (stateTime > 2.3f) {
				state = STATE.CHARGE;
				velo.x = 0;
				velo.y = 0;
				stateTime = 0;
				anim.SetTrigger("Prefire");
			}

			break;
			
		case STATE.CHARGE:
			stateTime += Time.deltaTime;
			// Half a second of wind-up, then launches upward at 18.
			if (stateTime > 0.5f) {
				state = STATE.ATTACK;
				velo.y = 18;
				anim.SetTrigger("Attack");
			}
			break;
			
		case STATE.ATTACK:
			// Above y 11 the attack ends: blood spawns and it drops at -9, gravity adding to the
			// fall.
			if (transform.position.y > 11) {
				Instantiate(greenBlood, transform.position, Quaternion.identity);

				state = STATE.FALL;
				velo.y = -9;
				if (audioAttack) {
					AudioManager.PlaySound(audioAttack, transform.position);
				}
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

	public override void Die ()
	{
		// Clear after base.Die is harmless if base already reported removal, since RemoveMonster
		// ignores unknown ids.
		base.Die();
		Instantiate(explosion, transform.position, Quaternion.identity);
		Clear();
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.layer == LayerMask.NameToLayer("Viking") && state == STATE.ATTACK) {
			viking.Hurt(1);
		}
	}
}
