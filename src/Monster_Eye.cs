/*
 * Spawns its death object where it stands, then removes itself without rewards.
 */
using UnityEngine;

public class Monster_Eye : Monster {

	public GameObject deathObject;

	public void SpawnDeath() {
		Instantiate(deathObject, transform.position, Quaternion.identity);
		Clear();
	}
}
