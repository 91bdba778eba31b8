/*
 * Moves a lava plane up or down each frame by comparing the viking's actual speed with a per-level
 * lava speed. It also spawns animated decoration sprites on the surface and hurts the viking when
 * the surface reaches it. Height is derived from an accumulated strength, and Reset puts both
 * back.
 */
using UnityEngine;
using System.Collections.Generic;

//To tell the game how high the lava is
public class Lava : MonoBehaviour {

	/// <summary>
	/// Sets the height as y = -4 + 11 * strength, so 0 gives -4 and 1 gives 7.
	/// </summary>
	private float lavaStrength = 0;

	public Viking viking;
	public GameScene gameScene;
	
	// Use this for initialization
	void Start () {
		detailsActive = true;
	}
	
	//Depending on how fast the viking is going, raise or lower the lava
	void Update () {
		if (viking && viking.speedActual != 0) {
			int current = 0;
		
			// Level index from Game.viking's height: the first band between milestones i and i+1
			// gives i+1; otherwise any height above milestone 0 gives 5, else 0. E.g. a height
			// between milestones 1 and 2 gives 2.
			for (int i = 0; i < 4; i++) {
				if (Game.viking.heightCurrent > Game.levelMilestones[i] && Game.viking.heightCurrent < Game.levelMilestones[i + 1]) {
					current = i + 1;
					break;
				} else {
					if (Game.viking.heightCurrent > Game.levelMilestones[0]) {
						current = 5;
					}
				}
			}

			// Too slow raises the lava, faster from y 5 up; fast enough lowers it, clamped at zero
			// strength.
			if (viking.speedActual < Game.lavaSpeed[current]) {
				if (transform.position.y > 5) {
					lavaStrength += 0.1f * Time.deltaTime;
				} else {
					lavaStrength += 0.03f * Time.deltaTime;
				}
			} else {
				lavaStrength -= 0.1f * Time.deltaTime;
				if (lavaStrength < 0)
					lavaStrength = 0;
			}
			// Position stops following once strength passes 18/11 (y 14).
			if (-4+11*lavaStrength < 14)
				transform.position = new Vector3(0, -4+11*lavaStrength, -3);

			if (detailsActive) {
				detailSpawnDelay -= Time.deltaTime;
				if (detailSpawnDelay <= 0) {
					GameObject clone = (GameObject)Instantiate(lavaObjects[Random.Range(0, lavaObjects.Count)], transform.position + new Vector3(Random.Range(-10.0f, 10.0f), Random.Range(0.0f, 0.0f)), Quaternion.identity);
					clone.GetComponent<tk2dSpriteAnimator>().Play();
					detailSpawnDelay = 0.3f;
					clone.transform.parent = transform;
					clone.transform.localScale *= Random.Range(0.7f, 0.9f);
					if (Random.Range(0, 2) > 0) {
						clone.transform.localScale = new Vector3(-clone.transform.localScale.x, clone.transform.localScale.y, clone.transform.localScale.z);
					}
				}
			}

			// Damage repeats every frame the lava top is within 0.7 of the viking.
			if (transform.position.y >= viking.transform.position.y - 0.7f) {
				viking.Hurt(10);
			}
		}
	}

	public void Reset() {
		transform.position = Vector3.up * -2;
		lavaStrength = 0;
	}

	public List<GameObject> lavaObjects = new List<GameObject>();
	private float detailSpawnDelay = 0.1f;

	public bool detailsActive;
}
