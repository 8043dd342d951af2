/*
 * Tests play inside a level: spawning the hero, moving and jumping, hurt and heal, HUD counters
 * and items, stars, the pause menu, PlayUIManager's panel stack, hits on boxes and monsters, and
 * resurrection. Each test starts from TestSetup.NewWorld, then StartLevel builds the UI root and
 * mission 4's scene and, by default, runs 2.2 units so that the game_START intro ends and play is
 * running. Place, MakeBox and MakeMonster build bare props at given points. Tests usually call
 * OnTriggerEnter with the hero's collider instead of walking into props. State is read through the
 * singletons PlayerControl.self, PlayPanel.self and TmpRecordMgr.Instance.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// In a level. Tests build the UI root and a level scene's objects ("Player" placeholder, floor, camera, pet),
// then start the level as a loaded scene does: game_START shows.
public class PlayerLevelTests
{
	/// <summary>
	/// The mission every test loads; the star and restart checks look up their saved stars and
	/// their scene by it.
	/// </summary>
	const int Mission = 4;

	// The UI root (UIManager.Start, which loads the opening scene, left out), the level's scene, game_START shown.
	static void StartLevel(bool runIntro = true)
	{
		TestSetup.NewUI();
		TestSetup.StartLevel(Mission);
		// runIntro false lets a caller look at the level before game_START ends.
		if (runIntro) Engine.Run(2.2f);
	}

	static Collider Hero { get { return PlayerControl.self.GetComponent<Collider>(); } }
	static PlayerStat Stat { get { return TmpRecordMgr.Instance.playerStat; } }
	static bool Shown(string panel) { return UIManager.instance.IsPanelActive(panel); }

	static T Place<T>(string name, float x, float y = 0, int layer = 0) where T : Component
	{
		// The given layer matters for monsters; other props stay on layer 0.
		var go = new GameObject(name) { layer = layer };
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider>();
		return go.AddComponent<T>();
	}

	[Fact]
	public void Spawn_HeroReplacesPlaceholder_CameraFollows()
	{
		TestSetup.NewWorld();
		// Role 2 at level 3 means the hero starts with 3 hearts.
		GameRecordUtil.SetInt("RoleID", 2);
		GameRecordUtil.SetRoleLevel(2, 3);
		int started = 0;
		// The counter shows that gameStartOverEvent fires once; the finally unsubscribes it, since
		// the event is static and would otherwise keep counting in other tests.
		Action count = () => started++;
		PlayerControl.gameStartOverEvent += count;
		try
		{
			StartLevel(false);
			Engine.Step();
			GameObject player = GameObject.Find("Player");
			Assert.Same(PlayerControl.self.gameObject, InitPlayer.getPlayer());
			// Exactly one Transform named Player remains, so the hero took the placeholder's
			// place.
			Assert.Single(GameObject.FindObjectsOfType<Transform>(), t => t.name == "Player");
			Assert.Equal(3, PlayerControl.self.HP);
			Assert.False(Shown("game_running"));
			// After the intro, the game_START panel is gone, game_running shows, the state is
			// running and the event has fired once.
			Engine.Run(2.2f);
			Assert.Null(UIManager.instance.GetPanel("game_START"));
			Assert.True(Shown("game_running") && GameState.state == eGameState.running && started == 1);

			float camX = Camera.main.transform.position.x;
			// Moving the hero 10 along x moves the camera by the same 10 a frame later.
			player.transform.position += new Vector3(10, 0, 0);
			Engine.Step();
			Assert.Equal(camX + 10, Camera.main.transform.position.x, 3);

			// A skin pickup respawns the hero: same joystick, same hearts, no second intro.
			GameObject touch = InitPlayer.touch;
			PlayerControl.self.HP = 2;
			// HP is set to 2 so that the check after the respawn shows hearts carried over rather
			// than reset.
			InitPlayer.ChangeRole(4);
			Engine.Run(2.2f);
			Assert.NotSame(player, PlayerControl.self.gameObject);
			Assert.Same(touch, InitPlayer.touch);
			Assert.Single(GameObject.FindObjectsOfType<MoveController>());
			Assert.True(PlayerControl.self.HP == 2 && started == 1);
			Assert.Empty(Engine.Errors);
		}
		finally { PlayerControl.gameStartOverEvent -= count; }
	}

	[Fact]
	public void Move_JoystickWalks_JumpsTwiceInTheAir()
	{
		TestSetup.NewWorld();
		StartLevel();
		var p = PlayerControl.self;
		// With turnTime 0 the stick gives full speed at once; with turnTime 1, as in the pause
		// test, one frame from rest gives only 5 × deltaTime.
		p.turnTime = 0;
		Program.Joystick(1, 0.67f);
		Assert.Equal(1, p.speed);
		Assert.True(p.transform.position.x > 3);
		Engine.Run(0.5f);
		// Half a unit later, speed is back to 0.
		Assert.Equal(0, p.speed);
		// After GameComplete the stick no longer moves the hero; the state is set back to running
		// so that jumping can be tested.
		p.GameComplete();
		Program.Joystick(-1, 0);
		Assert.Equal(0, p.speed);
		GameState.state = eGameState.running;

		// the HUD's jump button, touched for a frame
		float[] vy = new float[3];
		// Three taps 0.2 units apart: the first two lift the hero at over 20, and the third, a
		// third jump in the air, gives under 10.
		for (int i = 0; i < 3; i++)
		{
			Program.Touch(PlayPanel.self.jumpButton, 0);
			Engine.Step();
			vy[i] = p.velocity.y;
			Engine.Run(0.2f);
		}
		Assert.True(vy[0] > 20 && vy[1] > 20 && vy[2] < 10);
		// Two units are enough to land at y 0, which restores the jumps.
		Engine.Run(2);
		Assert.True(p.isGrounded);
		Assert.Equal(0, p.transform.position.y, 3);
		Program.Touch(PlayPanel.self.jumpButton, 0);
		Engine.Step();
		Assert.True(p.velocity.y > 20);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HurtHealDie_HeartsFollow_LastEndsInGameOver()
	{
		TestSetup.NewWorld();
		GameRecordUtil.SetRoleLevel(1, 2);
		StartLevel();
		var hud = PlayPanel.self;
		// Role 1 at level 2 gives 2 hearts, and one spike hit leaves 1.
		DeadTrigger spikes = Place<DeadTrigger>("spikes", 50);
		spikes.OnTriggerEnter(Hero);
		Assert.Equal(1, PlayerControl.self.HP);
		Engine.Run(0.6f);
		Assert.True(hud.bloods[0].activeSelf && !hud.bloods[1].activeSelf);
		// A hit right after the first one costs nothing.
		spikes.OnTriggerEnter(Hero);
		Assert.Equal(1, PlayerControl.self.HP);

		PropTrigger heart = Place<PropTrigger>("heart", 50);
		heart.type = eProp.heart;
		// The heart pickup restores the second heart, and the HUD shows it half a unit later.
		heart.OnTriggerEnter(Hero);
		Engine.Run(0.5f);
		Assert.Equal(2, PlayerControl.self.HP);
		Assert.True(hud.bloods[1].activeSelf);

		// Waiting 1 unit, and 1.1 between the next two hits, lets each of them count, unlike the
		// quick second hit; the ad count is taken first.
		Engine.Run(1);
		int ads = UnityEngine.Advertisements.Advertisement.ShowCount;
		spikes.OnTriggerEnter(Hero);
		Engine.Run(1.1f);
		spikes.OnTriggerEnter(Hero);
		// At 0 hearts the state turns dead, but the running HUD stays until 1.6 units later, when
		// it closes and one ad is shown.
		Assert.True(PlayerControl.self.HP == 0 && GameState.state == eGameState.dead && Shown("game_running"));
		Engine.Run(1.6f);
		Assert.False(Shown("game_running"));
		Assert.Equal(ads + 1, UnityEngine.Advertisements.Advertisement.ShowCount);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Hud_Stats_ScorePopup_MagnetAndArmor()
	{
		TestSetup.NewWorld();
		StartLevel();
		var hud = PlayPanel.self;
		var p = PlayerControl.self;
		Stat.NutCount = 3;
		// Setting NutCount updates the HUD label at once.
		Assert.Equal("3", hud.nutCountLabel.text);
		// a nut flies to the HUD from the hero's place on the screen
		Vector3 was = p.transform.position;
		p.transform.position = new Vector3(3, 2, 0);
		PropTrigger nut = Place<PropTrigger>("nut", 3, 2);
		nut.type = eProp.nut;
		nut.OnTriggerEnter(Hero);
		// The nut's flying effect must start at the hero's screen point mapped into the UI
		// camera's world.
		Vector3 from = UICamera.currentCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(p.transform.position));
		Vector3 flight = hud.GetComponentsInChildren<CoinEffect>().Single(e => e.gameObject.activeSelf).transform.position;
		Assert.Equal(from.x, flight.x, 3);
		Assert.Equal(from.y, flight.y, 3);
		p.transform.position = was;
		CoinControl coin = Place<CoinControl>("coin", 5, 1);
		coin.score = 7;
		// A coin worth 7 points raises the coin label to X 1 and the score to 7, and a frame later
		// a +1 popup shows at the hero's head.
		coin.OnTriggerEnter(Hero);
		Assert.True(hud.coinLabel.text == "X 1" && Stat.Score == 7);
		Engine.Step();
		ScoreLabel popup = hud.GetComponentsInChildren<ScoreLabel>().Single(l => l.gameObject.activeSelf);
		Assert.Equal("+1", popup.label.text);
		Vector3 head = UICamera.currentCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(p.headTransform.position));
		Assert.Equal(head.x, popup.transform.position.x, 3);

		GameRecordUtil.AddCurrency(UICurrencyType.Tools2_Magnet, 1);
		CoinControl far = Place<CoinControl>("coin", 6, 1);
		// With one magnet, using it shows the cooldown button, takes the magnet and pulls the coin
		// at x 6 closer within a frame.
		hud.ActiveMagnet();
		Engine.Step();
		Assert.True(hud.MagnetCDbutton.activeSelf && far.transform.position.x < 6);
		Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Tools2_Magnet));
		// After 5.2 units the cooldown ends; with no magnet left, ActiveMagnet pauses the game
		// instead (timeScale 0), which the test then undoes.
		Engine.Run(5.2f);
		Assert.False(hud.MagnetCDbutton.activeSelf);
		hud.ActiveMagnet();
		Engine.Run(0.2f);
		Assert.True(p.magnetTime <= 0 && Time.timeScale == 0);
		Time.timeScale = 1;

		// One armor, set through DataUtil rather than GameRecordUtil; using it shows the armor,
		// and the count falls to 0.
		DataUtil.SetInt("Armor", 1);
		hud.ActiveArmor();
		Engine.Step();
		Assert.True(hud.AmourObject.activeSelf && hud.armorCountLabel.text == "0");
		Engine.Run(5);
		// After 5 units, with no armor left, another use leaves the hero no longer invincible and
		// the count still 0.
		hud.ActiveArmor();
		Assert.True(p.invincibleStopTime < 0 && DataUtil.GetInt("Armor") == 0);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Stars_EachPickupCountsOnceWhenItsEffectEnds_CompleteSavesThem()
	{
		TestSetup.NewWorld();
		StartLevel();
		for (int i = 0; i < 2; i++)
		{
			PropTrigger star = Place<PropTrigger>("star", 5);
			star.type = eProp.star;
			star.OnTriggerEnter(Hero);
			Engine.Run(2);
		}
		Assert.Equal(2, TmpRecordMgr.Instance.Star);
		PlayPanel.self.GameComplete();
		Engine.Run(10);
		Assert.Equal(2, GameRecordUtil.GetMissionStar(Mission));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Pause_Resume_Restart_BackToMain()
	{
		TestSetup.NewWorld();
		StartLevel();
		Engine.Run(3);
		PlayerControl first = PlayerControl.self;
		first.speed = 1;
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 12);
		// Escape pauses the game: timeScale is 0, the pause panel shows the 12 coins, and a hero
		// with speed 1 stays put for half a unit.
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("game_PAUSE") && !Shown("game_running"));
		Assert.Equal("12", UIManager.instance.GetPanel("game_PAUSE").GetComponentInChildren<CoinLabel>().GetComponent<UILabel>().text);
		Vector3 at = first.transform.position;
		Engine.Run(0.5f);
		Assert.Equal(at, first.transform.position);

		PausePanel pause = UIManager.instance.GetPanel("game_PAUSE").GetComponent<PausePanel>();
		// Resuming restores time and the HUD.
		pause.OnResume();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("game_running"));
		// the stick drives the hero once a frame, however often the HUD came back
		Engine.Step();
		first.speed = 0;
		first.turnTime = 1;
		Program.Joystick(1, 0);
		// From speed 0 with turnTime 1, a single drive gives 5 × deltaTime.
		Assert.Equal(5 * Time.deltaTime, first.speed, 4);

		// On each scene load the handler places the level's objects with Program.PlaceLevel, so
		// the restarted level gets a hero; the finally removes the handler.
		Action<string> place = s => Program.PlaceLevel();
		Engine.SceneLoaded += place;
		try
		{
			Stat.Score = 50;
			PlayPanel.self.OnPause();
			// Restart reloads the mission's scene with a new hero, and the score goes from 50 back
			// to 0.
			pause.OnRestart();
			Engine.Run(3);
			Assert.Equal(ConfigManager.Instance.GetLevelConfig(Mission).scname, Application.loadedLevelName);
			Assert.NotEqual(first, PlayerControl.self);
			Assert.Equal(0, Stat.Score);
			Assert.True(Shown("game_running"));
		}
		finally { Engine.SceneLoaded -= place; }

		Engine.Run(3);
		PlayPanel.self.OnPause();
		// Back to main loads main UI, shows Role_Panel and leaves the pause panel closed.
		pause.OnBackToMain();
		Engine.Run(1);
		Assert.Equal("main UI", Application.loadedLevelName);
		Assert.True(Shown("Role_Panel") && !Shown("game_PAUSE"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayUIManager_Panels()
	{
		TestSetup.NewWorld();
		var root = new GameObject("UIMap");
		// The root stays inactive while the panels and fields are set, so PlayUIManager first runs
		// with them in place; at activation only start shows.
		root.SetActive(false);
		GameObject[] panels = new[] { "play", "start", "complete", "over", "store" }.Select(n => new GameObject(n)).ToArray();
		foreach (GameObject panel in panels) panel.transform.parent = root.transform;
		var m = root.AddComponent<PlayUIManager>();
		m.playPanel = panels[0];
		m.gameStartPanel = panels[1];
		m.gameCompletePanel = panels[2];
		m.storePanel = panels[4];
		root.SetActive(true);
		Assert.Equal(new[] { false, true, false, false, false }, panels.Select(g => g.activeSelf));
		m.OnInitOver();
		Assert.True(panels[0].activeSelf);
		// The complete panel appears between 2.9 and 3.1 units after the call.
		m.ShowCompletePanel();
		Engine.Run(2.9f);
		Assert.False(panels[2].activeSelf);
		Engine.Run(0.2f);
		Assert.True(panels[2].activeSelf);

		panels[3].SetActive(true);
		// OnStore hides the over panel and adds a sixth, active child under the root; OnBack sent
		// to the root shows the over panel again and empties backPanels.
		panels[3].AddComponent<GameOverPanel>().OnStore();
		Assert.False(panels[3].activeSelf);
		Assert.True(root.transform.childCount == 6 && root.transform.GetChild(5).gameObject.activeSelf);
		root.SendMessage("OnBack");
		Assert.True(panels[3].activeSelf);
		Assert.Empty(m.backPanels);
		Assert.Empty(Engine.Errors);
	}

	static Box MakeBox(float x, float y)
	{
		var go = new GameObject("Box") { layer = 16 };
		// Built inactive so that Box wakes with its type and hideObject already set; one object
		// serves as both hideObject and explodeFx.
		go.SetActive(false);
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<Rigidbody>().isKinematic = true;
		Box b = go.AddComponent<Box>();
		b.type = BoxType.breakableBox;
		b.hideObject = b.explodeFx = new GameObject("model");
		go.SetActive(true);
		return b;
	}

	static Monster MakeMonster(float x)
	{
		// The body sits at y 0.5 on the monster layer, and the hit trigger sits above it at y 1.5
		// on the trigger layer, as a child reached from above.
		Monster m = Place<Monster>("Monster", x, 0.5f, Layer.monsterIndex);
		MonsterTrigger hit = Place<MonsterTrigger>("hit", x, 1.5f, Layer.MonsterTriggerIndex);
		hit.monster = m;
		hit.transform.parent = m.transform;
		return m;
	}

	[Fact]
	public void Hits_BoxesFromBelowAndAbove_EnemiesSteppedThrownStruck()
	{
		TestSetup.NewWorld();
		StartLevel();
		var p = PlayerControl.self;
		MakeBox(0, 4.5f);
		// A box at 4.5 hangs over the hero: the jump hits it from below for 10 points, and the
		// hero rises no higher than 2.01.
		PlayPanel.self.OnJump();
		float top = 0;
		for (int i = 0; i < 20; i++) { Engine.Step(); top = Mathf.Max(top, p.transform.position.y); }
		Assert.True(Stat.Score == 10 && top <= 2.01f);

		MakeBox(10, 0.5f);
		// Dropped from 3 onto the box at x 10, the hero breaks it for another 10 points and
		// bounces above 2, then lands.
		p.transform.position = new Vector3(10, 3, 0);
		Engine.Run(0.5f);
		Assert.True(Stat.Score == 20 && p.isBounce && p.transform.position.y > 2);
		Engine.Run(2);
		Assert.True(p.isGrounded && !p.isBounce);
		Assert.Equal(0, p.transform.position.y, 3);

		MakeMonster(20);
		// Dropped from 4 onto the monster at x 20, the hero scores one enemy and bounces.
		p.transform.position = new Vector3(20, 4, 0);
		Engine.Run(0.5f);
		Assert.True(Stat.Enemy == 1 && p.isBounce);
		Engine.Run(2);

		p.transform.position = new Vector3(20, 0, 0);
		Monster behind = MakeMonster(10), ahead = MakeMonster(30);
		PropTrigger nut = Place<PropTrigger>("nut", 20);
		nut.type = eProp.nut;
		// One nut is picked up; the throw hits the monster ahead at 30, not the one behind at 10,
		// uses the nut, leaves a BulletItem and hides the gun.
		nut.OnTriggerEnter(Hero);
		Program.Touch(PlayPanel.self.throwButton, 0);
		Engine.Run(0.6f);
		Assert.False(ahead.GetComponent<Collider>().enabled);
		Assert.Equal(0, Stat.NutCount);
		Assert.NotNull(GameObject.FindObjectOfType<BulletItem>());
		Assert.False(p.GetComponentInChildren<ShowGun>().gun.activeSelf);

		Monster close = MakeMonster(21.5f);
		// With no nuts left, the throw button still strikes a monster 1.5 away, the one behind is
		// untouched, and the enemy count reaches 3.
		Program.Touch(PlayPanel.self.throwButton, 0);
		Engine.Run(0.6f);
		Assert.False(close.GetComponent<Collider>().enabled);
		Assert.True(behind.GetComponent<Collider>().enabled);
		Assert.True(Stat.NutCount == 0 && Stat.Enemy == 3);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Resurrect_AtCheckpoint_NoHurtAfterComplete()
	{
		TestSetup.NewWorld();
		StartLevel();
		var p = PlayerControl.self;
		// The checkpoint at x 30 is touched by message; directDead makes the pit kill at once, and
		// 1.6 units later the HUD is closed.
		Place<ResurrectPoint>("checkpoint", 30).SendMessage("OnTriggerEnter", Hero);
		p.transform.position = new Vector3(40, 0, 0);
		DeadTrigger pit = Place<DeadTrigger>("pit", 40, -5);
		pit.directDead = true;
		pit.OnTriggerEnter(Hero);
		Engine.Run(1.6f);
		Assert.False(Shown("game_running"));

		// Resurrect brings the hero back at the checkpoint's x with 1 heart, shows the HUD and its
		// heart, counts one relive and turns invincibility on.
		p.Resurrect();
		Engine.Step();
		Assert.True(GameState.state == eGameState.running && p.HP == 1);
		Assert.Equal(30, p.transform.position.x, 1);
		Assert.True(Shown("game_running") && PlayPanel.self.bloods[0].activeSelf);
		Assert.True(TmpRecordMgr.Instance.ReliveCount == 1 && p.invincibleStopTime > 0);

		// After GameComplete a hurt does nothing, even with invincibility cleared by hand.
		p.GameComplete();
		p.invincibleStopTime = -1;
		p.OnHurt();
		Assert.Equal(1, p.HP);
		Assert.Empty(Engine.Errors);
	}
}
