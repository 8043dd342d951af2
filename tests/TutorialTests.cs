/*
 * Tests the tutorial guides: GuideControl zones of Walk, DoubleJump and Attack type, the
 * GuideJumpHit zone, and the first-mission walk hint on PlayPanel. A guide starts when
 * OnTriggerEnter is sent with the player's collider. It then shows its hint and stops the player,
 * time or the monsters. It ends through a DemoPanel button that destroys the guide and restores
 * movement, time and the UI camera's event mask. The helpers rely on static singletons such as
 * PlayerControl.self, PlayPanel.self and GuideJumpHit.self, so each test begins with
 * TestSetup.NewWorld.
 */
using UnityEngine;
using Xunit;

// The tutorial guides. Each test builds the UI root and what a level scene holds, starts the level as a
// loaded scene does (game_START shows, its intro ends), then places the guide zone and sends the player's trigger message.
public class TutorialTests
{
	static GuideControl Run(int mission, bool attackGuide = false)
	{
		// The UI root comes first, because the level shows its panels through UIManager.
		TestSetup.NewUI();
		return Level(mission, attackGuide);
	}

	// The level's scene (the "Player" placeholder, floor, camera, pet, maybe the attack guide), then game_START.
	static GuideControl Level(int mission, bool attackGuide)
	{
		TmpRecordMgr.Instance.Reset(mission);
		Program.PlaceLevel();
		// The attack guide is placed before game_START shows, and the 2.2 seconds that follow let
		// the intro end.
		GuideControl g = attackGuide ? Guide(GuideControl.GuideType.Attack, "GuideAttack") : null;
		UIManager.instance.ShowPanel("game_START", 100);
		Engine.Run(2.2f);
		return g;
	}

	static Collider PlayerCollider { get { return PlayerControl.self.GetComponent<Collider>(); } }

	// A guide zone with its hint (which holds the demo buttons), as a tutorial scene has it.
	static GuideControl Guide(GuideControl.GuideType type, string name = "Guide")
	{
		var go = new GameObject(name);
		// The zone is a trigger collider; its hint starts inactive and is the guide's only
		// uiObject.
		go.AddComponent<BoxCollider>().isTrigger = true;
		var hint = new GameObject("hint");
		hint.transform.parent = go.transform;
		hint.SetActive(false);
		hint.AddComponent<DemoPanel>();
		GuideControl g = go.AddComponent<GuideControl>();
		g.type = type;
		g.uiObjects = new[] { hint };
		return g;
	}

	static GameObject Hint(GuideControl g) { return g.uiObjects[0]; }
	static DemoPanel Demo(GuideControl g) { return g.uiObjects[0].GetComponent<DemoPanel>(); }
	static int Mask { get { return UIManager.instance.CurCamera.eventReceiverMask; } }

