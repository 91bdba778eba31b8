using UnityEngine;
using System.Collections.Generic;

//This class is manadged by the viking![Viking]
// It spawns monsters, listens to their life and delegates their update.
public class MonsterDispatcher : MonoBehaviour {
	/// <summary>
	/// Prefab set for the current height band. It is replaced when a milestone is crossed.
	/// </summary>
	private GameObject[] monsterPrefabs;


	//Just a shortcut to store the prefabs
	public GameObject[] monsterPrefabsLevel0;
	public GameObject[] monsterPrefabsLevel1;
	public GameObject[] monsterPrefabsLevel2;
	public GameObject[] monsterPrefabsLevel3;
	public GameObject[] monsterPrefabsLevel4;
	public GameObject[] monsterPrefabsLevel5;

	//The spawn timer
	private float waveDelay;


	private float depthCount = 1;
	
	public GameObject[] decorPrefabs;

	private float decorDelay;

	//We keep track of how many we have spawned so we can limit the amount we have max
	public int monsterCount;

	public List<int> monsterTypeCount = new List<int>();

	//The dictionary that holds the monsters for delegation
	private Dictionary<int, Monster> monsters = new Dictionary<int, Monster>();

	public List<int> spawnEligibleMonsters = new List<int>();

	private int monsterId;

	public void Disable() {
		isWorking = false;
	}

	public void Enable() {
		isWorking = true;
	}

	// Use this for initialization
	void Start () {
		monsterPrefabs = monsterPrefabsLevel0;

		for (int i = 0; i < monsterPrefabs.Length; i++) {
			// Writes the type onto the prefab itself, so clones carry their index into
			// monsterTypeCount.
			monsterPrefabs[i].GetComponent<Monster>().type = i;
			monsterTypeCount.Insert(i, 0);
		}

		// monsterLimit needs six entries, one per band.
		GameConfig.maxMonsters = Game.monsterLimit[0];

	}

	private bool isWorking;
	
	public Viking viking;

	private int monsterIdCeil;

