// The start. Unity would load the scenes and call the scripts; scenes are not written, so this program
// does the engine's part: it builds the menu and game levels from the game's classes, clicks Play, runs
// frames of 1/30 s, acts as the player (hits the monster nearest the viking) and as the physics engine
// (contacts with the viking), and prints what happens. The tests build their levels with the same code.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Levels {
	/// <summary>
	/// One frame of 1/30 s: Main runs seconds × 30 frames, so the default 90 s is 2700 frames, and
	/// Step adds this to hitTime each frame.
	/// </summary>
	public const float FrameTime = 1 / 30f;
	/// <summary>
	/// Objects now within 1 unit of the viking. A contact is sent only when an object enters the
	/// set, so an object that stays close gets one message; moving to 1 unit or more removes it,
	/// and a later return counts as a new contact.
	/// </summary>
	static HashSet<GameObject> touching = new HashSet<GameObject>();
	/// <summary>
	/// Time gathered toward the player's next hit, carried over from frame to frame so that rates
	/// that don't divide the frame time still average out.
	/// </summary>
	static float hitTime;

	/// <summary>
	/// Must run before Application.LoadLevel, since the loader takes its level builders from this
	/// table; Main and every test path call it first.
	/// </summary>
	public static void Register() {
		Application.levels[0] = Menu;
		Application.levels[1] = Play;
	}

	// Level 0: the main menu and its Play button.
	static void Menu() {
		new GameObject("MainMenu").AddComponent<MainMenu>();
		new GameObject("PlayButton").AddComponent<MM_PlayButton>();
	}

	/// <summary>
	/// The prefab flag is what GameTests.Prefab searches for, together with the name, when it swaps
	/// monster lists.
	/// </summary>
	static GameObject Prefab(string name) {
		GameObject g = new GameObject(name);
		g.prefab = true;
		return g;
	}

	static GameObject Child(GameObject parent, string name) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g;
	}

	static GameObject Coin(string name) {
		GameObject g = Prefab(name);
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<PickUp>();
		return g;
	}

	// Level 1: the game.
	static void Play() {
		// Both statics outlive a level load and each test reloads level 1, so without this reset a
		// new level would inherit old contacts and a partial hit interval.
		touching.Clear();
		hitTime = 0;
		GameObject gameObject = new GameObject("Game");
		Game game = gameObject.AddComponent<Game>();
		game.pickupQuad = Prefab("PickupQuad");
		game.pickupSpread = Prefab("PickupSpread");
		game.pickupCoin0 = Coin("Coin0");
		game.pickupCoin1 = Coin("Coin1");
		game.pickupCoin2 = Coin("Coin2");

		GameObject vikingObject = new GameObject("Viking");
		// BallLightningProjectile hurts only a collider on the "Viking" layer, and Contacts always
		// sends the viking object, so this layer is what lets the shot hit him.
		vikingObject.layer = LayerMask.NameToLayer("Viking");
		vikingObject.transform.position = new Vector3(0, 3, 0);
		vikingObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		Child(vikingObject, "Shadow").AddComponent<SpriteRenderer>().gameObject.AddComponent<Shadow>();
		Viking viking = vikingObject.AddComponent<Viking>();
		MonsterDispatcher dispatcher = vikingObject.AddComponent<MonsterDispatcher>();
		// The link runs both ways and must be set before the first frame: Viking.Start calls
		// dispatcher.Enable, and Viking.Hurt calls dispatcher.Disable when health runs out.
		viking.dispatcher = dispatcher;
		dispatcher.viking = viking;

		GameObject lavaObject = new GameObject("Lava");
		lavaObject.transform.position = new Vector3(0, -4, -3);
		Lava lava = lavaObject.AddComponent<Lava>();
		lava.viking = viking;
		lava.gameScene = gameObject.AddComponent<GameScene>();
		for (int i = 0; i < 3; i++)
			lava.lavaObjects.Add(Prefab("LavaDetail" + i).AddComponent<tk2dSpriteAnimator>().gameObject);

		GameObject edge = new GameObject("LavaEdge");
		edge.AddComponent<Renderer>().material = new Material();
		edge.AddComponent<LavaEdgeScroll>();
		GameObject wall = new GameObject("Wall");
		wall.AddComponent<Renderer>().material = new Material();
		wall.AddComponent<ScrollingWall>().viking = viking;

		dispatcher.decorPrefabs = new GameObject[6];
		for (int i = 0; i < 6; i++)
			dispatcher.decorPrefabs[i] = Prefab("Decor" + i).AddComponent<ScrollingElement>().gameObject;

		GameObject explosion = Prefab("Explosion");
		GameObject scorePop = Prefab("ScorePop");
		scorePop.AddComponent<BonusDigits>();
		AudioClip clip = new AudioClip();
		// events: the animation events that the monster's animator controller ties to its triggers
		Func<GameObject, string[], Monster> monster = (g, events) => {
			Monster m = g.GetComponent<Monster>();
			// Every monster starts at 2; callers that want another cap, such as the bomb, set it
			// on the returned Monster after this runs.
			m.maxCount = 2;
			m.explosion = explosion;
			m.scorePop = scorePop;
			m.audioDeath = clip;
			m.healthBar = Child(g, "HealthBar").AddComponent<HealthBar>();
			// With an empty list no Animator is added at all, so the bomb and the lamp have none.
			if (events.Length > 0) {
				Animator anim = g.AddComponent<Animator>();
				for (int i = 0; i < events.Length; i += 2)
					anim.events[events[i]] = events[i + 1];
			}
			return m;
		};
		string[] death = { "Death", "Clear" };

		GameObject baneling = Prefab("Baneling");
		baneling.AddComponent<Monster_Baneling>();
		monster(baneling, death);

		GameObject bomb = Prefab("Bomb");
		bomb.AddComponent<Monster_Bomb>();
		// Set after the lambda returns because the lambda has just written 2 into maxCount.
		monster(bomb, new string[0]).maxCount = 1;

		GameObject electroball = Prefab("Electroball");
		Monster_Electroball electro = electroball.AddComponent<Monster_Electroball>();
		electro.projectile = Prefab("BallLightning");
		electro.projectile.AddComponent<BallLightningProjectile>();
		monster(electroball, death).audioAttack = clip;

		GameObject eye = Prefab("Eye");
		eye.AddComponent<Monster_Eye>().deathObject = Prefab("EyeDeath");
		monster(eye, new string[] { "Death", "SpawnDeath" });

		GameObject jaws = Prefab("Jaws");
		jaws.AddComponent<Monster_Jaws>().greenBlood = Prefab("GreenBlood");
		monster(jaws, death).audioAttack = clip;

		GameObject lamp = Prefab("Lamp");
		Monster_Lamp lampMonster = lamp.AddComponent<Monster_Lamp>();
		lampMonster.body = Child(lamp, "Body");
		lampMonster.deathObject = Child(lamp, "LampDeath");
		// Hidden until the lamp dies; LampsDeathShowsItsDeathObject checks that it becomes active
		// under the lamp.
		lampMonster.deathObject.SetActive(false);
		monster(lamp, new string[0]);

		GameObject shield = Prefab("Shield");
		shield.AddComponent<Monster_Shield>();
		Monster shieldMonster = monster(shield, death);
		// Two hits to kill; ShieldTakesNoDamageWhileShielded expects this 2 to survive a blocked
		// hit.
		shieldMonster.health = 2;
		shieldMonster.audioHurt = clip;

		GameObject skull = Prefab("SkullLauncher");
		Monster_SkullLauncher launcher = skull.AddComponent<Monster_SkullLauncher>();
		launcher.projectile = Prefab("Skull");
		launcher.projectileInverted = Prefab("SkullInverted");
		monster(skull, new string[] { "Attack", "Shoot", "Death", "Clear" }).audioAttack = clip;

		// One prefab list per level; tests replace only the level-0 list.
		dispatcher.monsterPrefabsLevel0 = new GameObject[] { baneling, lamp, eye };
		dispatcher.monsterPrefabsLevel1 = new GameObject[] { baneling, eye, jaws };
		dispatcher.monsterPrefabsLevel2 = new GameObject[] { jaws, shield, electroball };
		dispatcher.monsterPrefabsLevel3 = new GameObject[] { electroball, shield, bomb, skull };
		dispatcher.monsterPrefabsLevel4 = new GameObject[] { jaws, skull, bomb, eye };
		dispatcher.monsterPrefabsLevel5 = new GameObject[] { baneling, bomb, electroball, eye, jaws, lamp, shield, skull };
	}

	// The monsters of the scene that still have health.
	public static List<Monster> Monsters() {
		List<Monster> list = new List<Monster>();
		foreach (GameObject g in GameObject.all) {
			Monster m = g.GetComponent<Monster>();
			if (m != null && g.activeInHierarchy && m.health > 0)
				list.Add(m);
		}
		return list;
	}

	/// <summary>
	/// Planar distance that ignores z, so depth such as the lava's z of -3 plays no part; offsets
	/// of 3 and 4 give 5.
	/// </summary>
	static float Distance(GameObject a, GameObject b) {
		Vector3 d = a.transform.position - b.transform.position;
		return (float)Math.Sqrt(d.x * d.x + d.y * d.y);
	}

	// The physics engine's part: OnCollisionEnter2D, once a contact, for what comes within 1 unit of the viking.
	public static void Contacts() {
		GameObject viking = Game.viking.gameObject;
		// Iterates over a snapshot so that the loop stays valid if a message handler adds or
		// removes objects, as the ball does when it destroys itself.
		foreach (GameObject g in GameObject.all.ToArray()) {
			if (g == viking || !g.activeInHierarchy)
				continue;
			// At exactly 1 unit an object counts as not touching.
			if (Distance(g, viking) >= 1)
				touching.Remove(g);
			else if (touching.Add(g))
				g.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = viking });
		}
	}

	// The player's part: hits the monster nearest the viking.
	public static void Hit() {
		// Linear scan for the smallest distance; the strict comparison keeps the earlier monster
		// on a tie. With no living monster, nothing is hurt.
		Monster nearest = null;
		foreach (Monster m in Monsters())
			if (nearest == null || Distance(m.gameObject, Game.viking.gameObject) < Distance(nearest.gameObject, Game.viking.gameObject))
				nearest = m;
		if (nearest != null)
			nearest.Hurt(1);
	}

	// One frame of the game with the player hitting hitsPerSecond times a second.
	public static void Step(float hitsPerSecond) {
		// The engine frame runs first, so contacts and hits use the positions of this frame. At 2
		// hits a second the interval is 0.5 s: about 15 frames of 1/30 s fill it, one hit lands,
		// and the remainder carries over. A rate of 60 gives two hits per frame, and a rate of 0
		// or less never hits, although hitTime still grows.
		Application.RunFrame(FrameTime);
		Contacts();
		hitTime += FrameTime;
		while (hitsPerSecond > 0 && hitTime >= 1 / hitsPerSecond) {
			hitTime -= 1 / hitsPerSecond;
			Hit();
		}
	}
}