	[Fact]
	public void Walk_EnteringShowsHintAndStops_RightButtonLeavesAndGuideIsGone()
	{
		TestSetup.NewWorld();
		Run(4);
		// A non-zero speed makes the stop to 0 visible.
		PlayerControl.self.speed = 1;
		GuideControl g = Guide(GuideControl.GuideType.Walk);
		g.SendMessage("OnTriggerEnter", PlayerCollider);
		Engine.Run(0.4f);
		Assert.True(Hint(g).activeSelf);
		Assert.Equal(0, PlayerControl.self.speed);
		// While the demo runs, the UI camera no longer receives events on layer 8.
		Assert.Equal(0, Mask & 1 << 8);
		Assert.True(DemoPanel.isInDemo());

		// The demo's right button destroys the guide (== null is Unity's destroyed-object test),
		// ends the demo and restores the mask. The player moves again a frame later.
		Demo(g).onRight();
		Assert.True(g == null);
		Assert.False(DemoPanel.isInDemo());
		Assert.NotEqual(0, Mask & 1 << 8);
		Engine.Step();
		Assert.True(PlayerControl.self.speed > 0);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WalkHint_ShowsInTheFirstMissionTillTheJoystickMoves_NotInLaterOnes()
	{
		TestSetup.NewWorld();
		Run(1);
		Assert.True(PlayPanel.self.guideObj.activeSelf);
		// Moving the joystick in mission 1 hides the walk hint, and mission 5 never shows it.
		Program.Joystick(1, 0);
		Assert.False(PlayPanel.self.guideObj.activeSelf);

		TestSetup.NewWorld();
		Run(5);
		Assert.False(PlayPanel.self.guideObj.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	// A finger on the HUD's jump button, as PlayPanel casts it from the UI camera.
	static void TouchJump()
	{
		// The jump button's screen position from the UI camera, so the touch lands on the button.
		Vector3 s = UICamera.currentCamera.WorldToScreenPoint(PlayPanel.self.jumpButton.transform.position);
		Input.SetTouches(new Touch { position = new Vector2(s.x, s.y) });
	}

	[Fact]
	public void DoubleJump_JumpPressInZoneShowsHintAndStopsTime_JumpButtonLeavesAndTimeRuns()
	{
		TestSetup.NewWorld();
		Run(4);
		GuideControl g = Guide(GuideControl.GuideType.DoubleJump);
		// out of the zone again, a jump starts nothing
		g.SendMessage("OnTriggerEnter", PlayerCollider);
		g.SendMessage("OnTriggerExit", PlayerCollider);
		// A jump after leaving the zone starts no demo and leaves time running.
		TouchJump();
		Engine.Step();
		Input.SetTouches();
		Engine.Run(0.4f);
		Assert.False(DemoPanel.isInDemo());
		Assert.Equal(1f, Time.timeScale);
		// Two seconds let that jump finish before the zone is entered again.
		Engine.Run(2);

		// Entering the zone alone starts nothing; the guide waits for a jump press.
		g.SendMessage("OnTriggerEnter", PlayerCollider);
		Engine.Step();
		Assert.False(DemoPanel.isInDemo());

		TouchJump();
		Engine.Step();
		Input.SetTouches();
		Assert.True(PlayerControl.self.flight.isFlightPressed);
		g.SendMessage("OnTriggerExit", PlayerCollider);	// the jump leaves the zone: the guide shows all the same
		Engine.Run(0.4f);
		// With time at 0, the player's height stays fixed for the following half second.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Hint(g).activeSelf);
		float y = PlayerControl.self.transform.position.y;
		Engine.Run(0.5f);
		Assert.Equal(y, PlayerControl.self.transform.position.y);

		// The demo's jump button restarts time and destroys the guide, and the player then rises
		// more than one unit within 0.2 seconds.
		Demo(g).onJump();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(g == null);
		Engine.Run(0.2f);
		Assert.True(PlayerControl.self.transform.position.y > y + 1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Attack_ThrowHiddenInTutorial_NutInZoneStopsPlayerAndShowsHint_ThrowButtonLeavesAndShowsThrow()
	{
		TestSetup.NewWorld();
		GuideControl g = Run(1, true);
		GameObject throwButton = PlayPanel.self.throwButton;
		// In the tutorial mission, the throw button stays hidden until the attack guide is done.
		Assert.False(throwButton.activeSelf);
		g.SendMessage("OnTriggerEnter", PlayerCollider);
		PlayerControl.self.speed = 1;

		var nut = new GameObject("nut");
		nut.AddComponent<BoxCollider>();
		nut.AddComponent<PropTrigger>().type = eProp.nut;
		// Picking up a nut inside the zone stops the player at once and adds one nut. The hint
		// follows within 0.4 seconds, while the throw button stays hidden.
		nut.SendMessage("OnTriggerEnter", PlayerCollider);
		Assert.Equal(0, PlayerControl.self.speed);
		Engine.Run(0.4f);
		Assert.True(Hint(g).activeSelf);
		Assert.Equal(1, TmpRecordMgr.Instance.playerStat.NutCount);
		Assert.False(throwButton.activeSelf);

		// The demo's throw button shows the HUD throw button and destroys the guide, and the nut
		// is used up within 0.6 seconds.
		Demo(g).onThrow();
		Assert.True(throwButton.activeSelf);
		Assert.True(g == null);
		Engine.Run(0.6f);
		Assert.Equal(0, TmpRecordMgr.Instance.playerStat.NutCount);
		Assert.Empty(Engine.Errors);
	}

	static GuideJumpHit JumpHit(float x)
	{
		var go = new GameObject("GuideJumpHit");
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<BoxCollider>().isTrigger = true;
		GuideJumpHit g = go.AddComponent<GuideJumpHit>();
		// The finger hint starts hidden, and walkTime is 0.5 seconds.
		g.walkTime = 0.5f;
		g.fingerObj = new[] { new GameObject("finger") };
		g.fingerObj[0].SetActive(false);
		return g;
	}

	static Monster MakeMonster(float x)
	{
		var go = new GameObject("Monster");
		// The monster is placed on the monster layer at x 30, so any movement shows up as a change
		// from 30.
		go.layer = Layer.monsterIndex;
		go.transform.position = new Vector3(x, 0.5f, 0);
		go.AddComponent<BoxCollider>();
		return go.AddComponent<Monster>();
	}

	[Fact]
	public void JumpHit_MonstersFrozen_PlayerWalksForItsTime_JumpButtonEndsIt()
	{
		TestSetup.NewWorld();
		Run(4);
		Monster m = MakeMonster(30);
		GuideJumpHit g = JumpHit(0);
		PlayPanel.self.jumpButton.SetActive(false);
		// Entering makes this zone GuideJumpHit.self and shows the jump button and the finger.
		g.SendMessage("OnTriggerEnter", PlayerCollider);
		Assert.Same(g, GuideJumpHit.self);
		Assert.True(PlayPanel.self.jumpButton.activeSelf);
		Assert.True(g.fingerObj[0].activeSelf);

		float x = PlayerControl.self.transform.position.x;
		Engine.Run(0.5f);
		// During walkTime the monster stays at 30 while the player covers more than 3 units;
		// afterwards the player stands still at speed 0.
		Assert.Equal(30, m.transform.position.x);
		Assert.True(PlayerControl.self.transform.position.x > x + 3);
		Engine.Run(0.1f);
		x = PlayerControl.self.transform.position.x;
		Engine.Run(0.5f);
		Assert.Equal(x, PlayerControl.self.transform.position.x);
		Assert.Equal(0, PlayerControl.self.speed);

		// The jump of any DemoPanel ends the guide: self is cleared, the zone is destroyed, the
		// monster walks again and the player rises above 1.
		new GameObject("demo").AddComponent<DemoPanel>().onJump();
		Assert.True(GuideJumpHit.self == null);
		Assert.True(g == null);
		Engine.Run(0.2f);
		Assert.True(m.transform.position.x < 30);
		Assert.True(PlayerControl.self.transform.position.y > 1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeavingMidGuide_MonstersWalkAgain_UnrunGuidesGo_NextLevelHasItsThrowButton()
	{
		TestSetup.NewWorld();
		GuideControl attack = Run(1, true);
		Engine.Run(3);
		GuideJumpHit g = JumpHit(0);
		g.SendMessage("OnTriggerEnter", PlayerCollider);
		// Monsters are frozen while a jump-hit guide runs.
		Assert.False(Monster.isCanWalk);

		// Going back to main from pause in the middle of the guide unfreezes monsters and clears
		// GuideJumpHit.self at once. A frame later the unrun attack guide is gone and the throw
		// button stays hidden.
		PlayPanel.self.OnPause();
		UIManager.instance.GetPanel("game_PAUSE").GetComponent<PausePanel>().OnBackToMain();
		Assert.True(Monster.isCanWalk);
		Assert.True(GuideJumpHit.self == null);
		Engine.Step();
		Assert.True(attack == null);
		Assert.False(PlayPanel.self.throwButton.activeSelf);
		Engine.Run(1);
		Assert.Equal("main UI", Application.loadedLevelName);

		// Mission 4 then shows its throw button, and its monsters walk.
		Level(4, false);
		Assert.True(PlayPanel.self.throwButton.activeSelf);
		Monster m = MakeMonster(30);
		Engine.Step();
		Assert.True(m.transform.position.x < 30);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Rules_OnlyThePlayerEnters_NutOutsideZoneStartsNothing_OneJumpHitAtATime_NoPauseDuringIt()
	{
		TestSetup.NewWorld();
		Run(4);
		Engine.Run(3);
		var stone = new GameObject("stone").AddComponent<BoxCollider>();
		GuideControl walk = Guide(GuideControl.GuideType.Walk);
		// A non-player collider entering the Walk zone starts nothing, and a nut picked up outside
		// any Attack zone shows no hint.
		walk.SendMessage("OnTriggerEnter", stone);
		GuideControl attack = Guide(GuideControl.GuideType.Attack);
		var nut = new GameObject("nut").AddComponent<PropTrigger>();
		nut.type = eProp.nut;
		nut.OnTriggerEnter(PlayerCollider);
		Engine.Run(0.4f);
		Assert.False(Hint(walk).activeSelf || Hint(attack).activeSelf);
		Assert.False(DemoPanel.isInDemo());

		GuideJumpHit first = JumpHit(0), second = JumpHit(5);
		// A non-player collider does not register the zone. While the first zone runs, the second
		// is ignored and its finger stays hidden.
		first.SendMessage("OnTriggerEnter", stone);
		Assert.True(GuideJumpHit.self == null);
		first.SendMessage("OnTriggerEnter", PlayerCollider);
		second.SendMessage("OnTriggerEnter", PlayerCollider);
		Assert.Same(first, GuideJumpHit.self);
		Assert.False(second.fingerObj[0].activeSelf);
		// Escape during a jump-hit guide opens no pause panel.
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.Null(UIManager.instance.GetPanel("game_PAUSE"));

		// Close frees the slot so the second zone can register, and closing that one lets monsters
		// walk again.
		first.Close();
		second.SendMessage("OnTriggerEnter", PlayerCollider);
		Assert.Same(second, GuideJumpHit.self);
		second.Close();
		Assert.True(Monster.isCanWalk);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WalkHint_TutorialLevelShowsItOnce_FirstStickMoveHidesIt()
	{
		TestSetup.NewWorld();
		Run(1);
		GameObject hint = PlayPanel.self.guideObj;
		Assert.True(hint.activeSelf);
		// A joystick move hides the hint, and it does not come back after release, five seconds of
		// play, or a pause and resume.
		EasyJoystick.self.Move(new Vector2(1, 0));
		Engine.Step();
		Assert.False(hint.activeSelf);
		EasyJoystick.self.Release();
		Engine.Run(5);
		PlayPanel.self.OnPause();
		PlayPanel.self.OnResume();
		Engine.Step();
		Assert.False(hint.activeSelf);
		Assert.Empty(Engine.Errors);
	}
}
