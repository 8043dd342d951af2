/*
 * These tests play the boss level, mission 12. Each test resets the world, starts the level
 * through TestSetup, builds the boss and its scene objects with PlaceBoss, and advances simulated
 * time with Engine.Run or Engine.Step. Collisions, triggers and hits are faked with SendMessage,
 * and the tests then check the boss's hit points, the hearts in BossPanel, the animator state, the
 * player's HP and the game state. Every test ends by asserting that Engine.Errors stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Boss levels. Scenes are not written: a test starts a level as PlayerLevelTests do (UI root, the "Player"
// placeholder, floor, camera, pet; game_START shown) and places the boss with the scene objects its code finds.
public class BossTests
{
	const int Mission = 12; // stage1-6boss

	/// <summary>
	/// An empty MonoBehaviour whose only job is to give WinCamera's vignet and bloom fields a
	/// component to hold.
	/// </summary>
	class ImageEffect : MonoBehaviour { }

	// The level as the mission list starts it (the list stays in the UI, hidden) or straight away.
	static void StartLevel(bool fromMissions = false)
	{
		TestSetup.NewUI(music: false);
		// Only the Win test passes true: the mission list is created and then hidden, so it exists
		// in the UI but is not shown.
		if (fromMissions)
		{
			UIManager.instance.ShowPanel("Panel_MISSION_New");
			UIManager.instance.HidePanel("Panel_MISSION_New");
		}
		TestSetup.StartLevel(Mission);
	}

	/// <summary>
	/// The parent is set through the transform.parent setter, so the localPosition set afterwards
	/// is relative to the parent. For example, spawn "1" under MonsterManager at the origin ends up
	/// at world (5, 5, 0).
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 pos, int layer = 0)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = pos;
		go.layer = layer;
		return go;
	}

	// The boss as its scene holds it, at x 10 facing right: a body on the monster layer, a hit trigger on its head that
	// relays to it, a weapon, an attack flag, a model whose Animator follows the boss controller's transitions; the minion
	// it summons; "MonsterManager" with two spawn points; "Game Complete" with the win camera at "Position".
	static T PlaceBoss<T>(int hp) where T : BossBase
	{
		// Both spawn points are at height 5, which is why the Summon test expects every minion at
		// y 5.
		var spawns = new GameObject("MonsterManager");
		Child(spawns, "1", new Vector3(5, 5, 0));
		Child(spawns, "2", new Vector3(15, 5, 0));
		// The win point at (200, 0, 0) is where the Win test expects the player to end up. The
		// point starts inactive, and that test checks that it becomes active.
		GameObject win = Child(new GameObject("Game Complete"), "Position", new Vector3(200, 0, 0));
		win.SetActive(false);
		win.AddComponent<Camera>();
		var wc = win.AddComponent<WinCamera>();
		wc.vignet = win.AddComponent<ImageEffect>();
		wc.bloom = win.AddComponent<ImageEffect>();
		var minion = new GameObject("minion");
		// The minion is kept inactive so that it serves only as the template the boss summons
		// from.
		minion.SetActive(false);
		minion.AddComponent<Rigidbody>();
		minion.AddComponent<Monster>();

		var go = new GameObject("boss 01");
		// The boss is built inactive and switched on at the end, once every field has been set.
		go.SetActive(false);
		go.layer = Layer.monsterIndex;
		go.transform.position = new Vector3(10, 0, 0);
		go.AddComponent<Rigidbody>();
		var capsule = go.AddComponent<CapsuleCollider>();
		// The body capsule spans y 0 to 3 around x 10, and the Walk tests place their wall
		// contacts at y 1.5, its centre.
		capsule.center = new Vector3(0, 1.5f, 0);
		capsule.radius = 1.5f;
		capsule.height = 3;
		go.AddComponent<AudioSource>();
		GameObject model = Child(go, "model", Vector3.zero);
		// IsDead leads from any state to Dead, tagged "Dead", with a 2 s clip. The Win test relies
		// on that length: 80% of 2 s is 1.6 s, which falls inside its Run(2). Turn lasts 0.2 s.
		model.AddComponent<Animator>().transitions = new[] {
			new AnimatorTransition { when = "IsDead", to = "Dead", tag = "Dead", length = 2 },
			new AnimatorTransition { from = "Idle", to = "Walk" },
			new AnimatorTransition { from = "Walk", when = "Attack", to = "Attack" },
			new AnimatorTransition { from = "Attack", when = "AttackOver", to = "Walk" },
			new AnimatorTransition { from = "Walk", when = "doSummon", to = "Summon" },
			new AnimatorTransition { from = "Walk", when = "Direction", to = "Turn", length = 0.2f },
			new AnimatorTransition { from = "Summon", to = "Walk" },
			new AnimatorTransition { from = "Turn", to = "Walk" } };
		model.AddComponent<AnimatorControl>();
		// The head trigger is 3 wide and 1 high at y 3, so it covers x 8.5 to 11.5 and y 2.5 to
		// 3.5; a player put at (10, 3.8, 0) stands on it.
		GameObject head = Child(go, "trigger", new Vector3(0, 3, 0), Layer.MonsterTriggerIndex);
		var hit = head.AddComponent<BoxCollider>();
		hit.isTrigger = true;
		hit.size = new Vector3(3, 1, 1);
		head.AddComponent<BossTrigger>().boss = go;
		// The weapon sits 3 ahead of the boss at x 13, on the side the boss faces at the start.
		var weapon = Child(go, "weapon", new Vector3(3, 1, 0));
		weapon.AddComponent<BoxCollider>().isTrigger = true;
		weapon.AddComponent<Boss01Weapon>();

		T boss = go.AddComponent<T>();
		boss.att.maxHP = hp;
		// Attacks and invincibility last 1 s each, which is why the tests wait 1.1 s or longer
		// before checking again.
		boss.att.attackFadeTime = 1;
		boss.att.invincibleFadeTime = 1;
		boss.trigger = hit;
		boss.monster = model;
		boss.body = Child(go, "body", Vector3.zero);
		boss.invincibleFlag = Child(go, "flag", Vector3.zero);
		boss.monsters = new[] { minion };
		// Summoning every 1 s up to 2 minions gives the Summon test its count of two and the
		// replacement inside 1.1 s.
		boss.generateInterval = 1;
		boss.generateLimited = 2;
		boss.force = 300;
		// Only Boss01 has these two flags. Boss04 is placed without them, and its test checks that
		// it never summons.
		if (boss is Boss01) (boss as Boss01).doAttack = (boss as Boss01).doSummon = true;
		// The hurt flash lasts 1 s; the Flash test raises it to 3 s.
		boss.hurtFlashLastTime = 1;
		boss.flashInterval = 0.1f;
		go.SetActive(true);
		return boss;
	}

	static Animator Anim(BossBase boss) { return boss.GetComponentInChildren<Animator>(); }

	/// <summary>
	/// The count covers only the active heart objects, so it drops as the boss loses hit points.
	/// </summary>
	static int Hearts { get { return BossPanel.self.hearts.Count(h => h.activeSelf); } }

	[Fact]
	public void Start_IntroEndWakesBoss_BossUIShowsOneHeartPerHitPoint()
	{
		TestSetup.NewWorld();
		StartLevel();
		Boss01 boss = PlaceBoss<Boss01>(4);
		// At 1 s the intro is still running: the animator is frozen, no boss UI exists and the
		// boss stands still.
		Engine.Run(1);
		Assert.Equal(0, Anim(boss).speed);
		Assert.Null(UIManager.instance.GetPanel("boss_UI"));
		Assert.Equal(0, boss.GetComponent<Rigidbody>().velocity.x);

		// By 2.2 s the intro is over and the game is running, with one heart for each of the 4 hit
		// points.
		Engine.Run(1.2f);
		Assert.Equal(eGameState.running, GameState.state);
		Assert.Equal(1, Anim(boss).speed);
		Assert.True(UIManager.instance.IsPanelActive("boss_UI"));
		Assert.Equal(4, Hearts);
		// Idle, then the first summon, then it walks.
		Engine.Run(2.5f);
		Assert.True(Anim(boss).GetCurrentAnimatorStateInfo(0).IsName("Walk"));
		Assert.True(boss.GetComponent<Rigidbody>().velocity.x > 0);
		Assert.Empty(Engine.Errors);
	}

	// The boss awake and walking, the player on the floor at x 0 facing it.
	static Boss01 Fight(int hp, bool fromMissions = false)
	{
		StartLevel(fromMissions);
		Boss01 boss = PlaceBoss<Boss01>(hp);
		// 4.5 s is enough for the intro, the idle and the first summon, so the boss is walking
		// when the fight starts.
		Engine.Run(4.5f);
		return boss;
	}

	[Fact]
	public void Fight_StompAndThrowCostHitPoints_PlayerBounces_AttackingBossHurtsPlayer()
	{
		TestSetup.NewWorld();
		Boss01 boss = Fight(4);
		PlayerControl p = PlayerControl.self;
		// Putting the player on the head counts as a stomp: hit points go from 4 to 3 and the
		// player bounces up.
		p.transform.position = new Vector3(10, 3.8f, 0);
		Engine.Run(0.1f);
		Assert.Equal(3, boss.att.hp);
		Assert.Equal(3, Hearts);
		Assert.True(p.velocity.y > 0);

		// The 2 s wait outlasts the 1 s hurt flash, so the thrown nut counts as a new hit (3 to 2
		// after its 0.5 s flight).
		Engine.Run(2);
		p.transform.position = Vector3.zero;
		p.turnTime = 1;
		TmpRecordMgr.Instance.playerStat.NutCount = 1;
		p.ApplyThrow();
		Engine.Run(0.5f);
		Assert.Equal(2, boss.att.hp);
		Assert.Equal(2, Hearts);

		// In front of the boss it attacks: its weapon hurts what it touches until the attack ends.
		Engine.Run(1);
		int hp = p.HP;
		// At x 18 the player is in front of the walking boss, so a single step starts the Attack
		// state and enables the weapon.
		p.transform.position = new Vector3(18, 0, 0);
		Engine.Step();
		Assert.True(Anim(boss).GetCurrentAnimatorStateInfo(0).IsName("Attack"));
		Collider weapon = boss.transform.Find("weapon").GetComponent<Collider>();
		Assert.True(weapon.enabled);
		weapon.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
		Assert.Equal(hp - 1, p.HP);
		// After the 1 s attack time the weapon is disabled and AttackOver brings the animator back
		// to Walk.
		Engine.Run(1.1f);
		Assert.False(weapon.enabled);
		Assert.True(Anim(boss).GetCurrentAnimatorStateInfo(0).IsName("Walk"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Win_LastHitKillsBoss_PlayerMovedToWinCamera_EnemyCountedOnce_GameCompleteShown()
	{
		TestSetup.NewWorld();
		// With 1 hit point, a single stomp ends the fight.
		Boss01 boss = Fight(1, true);
		int enemies = TmpRecordMgr.Instance.playerStat.enemy;
		PlayerControl.self.transform.position = new Vector3(10, 3.8f, 0);
		Engine.Run(0.1f);
		// The mission is marked complete at once and the boss UI is gone, but the boss object
		// stays active while its Dead clip plays.
		Assert.Equal(eGameState.mission_complete, GameState.state);
		Assert.True(Anim(boss).GetCurrentAnimatorStateInfo(0).IsTag("Dead"));
		Assert.Null(UIManager.instance.GetPanel("boss_UI"));
		Assert.True(boss.gameObject.activeSelf);

		// The win follows when the death clip is 80% through.
		Engine.Run(2);
		// After the death clip the model is hidden and the player stands at the win point.
		Assert.False(boss.monster.activeSelf);
		Assert.Equal(new Vector3(200, 0, 0), PlayerControl.self.transform.position);
		Assert.True(GameObject.Find("Game Complete").transform.Find("Position").gameObject.activeSelf);
		Assert.Null(Camera.main);
		Assert.Equal(enemies + 1, TmpRecordMgr.Instance.playerStat.enemy);
		Assert.False(UIManager.instance.IsPanelActive("game_running"));
		Assert.True(UIManager.instance.IsPanelActive("game_COMPLETE"));
		// A further 12 s with no change shows that the kill is counted only once and the state is
		// not left.
		Engine.Run(12);
		Assert.Equal(enemies + 1, TmpRecordMgr.Instance.playerStat.enemy);
		Assert.Equal(eGameState.mission_complete, GameState.state);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Boss02_OnTheFloorStaysOnTheMonsterLayer_ASplashMaskedForItHurtsIt()
	{
		TestSetup.NewWorld();
		StartLevel();
		Boss02 boss = PlaceBoss<Boss02>(2);
		Engine.Run(4.5f);
		// After 4.5 s on the floor, the Boss02 object is still on the monster layer.
		Assert.Equal(Layer.monsterIndex, boss.gameObject.layer);

		var nut = new GameObject("nut");
		nut.transform.position = boss.trigger.transform.position;
		BulletItem bullet = nut.AddComponent<BulletItem>();
		// The mask holds the bits of both the monster layer and the monster-trigger layer, so
		// hitting the head trigger counts and takes the boss from 2 to 1.
		bullet.destoryLayer = 1 << Layer.monsterIndex | 1 << Layer.MonsterTriggerIndex;
		bullet.destoryExplode = new GameObject("explode");
		nut.SendMessage("OnTriggerEnter", boss.trigger);
		Assert.Equal(1, boss.att.hp);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Walk_WallTurnsBossAwayFromIt_TurnTriggerTurnsIt_JumpTriggerLaunchesIt()
	{
		TestSetup.NewWorld();
		Boss01 boss = Fight(3);
		Rigidbody body = boss.GetComponent<Rigidbody>();
		// The player is moved far to the left, out of the boss's path.
		PlayerControl.self.transform.position = new Vector3(-30, 0, 0);
		var wall = new GameObject("wall") { tag = "Wall" }.AddComponent<BoxCollider>();
		// A wall contact at x 12, to the boss's right, turns it to direction -1, and after 0.5 s
		// it moves left.
		boss.SendMessage("OnCollisionEnter", new Collision(wall, new ContactPoint { point = new Vector3(12, 1.5f, 0) }));
		Engine.Run(0.5f);
		Assert.Equal(-1, boss.direction);
		Assert.True(body.velocity.x < 0);
		// A contact at x 8, to its left, turns it back to 1, and the turn trigger then flips it to
		// -1 again.
		boss.SendMessage("OnCollisionEnter", new Collision(wall, new ContactPoint { point = new Vector3(8, 1.5f, 0) }));
		Assert.Equal(1, boss.direction);
		var turn = new GameObject("turn") { layer = Layer.TurnTriggerIndex }.AddComponent<BoxCollider>();
		boss.SendMessage("OnTriggerEnter", turn);
		Assert.Equal(-1, boss.direction);
		var jump = new GameObject("jump") { tag = "Jump" }.AddComponent<BoxCollider>();
		// The jump trigger launches the boss only on some tries. With a fixed seed the loop sends
		// at most 10 triggers and stops at the first launch, whose upward speed must equal
		// jumpForce.
		Random.InitState(1);
		for (int i = 0; i < 10 && body.velocity.y == 0; i++) boss.SendMessage("OnTriggerEnter", jump);
		Assert.Equal(boss.jumpForce, body.velocity.y);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Boss04_WithoutTheSummonFlagNeverSummons_AWallTurnsItAway()
	{
		TestSetup.NewWorld();
		StartLevel();
		Boss04 boss = PlaceBoss<Boss04>(3);
		boss.summonClip = new AudioClip();
		// After 14.5 s without the summon flag the boss is still walking and has never played
		// summonClip.
		Engine.Run(14.5f);
		Assert.True(Anim(boss).GetCurrentAnimatorStateInfo(0).IsName("Walk"));
		Assert.DoesNotContain(boss.summonClip, boss.GetComponent<AudioSource>().OneShots);
		var wall = new GameObject("wall") { tag = "Wall" }.AddComponent<BoxCollider>();
		// A wall 2 to the right of the boss turns it away, to direction -1.
		boss.SendMessage("OnCollisionEnter", new Collision(wall, new ContactPoint { point = boss.transform.position + new Vector3(2, 1.5f, 0) }));
		Assert.Equal(-1, boss.direction);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Summon_MinionsAtSpawnPointsUpToTheLimit_ADestroyedOneIsReplaced()
	{
		TestSetup.NewWorld();
		Fight(3);
		// After 3 more seconds the two minions exist, both at the spawn height.
		Engine.Run(3);
		Monster[] minions = Object.FindObjectsOfType<Monster>();
		Assert.Equal(2, minions.Length);
		Assert.All(minions, m => Assert.Equal(5, m.transform.position.y));
		Object.Destroy(minions[0].gameObject);
		// Once one minion is destroyed, a new one replaces it within 1.1 s, the 1 s interval plus
		// a margin.
		Engine.Run(1.1f);
		Assert.Equal(2, Object.FindObjectsOfType<Monster>().Length);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Flash_HitsWhileFlashingCostNothing_StompStillBounces_StrikeHurtsUnlessInvincible()
	{
		TestSetup.NewWorld();
		Boss01 boss = Fight(3);
		boss.hurtFlashLastTime = 3;
		PlayerControl p = PlayerControl.self;
		GameObject head = boss.transform.Find("trigger").gameObject;
		// The first stomp costs 1 point (3 to 2). By 1.5 s later the player's bounce from it has
		// ended.
		head.SendMessage("OnStepHit");
		Engine.Run(1.5f);
		Assert.False(p.isBounce);
		// This second stomp lands within the 3 s flash, so it costs nothing but still bounces the
		// player.
		head.SendMessage("OnStepHit");
		Assert.Equal(2, boss.att.hp);
		Assert.True(p.isBounce);
		int hp = p.HP;
		head.SendMessage("OnHit");
		// Of the two strikes in a row, the second does nothing: the player loses a single point.
		head.SendMessage("OnHit");
		Assert.Equal(hp - 1, p.HP);
		// At 3.1 s after the first stomp the flash is over, so this strike costs the boss a point
		// (2 to 1) while the player's HP stays at hp - 1.
		Engine.Run(1.6f);
		head.SendMessage("OnHit");
		Assert.Equal(1, boss.att.hp);
		Assert.Equal(hp - 1, p.HP);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Replay_ABossOfALeftLevelIsNotWokenAgain()
	{
		TestSetup.NewWorld();
		Boss01 old = Fight(3);
		Animator oldAnim = Anim(old);
		Object.Destroy(old.gameObject);
		Engine.Step();
		// The old animator is frozen by hand, so the check below can see whether OnInitOver wakes
		// it.
		oldAnim.speed = 0;
		Boss01 boss = PlaceBoss<Boss01>(2);
		// Calling OnInitOver again wakes only the new boss: its animator runs and shows its 2
		// hearts.
		PlayerControl.self.OnInitOver();
		Assert.Equal(0, oldAnim.speed);
		Assert.Equal(1, Anim(boss).speed);
		Assert.Equal(2, Hearts);
		Assert.Empty(Engine.Errors);
	}
}
