/*
 * Checks each level object by building it on fresh GameObjects, and Level starts a real mission
 * for tests that need a full one. Add makes a trigger object inactive, sets its fields and then
 * activates it. Player and MakeMonster stand a hero and a monster on a floor, and MakeBox adds a
 * solid box on its own layer. Tests send the trigger and collision messages physics would send,
 * and advance time with Engine.Run or Engine.Step. They then assert positions, HP, run and saved
 * counts and game state, and each test ends by checking that Engine.Errors is empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Level objects. Tests place what a level holds and send what physics would (PlayerControl queries the rest).
public class LevelObjectTests
{
	/// <summary>
	/// Boxes sit on this layer and blast masks use 1 &lt;&lt; BoxLayer, so explosions reach them.
	/// The bullet's mask adds the monster-trigger layer.
	/// </summary>
	const int BoxLayer = 16;

	// A level object with a trigger collider, inactive until its inspector fields are set (Awake reads them).
	static T Add<T>(string name, float x, float y, Action<T> set = null) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = new Vector3(x, y, 0);
		// Objects are triggers by default; MakeBox turns this off to make a solid box.
		go.AddComponent<BoxCollider>().isTrigger = true;
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		go.SetActive(true);
		return c;
	}

	/// <summary>
	/// Bare points used as the start, end and door transforms of moving objects.
	/// </summary>
	static Transform At(float x, float y) { var t = new GameObject("point").transform; t.position = new Vector3(x, y, 0); return t; }

	// A running player standing on a floor.
	static Collider Player(float x = 0, float y = 0)
	{
		Program.Floor();
		var go = new GameObject("Player") { layer = Layer.playerIndex };
		go.transform.position = new Vector3(x, y, 0);
		var col = go.AddComponent<CapsuleCollider>();
		go.AddComponent<PlayerControl>().OnInitOver();
		return col;
	}

	// A level as the game starts one: UI root (UIManager not started), scene objects, game_START, intro.
	static Collider Level()
	{
		TestSetup.NewUI(music: false);
		TestSetup.StartLevel(4);
		Engine.Run(2.2f);
		return PlayerControl.self.GetComponent<Collider>();
	}

	static Box MakeBox(BoxType type, float x, float y)
	{
		return Add<Box>("Box", x, y, b =>
		{
			b.type = type;
			// Boxes are solid: the player bumps them with the head or lands on them instead of
			// entering a trigger.
			b.GetComponent<Collider>().isTrigger = false;
			b.explodeFx = new GameObject("fx");
			// A blast reaches 5 units: a box 4 away breaks and one 20 away stays. The debug sphere
			// shows this radius at scale 10.
			b.explodeRadius = 5;
			b.explodeLayer = 1 << BoxLayer;
			b.gameObject.layer = BoxLayer;
			b.gameObject.AddComponent<MeshRenderer>();
			// Kinematic so the box stays put; the checkpoint test clears this on one box to let it
			// fall.
			b.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			b.hideObject = new GameObject("model");
			b.hideObject.transform.parent = b.transform;
		});
	}

	// A monster on the floor with its hit collider on its head.
	static Monster MakeMonster(float x, out MonsterTrigger head)
	{
		Monster m = Add<Monster>("Monster", x, 1);
		m.gameObject.layer = Layer.monsterIndex;
		m.gameObject.AddComponent<MeshRenderer>();
		// The head sits 1.2 above the body at the same x. Landing on it kills the monster, and
		// touching the body hurts.
		head = Add<MonsterTrigger>("head", x, 2.2f, t => t.monster = m);
		head.gameObject.layer = Layer.MonsterTriggerIndex;
		head.transform.parent = m.transform;
		return m;
	}

	/// <summary>
	/// A coin with score 5 sent twice pays only once: 1 coin saved, run score 5. With one
	/// double-coin tool held, a big coin brings saved and run coins to 21 and leaves the score at
	/// 5.
	/// </summary>
	[Fact]
	public void Coins_AddTheirValueToRunAndSave_MagnetPullsThemIn()
	{
		TestSetup.NewWorld();
		Collider player = Level();
		Vector3 at = player.transform.position;
		CoinControl gold = Add<CoinControl>("coin", at.x, at.y, c => c.score = 5);
		gold.SendMessage("OnTriggerEnter", player);
		gold.SendMessage("OnTriggerEnter", player);
		Assert.Equal(1, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		GameRecordUtil.AddCurrency(UICurrencyType.Tools4_DoubleCoin, 1);
		Add<CoinControl>("big", at.x, at.y, c => c.type = eCoinType.big_coin).SendMessage("OnTriggerEnter", player);
		PlayerStat stat = TmpRecordMgr.Instance.playerStat;
		Assert.Equal(new[] { 21, 21, 5 }, new[] { GameRecordUtil.GetCurrency(UICurrencyType.Coin), stat.Coin, stat.Score });

		CoinControl near = Add<CoinControl>("near", at.x + 6, at.y + 1);
		CoinControl far = Add<CoinControl>("far", at.x + 30, at.y + 1);
		// The magnet pulls a coin 6 along and 1 up onto the player within 0.5 s, and leaves a coin
		// 30 away where it is.
		PlayerControl.self.MangetStart();
		Engine.Run(0.5f);
		Assert.True(Vector3.Distance(near.transform.position, player.transform.position) < 0.01f);
		Assert.Equal(at.x + 30, far.transform.position.x);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Props_EachKindDoesItsPart()
	{
		TestSetup.NewWorld();
		Level();
		Action<eProp> take = kind => Add<PropTrigger>("prop", 0, 0, p => p.type = kind).SendMessage("OnTriggerEnter", PlayerControl.self.GetComponent<Collider>());
		PlayerControl pc = PlayerControl.self;
		int max = pc.HP;
		// One hit; the heart then brings HP back to the max within 0.5 s.
		pc.OnHurt();
		take(eProp.heart);
		Engine.Run(0.5f);
		Assert.Equal(max, pc.HP);
		// Ends the hurt invincibility so the next OnHurt costs HP again for the doughnut to heal.
		pc.invincibleStopTime = -1;
		pc.OnHurt();
		take(eProp.doughnut);
		Assert.Equal(max, pc.HP);

		foreach (eProp kind in new[] { eProp.star, eProp.nut, eProp.apple, eProp.orange, eProp.banana, eProp.watermelon, eProp.Chest, eProp.Honey, eProp.magnet, eProp.flight, eProp.luckyCoin })
			take(kind);
		PlayerStat stat = TmpRecordMgr.Instance.playerStat;
		Assert.True(CameraControl.self.Star.activeSelf);
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, new[] { stat.NutCount, stat.Apple, stat.Orange, stat.Banana, stat.WaterMelon, stat.Chest, TmpRecordMgr.Instance.Honey });
		Assert.True(pc.magnetTime > 0 && pc.flight.flightEnable);
		// Four of the taken kinds leave a fruit icon rising on the running panel.
		Assert.Equal(4, UIManager.instance.GetPanel("game_running").GetComponentsInChildren<UISprite>().Count(s => s.name == "fruit(Clone)"));
		Engine.Run(0.6f);	// each fruit goes when its own rise ends
		Assert.DoesNotContain(UIManager.instance.GetPanel("game_running").GetComponentsInChildren<UISprite>(), s => s.name == "fruit(Clone)");

		// JinGubang replaces the player object, so PlayerControl.self changes after a frame.
		take(eProp.JinGubang);
		Engine.Step();
		Assert.NotSame(pc, PlayerControl.self);
		// JiJiaMao switches to role 8 and saves the previous role 4 as OldRoleId. Only one player
		// object remains.
		take(eProp.JiJiaMao);
		Engine.Step();
		Assert.Equal(8, GameRecordUtil.GetInt("RoleID"));
		Assert.Equal(4, TmpRecordMgr.Instance.OldRoleId);
		Assert.Single(GameObject.FindObjectsOfType<PlayerControl>());
		// Every taken prop's trigger is gone; any PropTrigger left is the camera's Star object.
		Assert.All(GameObject.FindObjectsOfType<PropTrigger>(), t => Assert.Same(CameraControl.self.Star, t.gameObject));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelEnd_PlayerEnteringGameCompleteEndsTheLevel()
	{
		TestSetup.NewWorld();
		Collider player = Level();
		var end = Add<GameCompleteTrigger>("Game Complete", 30, 1);
		// The trigger's own collider is not the player's, so the state stays running.
		end.SendMessage("OnTriggerEnter", end.GetComponent<Collider>());
		Assert.Equal(eGameState.running, GameState.state);
		end.SendMessage("OnTriggerEnter", player);
		Assert.Equal(eGameState.mission_complete, GameState.state);
		Assert.False(UIManager.instance.IsPanelActive("game_running"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Boxes_HeadBumpedBombBreaksWhatIsInRange_LandingOpensRandomBox()
	{
		TestSetup.NewWorld();
		TmpRecordMgr.Instance.Reset(1);
		Collider player = Player();
		Box bomb = MakeBox(BoxType.explodableBox, 0, 4);
		new GameObject("tiles", typeof(MeshRenderer), typeof(AnimateTexture)).transform.parent = bomb.transform;
		Box near = MakeBox(BoxType.breakableBox, 4, 4);
		Box far = MakeBox(BoxType.breakableBox, 20, 4);
		// The wanted jump lifts the player from the floor into the bomb box 4 above.
		PlayerControl.self.wantedJumpTime = 0.1f;
		Engine.Run(2.5f);
		// After 2.5 s the bumped bomb shows its particle effect, but the box 4 away still stands.
		Assert.NotNull(bomb.GetComponentInChildren<ParticleSystem>());
		Assert.True(near.gameObject.activeSelf);
		Engine.Run(1f);
		// A second later the blast has taken the bomb and the box 4 away, which lies inside radius
		// 5. The box 20 away is left.
		Assert.False(bomb.gameObject.activeSelf || near.gameObject.activeSelf);
		Assert.True(far.gameObject.activeSelf);

		Box random = MakeBox(BoxType.randomBox, -20, 0.5f);
		random.prop = new[] { new Prop { prop = new GameObject("nut"), count = 2 } };
		// Dropped from 3 onto the random box at 0.5, the player opens it by landing: its prop
		// spawns 2 nuts and the player bounces. The run score is then 30.
		player.transform.position = new Vector3(-20, 3, 0);
		Engine.Run(0.5f);
		Assert.False(random.gameObject.activeSelf);
		Assert.Equal(2, GameObject.FindObjectsOfType<Transform>().Count(t => t.name == "nut(Clone)"));
		Assert.True(PlayerControl.self.isBounce);
		Assert.Equal(30, TmpRecordMgr.Instance.playerStat.Score);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Hazards_HurtKillFallingStoneMineCarTreeAndDoors()
	{
		TestSetup.NewWorld();
		Collider player = Player();
		int hp = PlayerControl.self.HP;
		// A plain dead trigger costs 1 HP.
		Add<DeadTrigger>("spikes", 0, 0).SendMessage("OnTriggerEnter", player);
		Assert.Equal(hp - 1, PlayerControl.self.HP);

		// The stone waits 0.5 s, so it is still at 20 after 0.4 s. It then falls 10 at speed 20,
		// which takes 0.5 s, and by 1.6 s it rests at 10.
		FallenStone stone = Add<FallenStone>("stone", 0, 20, s => { s.start = At(0, 20); s.end = At(0, 10); s.speed = 20; s.delayTime = 0.5f; });
		Add<FallenStoneActivator>("act", 0, 0, a => a.fallenStone = stone).SendMessage("OnTriggerEnter", player);
		Engine.Run(0.4f);
		Assert.Equal(20f, stone.transform.position.y);
		Engine.Run(1.2f);
		Assert.Equal(10f, stone.transform.position.y);

		// From x 20 to 25 at speed 10 takes 0.5 s. After 1 s the car is between 25 and 26.5, with
		// y still at the start's 1 and not the end's 0.
		MineCar car = Add<MineCar>("car", 0, 0, c => { c.start = At(20, 1); c.end = At(25, 0); c.speed = 10; });
		Add<MineCarActivator>("carAct", 0, 0, a => a.mineCar = car).SendMessage("OnTriggerEnter", player);
		Engine.Run(1f);
		Assert.True(car.transform.position.x >= 25 && car.transform.position.x < 26.5f);
		Assert.Equal(1f, car.transform.position.y, 3);

		TreeFall tree = Add<TreeFall>("tree", 50, 5, t => { t.gameObject.AddComponent<Rigidbody>(); t.sound = new AudioClip(); });
		var audio = tree.gameObject.AddComponent<AudioSource>();
		// The floor touching the tree plays its sound once.
		tree.SendMessage("OnTriggerEnter", GameObject.Find("Floor").GetComponent<Collider>());
		Assert.Single(audio.OneShots);

		DoorTrigger plate = Add<DoorTrigger>("plate", 0, 0, d => { d.start = At(0, 10); d.end = At(0, 15); d.door = At(0, 11); d.moveSpeed = 10; d.gameObject.AddComponent<AudioSource>(); });
		// Held for 30 frames, the plate raises the door to the end height 15. Released, the door
		// is back at 10 within a second.
		for (int i = 0; i < 30; i++) { plate.SendMessage("OnTriggerStay", player); Engine.Step(); }
		Assert.Equal(15f, plate.door.position.y);
		Engine.Run(1f);
		Assert.Equal(10f, plate.door.position.y);
		// a plate set once: one step on it opens its door all the way, for good
		DoorTrigger latch = Add<DoorTrigger>("latch", 0, 0, d => { d.start = At(0, 10); d.end = At(0, 15); d.door = At(0, 11); d.moveSpeed = 10; d.once = true; d.gameObject.AddComponent<AudioSource>(); });
		latch.SendMessage("OnTriggerEnter", player);
		Engine.Run(1f);
		Assert.Equal(15f, latch.door.position.y);

		// directDead kills outright instead of taking 1 HP.
		Add<DeadTrigger>("pit", 0, 0, d => d.directDead = true).SendMessage("OnTriggerEnter", player);
		Assert.Equal(eGameState.dead, GameState.state);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Enemies_SteppedOnDiesAndBouncesTouchingHurts()
	{
		TestSetup.NewWorld();
		TmpRecordMgr.Instance.Reset(1);
		// The player starts at (5, 6) above the head at 2.2 and falls onto it. The monster's
		// renderer goes off, the enemy count reaches 1, and the player bounces back above 3.
		Collider player = Player(5, 6);
		MonsterTrigger head;
		Monster m = MakeMonster(5, out head);
		Engine.Run(0.5f);
		Assert.False(m.GetComponent<Renderer>().enabled);
		Assert.Equal(1, TmpRecordMgr.Instance.playerStat.enemy);
		Assert.True(PlayerControl.self.isBounce && player.transform.position.y > 3);
		int hp = PlayerControl.self.HP;
		// A dead monster neither hurts on touch nor counts a second kill from a head hit.
		m.SendMessage("OnTriggerEnter", player);
		head.SendMessage("OnHit");
		Assert.Equal(hp, PlayerControl.self.HP);
		Assert.Equal(1, TmpRecordMgr.Instance.playerStat.enemy);
		Monster m2 = MakeMonster(-5, out head);
		// With walking off for a second, m2 stays at -5 until the turn trigger.
		Monster.isCanWalk = false;
		Engine.Run(1f);
		Monster.isCanWalk = true;
		// A collider on the turn layer turns the monster. One second later it stands at -4, 1 unit
		// from -5.
		m2.SendMessage("OnTriggerEnter", new GameObject("turn") { layer = Layer.TurnTriggerIndex }.AddComponent<BoxCollider>());
		Engine.Run(1f);
		Assert.Equal(-4f, m2.transform.position.x, 3);
		m2.SendMessage("OnTriggerEnter", player);
		Assert.Equal(hp - 1, PlayerControl.self.HP);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Checkpoint_ResurrectPutsTheResetObjectsBack_AFallenBoxBlewOnceAndLandsQuietly_AStoneMidCrumbleStays()
	{
		TestSetup.NewWorld();
		Collider player = Player(8, 0);
		Box box = MakeBox(BoxType.breakableBox, 10, 5);
		ResetObject rock = Add<ResetObject>("rock", 12, 5);
		Box falling = MakeBox(BoxType.breakableBox, 40, 10);
		Rigidbody fall = falling.GetComponent<Rigidbody>();
		fall.isKinematic = false;
		FloatStone stone = Add<FloatStone>("stone", 60, 10, s => { s.delay = 3; s.fxPrefab = new GameObject("dust"); s.gameObject.AddComponent<Animation>(); });
		stone.transform.parent = new GameObject("stones", typeof(AudioSource)).transform;
		// The player enters the checkpoint with the box, the rock at (12, 5), the falling box and
		// the stone as its reset objects.
		Add<ResurrectPoint>("checkpoint", 8, 0, r => r.resetObjects = new[] { box.gameObject, rock.gameObject, falling.gameObject, stone.gameObject }).SendMessage("OnTriggerEnter", player);
		int score = TmpRecordMgr.Instance.playerStat.Score;
		// Falling at speed 25, the box blows on landing. The second collision message adds
		// nothing, so the score rises by 10 only once.
		fall.velocity = new Vector3(0, -25, 0);
		Engine.Step();
		var floor = new Collision(GameObject.Find("Floor").GetComponent<Collider>(), new ContactPoint());
		falling.SendMessage("OnCollisionEnter", floor);
		falling.SendMessage("OnCollisionEnter", floor);
		fall.velocity = Vector3.zero;
		Assert.Equal(score + 10, TmpRecordMgr.Instance.playerStat.Score);
		// Starts the stone's crumble (delay 3), which is still under way when the player dies.
		stone.SendMessage("OnGrounded");
		box.SendMessage("OnHead", Vector3.zero);
		rock.transform.position = new Vector3(15, 3, 0);
		player.transform.position = new Vector3(16, 0, 0);
		Engine.Run(0.2f);
		Assert.False(box.gameObject.activeSelf);
		PlayerControl.self.DirectDead();
		Engine.Run(2f);

		// Resurrect brings back the broken box and puts the rock at (12, 5) and the player at the
		// checkpoint (8, 0).
		PlayerControl.self.Resurrect();
		Engine.Step();
		Assert.True(box.gameObject.activeSelf && box.GetComponent<Renderer>().enabled);
		Assert.Equal(new Vector3(12, 5, 0), rock.transform.position);
		Assert.Equal(new Vector3(8, 0, 0), player.transform.position);
		Assert.Equal(eGameState.running, GameState.state);
		box.SendMessage("OnHead", Vector3.zero);
		Engine.Run(0.2f);
		Assert.False(box.gameObject.activeSelf);
		// The fallen box lands again without breaking, and the crumbling stone is still there 2 s
		// later.
		falling.SendMessage("OnCollisionEnter", floor);
		Engine.Run(2f);
		Assert.True(falling.gameObject.activeSelf && stone.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DebugHelpers_MonsterKeysAndBoxBlastRadius()
	{
		TestSetup.NewWorld();
		Player(-10, 0);
		MonsterTrigger head;
		Monster m = MakeMonster(0, out head);
		m.gameObject.AddComponent<MonsterDebug>().debug = true;
		Renderer body = m.GetComponent<Renderer>();
		// Each key press runs one frame and returns whether the monster's body still renders.
		Func<KeyCode, bool> press = k => { Input.PressKey(k); Engine.Step(); return body.enabled; };
		// H hides the body, R shows it and puts the monster back at x 0, T sets direction to -1,
		// and D hides it again.
		Assert.False(press(KeyCode.H));
		Assert.True(press(KeyCode.R));
		Assert.Equal(0f, m.transform.position.x, 1);
		press(KeyCode.T);
		Assert.Equal(-1, m.direction);
		Assert.False(press(KeyCode.D));

		Box box = MakeBox(BoxType.normalBox, 10, 0);
		box.gameObject.AddComponent<BoxDebug>().isDebug = true;
		box.SendMessage("OnGrounded");
		box.SendMessage("OnHead", Vector3.zero);
		SphereCollider sphere = GameObject.FindObjectsOfType<SphereCollider>().Single();
		// The debug blast sphere is scaled to 10, twice explodeRadius 5. It is still there at 4.9
		// s and gone by 5.1 s.
		Assert.Equal(Vector3.one * 10, sphere.transform.localScale);
		Engine.Run(4.9f);
		Assert.True(sphere.gameObject.activeInHierarchy);
		Engine.Run(0.2f);
		Assert.Empty(GameObject.FindObjectsOfType<SphereCollider>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Rules_BoxesReactOnlyToTheirTriggers_BulletSplash()
	{
		TestSetup.NewWorld();
		Player(-10, 0);
		Box stone = MakeBox(BoxType.stone, 3, 0.5f);
		Box normal = MakeBox(BoxType.normalBox, 0, 3);
		Box bombStone = MakeBox(BoxType.bombStone, 0, -3);
		// A stone box ignores a landing and a normal box ignores an explosion of type none.
		// Nothing breaks and the player is not bounced.
		stone.SendMessage("OnGrounded");
		normal.SendMessage("OnExplode", ExplodeType.none);
		Engine.Run(0.2f);
		Assert.True(stone.gameObject.activeSelf && normal.gameObject.activeSelf);
		Assert.False(PlayerControl.self.isBounce);

		var enemy = new GameObject("enemy") { layer = Layer.MonsterTriggerIndex };
		BulletItem bullet = Add<BulletItem>("nut", 0, 0, b => { b.destoryLayer = 1 << BoxLayer | 1 << Layer.MonsterTriggerIndex; b.destoryExplode = enemy; });
		// After the bullet hits an object on the monster-trigger layer, the bomb stone shows an
		// effect of size 10. The stone and normal boxes are gone within 0.4 s, and the bomb stone
		// by 0.7 s.
		bullet.SendMessage("OnTriggerEnter", enemy.AddComponent<BoxCollider>());
		Assert.Equal(10f, bombStone.GetComponentInChildren<ParticleSystem>().startSize);
		Engine.Run(0.4f);
		Assert.False(stone.gameObject.activeSelf || normal.gameObject.activeSelf || !bombStone.gameObject.activeSelf);
		Engine.Run(0.3f);
		Assert.False(bombStone.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Rules_BallSoundWhileRolling_ArrowWhenStill_SpinHurts()
	{
		TestSetup.NewWorld();
		Collider player = Player();
		Ball ball = Add<Ball>("ball", 0, 1, b =>
		{
			b.type = BallType.spinBall;
			b.sound = new AudioClip();
			b.gameObject.AddComponent<SphereCollider>();
			b.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
		});
		ParticleSystem arrow = ball.GetComponentInChildren<ParticleSystem>(true);
		AudioSource audio = ball.GetComponent<AudioSource>();
		// The spin ball's arrow effect has size 6. The roll sound plays while the ball moves, and
		// the arrow shows once it stands still.
		Assert.Equal(6f, arrow.startSize);
		Engine.Step();
		Assert.True(audio.isPlaying && !arrow.gameObject.activeSelf);
		ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Engine.Step();
		Assert.True(!audio.isPlaying && arrow.gameObject.activeSelf && arrow.isPlaying);

		int hp = PlayerControl.self.HP;
		// Touching a spin ball costs 1 HP.
		ball.SendMessage("OnTriggerEnter", player);
		Assert.Equal(hp - 1, PlayerControl.self.HP);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Rules_OnlyThePlayerReachesACheckpoint_AndOnlyOnce()
	{
		TestSetup.NewWorld();
		Collider player = Player();
		ResetObject rock = Add<ResetObject>("rock", 5, 0);
		ResurrectPoint rp = Add<ResurrectPoint>("checkpoint", 0, 0, r => r.resetObjects = new[] { rock.gameObject });
		// At x 6 the rock enters and is ignored, then moves to 6. At x 7 the player enters and the
		// checkpoint keeps the rock at 6. At x 8 the player's second entry is ignored, so
		// Resurrect puts the rock back at 6.
		for (int x = 6; x <= 8; x++)
		{
			rp.SendMessage("OnTriggerEnter", x == 6 ? rock.GetComponent<Collider>() : player);
			rock.transform.position = new Vector3(x, 0, 0);
		}
		PlayerControl.self.DirectDead();
		PlayerControl.self.Resurrect();
		Assert.Equal(new Vector3(6, 0, 0), rock.transform.position);
		Assert.Empty(Engine.Errors);
	}
}
