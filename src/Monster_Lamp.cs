/*
 * Moves as the base monster; death only swaps the body for a death object, skipping all base
 * rewards.
 */
using UnityEngine;

public class Monster_Lamp : Monster {

	public GameObject body;
	public GameObject deathObject;

	public override void Start ()
	{
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update();
	}

	public override void Die ()
	{
		body.SetActive(false);
		deathObject.SetActive(true);
	}
}
