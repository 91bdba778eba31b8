/*
 * Tests that build the game level through Levels and drive it frame by frame with Levels.Step,
 * which plays both the player and the physics engine. Each test starts with Level, which reseeds
 * Random and reloads level 1, optionally narrowing the first level's monster list so that only the
 * monster types under test appear. Checks read static game state (Game.viking, Game.score,
 * KillMeter.killCount) and the shared GameObject.all list. Because that state is static, the
 * assembly attribute runs the tests serially, and the drop test restores in a finally the static
 * chances it raises.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	// Loads the game level as the start builds it; monsters, where given, replace the first level's prefab list.
	static Viking Level(params string[] monsters) {
		// A fixed seed makes spawn choices repeat from run to run.
		UnityEngine.Random.seed = 1;
		Levels.Register();
		Application.LoadLevel(1);
		// Names are looked up among the prefabs the level built. Only the level-0 list changes, so
		// after the viking climbs past a milestone the built-in lists apply again.
		if (monsters.Length > 0)
			Game.viking.dispatcher.monsterPrefabsLevel0 = monsters.Select(Prefab).ToArray();
		return Game.viking;
	}

	static GameObject Prefab(string name) {
		// Returns the first prefab-flagged object with that name, or null if there is none.
		return GameObject.all.Find(g => g.prefab && g.name == name);
	}

	static List<GameObject> Scene(string name) {
		// Living instances with that name, inactive ones excluded.
		return GameObject.all.FindAll(g => g.name == name && g.activeInHierarchy);
	}

	static void Run(float seconds, float hits = 0) {
		// seconds × 30 frames: Run(0.5f) is 15 frames and Run(1) is 30.
		for (int i = 0; i < seconds * 30; i++)
			Levels.Step(hits);
	}

	static T First<T>() where T : Monster {
		// Null when no living monster of that type exists.
		return Levels.Monsters().OfType<T>().FirstOrDefault();
	}

	// As the physics engine tells a contact with the viking.
	static void Touch(Monster monster) {
		// Goes around the distance check and the touching set, so it can be repeated on a monster
		// that is already close.
		monster.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Game.viking.gameObject });
	}

	[Fact]
	public void PlayOnTheMainMenuLoadsTheGame() {
		Levels.Register();
		Application.LoadLevel(0);
		GameObject.Find("PlayButton").SendMessage("OnClick", null);
		Assert.Null(GameObject.Find("MainMenu"));
		Assert.NotNull(GameObject.Find("Viking").GetComponent<Viking>());
	}

	[Fact]
	public void TheGameClimbsScoresAndKills() {
		Viking viking = Level();
		int kills = KillMeter.killCount;
		Run(30, 2);
		Assert.True(viking.heightCurrent > Game.levelMilestones[0]);
		Assert.True(Game.score > 0 && KillMeter.killCount > kills);
	}

	[Fact]
	public void TheVikingClimbsAndStopsAtNoHealth() {
		Viking viking = Level("Lamp");
		Run(1);
		// After 30 frames at speed 2 the height is 30 × 2/30 = 2, and heightPrev is one frame's
		// climb less.
		Assert.Equal(viking.speed, viking.heightCurrent, 3);
		Assert.Equal(viking.heightCurrent - viking.speed * Levels.FrameTime, viking.heightPrev, 3);
		viking.ComboAdd();
		viking.Hurt(1);
		Assert.Equal(4, viking.health);
		Assert.Equal(0, viking.comboCount);
		// Total damage reaches 5, so health hits 0: speed drops to 0, the dispatcher is disabled,
		// and later frames leave the height unchanged.
		viking.Hurt(4);
		Run(5);
		Assert.Equal(0, viking.speedActual);
		Assert.Equal(viking.heightPrev, viking.heightCurrent);
		Assert.Empty(Levels.Monsters());
	}

	[Fact]
	public void LavaFollowsTheLevelsSpeedAndBurnsTheViking() {
		Viking viking = Level("Lamp");
		Lava lava = GameObject.Find("Lava").GetComponent<Lava>();
		Run(3);
		float y = lava.transform.position.y;
		Assert.True(y > -4);
		// Past the first milestone lavaSpeed[1] applies: a viking 5 slower than it lets the lava
		// rise, and one 5 faster makes it fall behind.
		viking.heightCurrent = Game.levelMilestones[0] + 1;
		viking.speedActual = Game.lavaSpeed[1] - 5;
		Run(1);
		Assert.True(lava.transform.position.y > y);
		y = lava.transform.position.y;
		viking.speedActual = Game.lavaSpeed[1] + 5;
		Run(1);
		Assert.True(lava.transform.position.y < y);
		List<GameObject> details = GameObject.all.FindAll(g => g.transform.parent == lava.transform);
		Assert.NotEmpty(details);
		Assert.All(details, g => Assert.True(g.GetComponent<tk2dSpriteAnimator>().Playing));
		// At speed 1 the lava catches the viking within 30 s.
		viking.speedActual = 1;
		Run(30);
		Assert.True(viking.health <= 0);
		Assert.True(lava.transform.position.y >= viking.transform.position.y - 0.7f);
		// Reset puts the lava at -2; a single step faster than the highest lava speed then drops
		// it below that.
		lava.Reset();
		Assert.Equal(-2, lava.transform.position.y);
		viking.speedActual = Game.lavaSpeed[5] + 5;
		Levels.Step(0);
		Assert.True(lava.transform.position.y < -2);
	}

	[Fact]
	public void TheBackdropScrollsWithTheClimb() {
		Viking viking = Level("Lamp");
		Run(20);
		Assert.Equal(10, GameObject.Find("LavaEdge").GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 2);
		// Decor is collected before the frame so that pieces destroyed later can still be checked.
		// The wall offset is 0.02 per unit of height, and each piece sits at y_level − 0.25 ×
		// height, so at height 40 the offset is 0.8 and the decor is 10 below its y_level.
		List<ScrollingElement> decor = GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<ScrollingElement>()).Where(e => e != null).ToList();
		Application.RunFrame(Levels.FrameTime);
		Assert.Equal(viking.heightCurrent * 0.02f, GameObject.Find("Wall").GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y, 3);
		Assert.All(decor, e => Assert.Equal(e.y_level - viking.heightCurrent * 0.25f, e.transform.position.y, 3));
		Assert.Contains(decor, e => e.transform.position.x == 13.5f);
		Assert.Contains(decor, e => e.transform.position.x == -13.5f);
		// A jump of 1000 moves the decor 250 down, and each piece is then destroyed, which makes
		// it test false.
		viking.heightCurrent += 1000;
		Application.RunFrame(Levels.FrameTime);
		Assert.All(decor, e => Assert.False(e));
		SpriteRenderer shadow = GameObject.Find("Shadow").GetComponent<SpriteRenderer>();
		Assert.Same(viking.GetComponent<SpriteRenderer>().sprite, shadow.sprite);
		Assert.Equal(new Color(0, 0, 0, 0.4f), shadow.color);
		Assert.Equal(-0.1f, shadow.transform.position.z);
	}

	[Fact]
	public void TheDispatcherSpawnsWithinItsLimitsAndFollowsTheLevels() {
		Viking viking = Level("Eye");
		MonsterDispatcher dispatcher = viking.dispatcher;
		Run(2);
		// Eye's cap of 2 stops spawning below the level limit of 3.
		Assert.Equal(Prefab("Eye").GetComponent<Monster>().maxCount, dispatcher.monsterCount);
		Assert.Equal(Game.monsterLimit[0], GameConfig.maxMonsters);
		// Two seconds at speed 2 carry the height past 1000, so level 2's limit and list apply,
		// and that list holds no Eye.
		viking.heightCurrent = Game.levelMilestones[1] - 0.01f;
		Run(2);
		Assert.Equal(Game.monsterLimit[2], GameConfig.maxMonsters);
		Assert.Equal(Game.monsterLimit[2], dispatcher.monsterCount);
		Assert.DoesNotContain(dispatcher.GetMonsters().Values, m => m is Monster_Eye);
	}

	[Fact]
	public void TheDispatcherDelegatesToItsMonsters() {
		MonsterDispatcher dispatcher = Level("Lamp", "Eye").dispatcher;
		Run(1);
		Monster[] monsters = dispatcher.GetMonsters().Values.ToArray();
		Assert.Equal(dispatcher.monsterCount, monsters.Length);
		float velocity = monsters[0].velo.y;
		dispatcher.AlterMonstersSpeed(5);
		Assert.Equal(velocity + 5, monsters[0].velo.y);
		dispatcher.RemoveMonster(monsters[0].id);
		Assert.Equal(monsters.Length - 1, dispatcher.monsterCount);
		Assert.Equal(monsters.Length - 1, dispatcher.monsterTypeCount.Sum());
		// The monster removed above is outside the dispatcher, so it keeps its health while the
		// rest die.
		dispatcher.KillAll();
		Assert.True(monsters[0].health > 0);
		Assert.All(monsters.Skip(1), m => Assert.True(m.health <= 0));
		Run(1);
		dispatcher.RemoveMonsters();
		Assert.Equal(0, dispatcher.monsterCount);
		Assert.DoesNotContain(Levels.Monsters(), m => m != monsters[0]);
		dispatcher.Disable();
		Run(1);
		Assert.Empty(dispatcher.GetMonsters());
	}

	[Fact]
	public void KillingAMonsterScoresAndSpeedsTheViking() {
		Viking viking = Level("Eye");
		// Set on the prefab before spawning, so the spawned eye takes two hits and its bar shows
		// 0.5 after the first.
		Prefab("Eye").GetComponent<Monster>().health = 2;
		Run(1);
		Monster eye = First<Monster_Eye>();
		int kills = KillMeter.killCount;
		Assert.True(eye.Hurt(1));
		Assert.Equal(1, viking.comboCount);
		Assert.Equal(0.5f, eye.healthBar.transform.localScale.x);
		eye.Hurt(1);
		Assert.Equal(eye.cost * 10 * 2, Game.score);
		Assert.Contains(Scene("ScorePop"), g => g.GetComponent<BonusDigits>().number == Game.score);
		Assert.Equal(kills + 1, KillMeter.killCount);
		Assert.Equal(viking.speed + eye.cost, viking.speedActual);
		Assert.False(eye);
		Assert.Single(Scene("EyeDeath"));
	}

	[Fact]
	public void KillsDropPickupsWithinTheirDelays() {
		Level("Eye");
		int[] chances = { Game.quadChance, Game.spreadChance, Game.moneyChance };
		float moneyRate = Game.moneyRate;
		// A chance of 101 passes every percent roll, and zero delays let the first kill drop both
		// a quad and a spread; later kills within the delays drop neither, which leaves one of
		// each until quadDelay has passed.
		Game.quadChance = Game.spreadChance = Game.moneyChance = 101;
		Game.moneyRate = 4.5f;
		Monster.quadDelay = Monster.spreadDelay = 0;
		try {
			Run(1);
			First<Monster_Eye>().Hurt(1);
			First<Monster_Eye>().Hurt(1);
			Run(1);
			First<Monster_Eye>().Hurt(1);
			Assert.Single(Scene("PickupQuad"));
			Assert.Single(Scene("PickupSpread"));
			// a value of 135: one coin of 100, one of 20 and 15 of 1
			Assert.Equal(15, Scene("Coin0").Count);
			Assert.Equal(PickUp.TYPE.COIN1, Scene("Coin1").Single().GetComponent<PickUp>().type);
			Assert.Equal(PickUp.TYPE.COIN2, Scene("Coin2").Single().GetComponent<PickUp>().type);
			Run(Game.quadDelay);
			First<Monster_Eye>().Hurt(1);
			Assert.Equal(2, Scene("PickupQuad").Count);
		} finally {
			Game.quadChance = chances[0];
			Game.spreadChance = chances[1];
			Game.moneyChance = chances[2];
			Game.moneyRate = moneyRate;
		}
	}

	[Fact]
	public void BanelingWeavesUpAndDiesOnTheViking() {
		Viking viking = Level("Baneling");
		Run(1);
		Monster_Baneling baneling = First<Monster_Baneling>();
		float y = baneling.transform.position.y;
		Run(1);
		Assert.Equal(y + 1.5f, baneling.transform.position.y, 2);
		Assert.True(System.Math.Abs(baneling.transform.position.x) <= 6);
		Touch(baneling);
		Assert.Equal(4, viking.health);
		Assert.False(baneling);
	}

	[Fact]
	public void ABombsDeathKillsEveryOtherMonster() {
		Level("Bomb", "Eye");
		Prefab("Bomb").GetComponent<Monster>().maxCount = 2;
		// Waits at most 300 frames (10 s) for two bombs and an eye to be alive together.
		for (int i = 0; i < 300 && !(Levels.Monsters().Count(m => m is Monster_Bomb) == 2 && First<Monster_Eye>()); i++)
			Levels.Step(0);
		Levels.Step(0);
		Monster bomb = First<Monster_Bomb>();
		bomb.Hurt(1);
		Assert.Empty(Levels.Monsters());
		Assert.Equal(2, Scene("Explosion").Count);
		Assert.False(bomb);
		Run(1);
	}

	[Fact]
	public void ElectroballsBallLightningHurtsTheViking() {
		Viking viking = Level("Electroball");
		Run(4);
		// The shot is found among active objects; its parent's animator shows the Attack trigger
		// that fired it.
		BallLightningProjectile ball = GameObject.all.Select(g => g.GetComponent<BallLightningProjectile>()).First(b => b && b.gameObject.activeInHierarchy);
		Assert.Equal("Attack", ball.transform.parent.GetComponent<Animator>().trigger);
		// At most 150 frames (5 s) for the shot to reach the viking and destroy itself.
		for (int i = 0; i < 150 && ball; i++)
			Levels.Step(0);
		Assert.False(ball);
		Assert.True(viking.health < 5);
	}

	[Fact]
	public void JawsStrafesChargesAndHurtsOnlyWhileAttacking() {
		Viking viking = Level("Jaws");
		Run(0.5f);
		Monster_Jaws jaws = First<Monster_Jaws>();
		Animator anim = jaws.GetComponent<Animator>();
		// Touch during Prefire costs no health; the same touch during Attack costs one.
		while (anim.trigger != "Prefire")
			Levels.Step(0);
		Touch(jaws);
		Assert.Equal(5, viking.health);
		while (anim.trigger != "Attack")
			Levels.Step(0);
		Touch(jaws);
		Assert.Equal(4, viking.health);
		Run(1);
		Assert.NotEmpty(Scene("GreenBlood"));
	}

	[Fact]
	public void LampsDeathShowsItsDeathObject() {
		Level("Lamp");
		Run(1);
		Monster_Lamp lamp = First<Monster_Lamp>();
		lamp.Hurt(1);
		Assert.False(lamp.body.activeSelf);
		Assert.True(lamp.deathObject.activeInHierarchy);
		Assert.Same(lamp.transform, lamp.deathObject.transform.parent);
	}

	[Fact]
	public void ShieldTakesNoDamageWhileShielded() {
		Level("Shield");
		Run(1);
		Monster_Shield shield = First<Monster_Shield>();
		// A hit is refused, returning false, until the shield's trigger is Open.
		Assert.False(shield.Hurt(1));
		Assert.Equal(2, shield.health);
		while (shield.GetComponent<Animator>().trigger != "Open")
			Levels.Step(0);
		Assert.True(shield.Hurt(1));
		Assert.Equal(1, shield.health);
	}

	[Fact]
	public void SkullLaunchersEnterFromBothSidesShootAndRetreat() {
		Level("SkullLauncher");
		Run(1);
		Monster_SkullLauncher[] skulls = Levels.Monsters().OfType<Monster_SkullLauncher>().ToArray();
		Assert.Equal(2, skulls.Length);
		// A sign sum of 0 means one launcher on each side.
		Assert.Equal(0, skulls.Sum(s => System.Math.Sign(s.transform.position.x)));
		Run(7);
		Assert.Single(Scene("Skull"));
		Assert.Single(Scene("SkullInverted"));
		Run(7);
		Assert.All(skulls, s => Assert.False(s));
	}
}