public static class Program {
	public static void Main(string[] args) {
		// The arguments are seconds, hits a second and the random seed, defaulting to 90, 2 and 1.
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 90;
		float hits = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 2;
		UnityEngine.Random.seed = args.Length > 2 ? int.Parse(args[2]) : 1;

		Levels.Register();
		Application.LoadLevel(0);
		// Loading is immediate: the menu test finds the Viking right after this click, with
		// MainMenu gone.
		GameObject.Find("PlayButton").SendMessage("OnClick", null);
		Console.WriteLine("Play clicked: {0} seconds, {1} hits a second", seconds, hits);
		// Fractional lengths drop the partial frame: 1.5 s gives 45 frames.
		for (int frame = 1; frame <= seconds * 30; frame++) {
			Levels.Step(hits);
			Viking viking = Game.viking;
			// One line per simulated second, plus the frame on which the viking dies.
			if (frame % 30 == 0 || viking.health <= 0) {
				// The level is the count of milestones reached: at height 1200, 300 and 1000 pass,
				// which gives level 2.
				int level = Array.FindAll(Game.levelMilestones, m => viking.heightCurrent >= m).Length;
				Console.WriteLine("t {0,3}s  level {1}  height {2,7:F1}  speed {3,5:F1}  lava {4,5:F2}  monsters {5}  score {6,5}  kills {7,3}  health {8}",
					frame / 30, level, viking.heightCurrent, viking.speedActual, GameObject.Find("Lava").transform.position.y,
					Levels.Monsters().Count, Game.score, KillMeter.killCount, viking.health);
			}
			if (viking.health <= 0) {
				Console.WriteLine("The viking died at height {0:F1}.", viking.heightCurrent);
				break;
			}
		}
	}
}
