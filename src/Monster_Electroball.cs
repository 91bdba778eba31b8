/*
 * Jumps, then strafes between x -6 and 6 while bobbing and firing projectiles, removed below local
 * y -3.
 */
using UnityEngine;

public class Monster_Electroball : Monster {

	public GameObject projectile;

	private float strafeOffset = 0;

	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		cost = 5;
		velo = Vector3.up * 7; //Vel up start
	}
	
	private float shotCooldown = 2;

	// Update is called once per frame
	public override void Update ()
	{
		// Own state machine replaces base.Update; JUMP falls under gravity until the apex, then
		// STRAFE starts moving right.
		switch (state) {
		case STATE.JUMP:
			velo.y -= GameConfig.monsterGravity * Time.deltaTime;
			if (velo.y <= 0) {
				state = STATE.STRAFE;
				velo.x = 3;
			}
			break;

		case STATE.STRAFE:
			// Bob of amplitude 1.7 with phase advancing 4 per second, a period of about 1.57 s.
			velo.y = Mathf.Sin(strafeOffset) * 1.7f;

			if (transform.position.x < -6) {
				velo.x = 3;
			} else if (transform.position.x > 6) {
				velo.x = -3;
			}

			strafeOffset += 4 * Time.deltaTime;

			// First shot after 2 s of strafing, then every 3 s.
			shotCooldown -= Time.deltaTime;
			if (shotCooldown <= 0) {
				shotCooldown = 3;
				GameObject clone = (GameObject)Instantiate(projectile, transform.position, Quaternion.identity);
				// Parented so the shot moves with the ball.
				clone.transform.parent = transform;
				clone.GetComponent<BallLightningProjectile>().viking = viking;
				anim.SetTrigger("Attack");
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
		if (transform.localPosition.y < -3) {
			if (parentDispatcher)
				parentDispatcher.RemoveMonster(id);
			Destroy(gameObject);
		}
	}
}
