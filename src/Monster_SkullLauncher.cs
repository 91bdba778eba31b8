/*
 * Runs a monster that enters from one screen edge, walks inward, attacks once, then walks back out
 * and removes itself. Update moves it until it is within 10 units of the centre, then fires the
 * "Attack" trigger; the animation event calls Shoot, which spawns the projectile and sets retreat.
 * The static spawnSide is shared by every instance, so each spawn picks its side from the previous
 * one.
 */
using UnityEngine;

public class Monster_SkullLauncher: Monster {

	bool shot = false;
	bool retreat = false;
	public GameObject projectile;
	public GameObject projectileInverted;
	int side = -1;
	static int spawnSide = -1;

	public override void Start() {
	
		base.Start();
		anim = GetComponent<Animator>();
		// Flipping the shared value on each Start alternates sides: -1 becomes 1 (spawn at x=16,
		// facing flipped by scale), then -1 (x=-16).
		spawnSide = -spawnSide;
		side = spawnSide;
		
		transform.position = new Vector3(16*side, Random.Range(5.0f, 8.0f), transform.position.z);
		transform.localScale = new Vector3(transform.localScale.x*side, transform.localScale.y, transform.localScale.z);
	}
	
	// Update is called once per frame
	public override void Update () { 
		// For example, with side 1 and x=16, 16 > 10, so it keeps walking left until x reaches 10.
		if(transform.position.x*side > 10 && !retreat) {
			transform.Translate(-1.0f * side * Time.deltaTime, 0.0f, 0.0f);
		}
		else {
			if(!shot) {
				shot = true;
				anim.SetTrigger("Attack");
			}
			else {
				if(retreat) {
					transform.Translate(1.0f * side * Time.deltaTime, 0.0f, 0.0f);
					if(transform.position.x > 16 || transform.position.x < -16) {
						Clear();
					}
				}
			}
		}
	}
	
	public override void Die() {
		// Start negates spawnSide again, so the next monster spawns on this one's side.
		spawnSide = -side;
		base.Die();
	}

	//anim trigger on event
	public void Shoot() {
		// A negative scale comes from Start when side is -1, so it selects the inverted
		// projectile.
		if(transform.localScale.x < 0) {
			Instantiate(projectileInverted, transform.position + new Vector3(0f, -2.0f, 0f), Quaternion.identity);
		}
		else {
			Instantiate(projectile, transform.position + new Vector3(0f, -2.0f, 0f), Quaternion.identity);
		}
		if(audioAttack) {
			AudioManager.PlaySound(audioAttack, transform.position);
		}
		
		anim.SetTrigger("Dismiss");
		retreat = true;
	}
}
