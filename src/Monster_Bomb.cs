/*
 * Rises slowly without the base side push. When it dies it explodes, leaves the dispatcher first
 * so it is not hit again, then hurts every remaining monster by one, with no rewards.
 */
using UnityEngine;

public class Monster_Bomb : Monster {

	// Use this for initialization
	public override void Start ()
	{
		velo = Vector3.up * 2; //Vel up start
		
		state = STATE.JUMP;	//Set state
		viking = GameObject.Find("Viking").GetComponent<Viking>();
	}

	public override void Die ()
	{
		if (isDead) return;
		isDead = true;
		Instantiate(explosion, transform.position, Quaternion.identity);
		parentDispatcher.RemoveMonster(id);
		parentDispatcher.KillAll();
		Destroy(gameObject);
	}
}