	void Update () {
		// isWorking starts false, so nothing spawns until Enable is called.
		if (!isWorking) return;
		//Sometimes the monster count could drop under 0 probaly the destroy happens
		//too late and it's counting one twice - fix it by restarting.
		if (monsterCount < 0) {
			monsterCount = 0;
		}

		bool changed = false;
		// Comparing with heightPrev fires each switch only once, on the upward crossing. If
		// several milestones are crossed in one frame, the last one wins.
		if (Game.viking.heightCurrent >= Game.levelMilestones[0] &&
			Game.viking.heightPrev < Game.levelMilestones[0]) {

			monsterPrefabs = monsterPrefabsLevel1;
			changed = true;
			GameConfig.maxMonsters = Game.monsterLimit[1];
		}

		if (Game.viking.heightCurrent >= Game.levelMilestones[1] &&
		    Game.viking.heightPrev < Game.levelMilestones[1]) {
			
			monsterPrefabs = monsterPrefabsLevel2;
			changed = true;
			GameConfig.maxMonsters = Game.monsterLimit[2];
		}

		if (Game.viking.heightCurrent >= Game.levelMilestones[2] &&
		    Game.viking.heightPrev < Game.levelMilestones[2]) {
			
			monsterPrefabs = monsterPrefabsLevel3;
			changed = true;
			GameConfig.maxMonsters = Game.monsterLimit[3];
		}

		if (Game.viking.heightCurrent >= Game.levelMilestones[3] &&
		    Game.viking.heightPrev < Game.levelMilestones[3]) {
			
			monsterPrefabs = monsterPrefabsLevel4;
			changed = true;
			GameConfig.maxMonsters = Game.monsterLimit[4];
		}

		if (Game.viking.heightCurrent >= Game.levelMilestones[4] &&
		    Game.viking.heightPrev < Game.levelMilestones[4]) {
			
			monsterPrefabs = monsterPrefabsLevel5;
			changed = true;
			GameConfig.maxMonsters = Game.monsterLimit[5];
		}

		if (changed) {
			// Live monsters are forgotten, not destroyed. Their later RemoveMonster calls find no
			// id and leave the fresh counts alone.
			monsters.Clear();
			monsterCount = 0;
			monsterTypeCount.Clear();

			for (int i = 0; i < monsterPrefabs.Length; i++) {
				monsterPrefabs[i].GetComponent<Monster>().type = i;
				monsterTypeCount.Insert(i, 0);
			}
		}

		if (decorDelay <= 0) {
			int type = Random.Range(0, decorPrefabs.Length);
			GameObject go = decorPrefabs[type];

			decorDelay = Random.Range(0.5f, 0.9f);
			float x;

			// Decor prefabs past index 4 spawn on the right edge and the rest on the left, so
			// array order matters.
			if (type > 4) {
				x = 13.5f;
			} else {
				x = -13.5f;
			}

			GameObject clone = (GameObject) Instantiate(go, new Vector3(x, 40, -4), Quaternion.identity);
			// Example: height 100 gives a y_level of 55.
			clone.GetComponent<ScrollingElement>().y_level = viking.heightCurrent * 0.25f + 30;
			clone.GetComponent<ScrollingElement>().depth = 2;
			clone.GetComponent<ScrollingElement>().viking = viking;
			clone.GetComponent<ScrollingElement>().destroy = true;
		} else {
			decorDelay -= Time.deltaTime;
		}
		
		//If the monster count is above the threshold, then do nothing - otherwise spawn
		if (GameConfig.maxMonsters <= monsterCount) {
			return;
		}

		//If the wave countdown hits zero, then spawn a monster and increment the monster count.
		//Set the delay to the next wave time (which is randomized to a range).
		if (waveDelay <= 0) {
			//Check all monsters, if they all have reached their count then do nothing


			spawnEligibleMonsters.Clear();
			for (int i = 0; i < monsterPrefabs.Length; i++) {
				// When every type is at maxCount nothing spawns and waveDelay stays at or below
				// zero, so this check repeats each frame.
				if (monsterTypeCount[monsterPrefabs[i].GetComponent<Monster>().type] < monsterPrefabs[i].GetComponent<Monster>().maxCount) {
					spawnEligibleMonsters.Add(i);
				}
			}

			if (spawnEligibleMonsters.Count > 0) {
				int rand = Random.Range(0, spawnEligibleMonsters.Count);
				GameObject monsterPrefab = monsterPrefabs[spawnEligibleMonsters[rand]];


				monsterTypeCount[monsterPrefab.GetComponent<Monster>().type]++;

				waveDelay = Random.Range(0.1f, 0.5f);
				//Spawn and increment count
				monsterId++;

				// depthCount cycles from 1 to 9, giving z from -0.5 to -4.5 so overlapping
				// monsters sort apart.
				GameObject monster = (GameObject)Instantiate(monsterPrefab, new Vector3(Random.Range(-8f, 8f), -2, -0.5f * depthCount), Quaternion.identity);
				depthCount++;
				if (depthCount > 9) {
					depthCount = 1;
				}

				monster.GetComponent<Monster>().JumpAtRandom();
				monster.GetComponent<Monster>().parentDispatcher = this;
				monster.layer = LayerMask.NameToLayer("Monsters");
				//For the dictionary
				monster.GetComponent<Monster>().id = monsterId;
				monsters.Add(monsterId, monster.GetComponent<Monster>());
			
				monsterCount++;
			}
		} else {
			//Else countdown the wave spawn timer
			waveDelay -= Time.deltaTime;
		}
	}

	//This is delegated - monster will dip out and we have a nice way of referencing them
	public void RemoveMonster(int id) {
		// Unknown ids are ignored, so removing a monster twice does not lower the counts twice.
		if (monsters.ContainsKey(id)) {
			monsterTypeCount[monsters[id].GetComponent<Monster>().type]--;
			monsters.Remove(id);
			monsterCount--;
		}
	}

	//Delegation
	public void AlterMonstersSpeed(float s) {
		foreach(KeyValuePair<int, Monster> kv in monsters) {
			kv.Value.velo.y += s;
		}
	}

	public void RemoveMonsters() {
		foreach(KeyValuePair<int, Monster> kv in monsters) {
			// Destroy is deferred to the end of the frame, but the registry is emptied at once.
			Destroy(kv.Value.gameObject);
		}
		monsters.Clear();
		monsterCount = 0;
		monsterTypeCount.Clear();
		
		for (int i = 0; i < monsterPrefabs.Length; i++) {
			monsterPrefabs[i].GetComponent<Monster>().type = i;
			monsterTypeCount.Insert(i, 0);
		}
	}

	public void KillAll() {
		// Copied first because Hurt can reach RemoveMonster, which would change the dictionary
		// during enumeration and throw.
		List<Monster> list = new List<Monster>();
		foreach(KeyValuePair<int, Monster> kv in monsters) {
			list.Add(kv.Value);
		}
		for (int i = 0; i < list.Count; i++) {
			list[i].Hurt(1);
		}
	}

	public Dictionary<int, Monster> GetMonsters() {
		return monsters;
	}
}
