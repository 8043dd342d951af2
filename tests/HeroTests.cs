/*
 * These tests drive the hero panels through UIManager, SendMessage and simulated key presses, then
 * check the saved records in GameRecordUtil. World resets the world and empties
 * BillingStore.Requests, which records each payment request, so each test can compare the exact
 * list. A purchase completes only while BillingStore.TestPays is true, and every test that sets it
 * clears it in a finally block so that a failed assert cannot leave it set. Every test ends by
 * asserting that Engine.Errors stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Heroes: choose, buy, level up, unlock-all and gift offers.
public class HeroTests
{
	/// <summary>The first scene's UI root (UIManager kept from loading "opening") and the click sounds.</summary>
	static UIManager World()
	{
		TestSetup.NewWorld();
		BillingStore.Requests.Clear();
		GameRecordUtil.MusicVolumn = 1f;
		return TestSetup.NewUI(sounds: true);
	}

	/// <summary>Role_Panel as the main menu shows it, with the menu bar.</summary>
	static RoleRelatePanel RolePanel(UIManager ui)
	{
		ui.ShowPanel("PublicMenuPanel");
		RoleRelatePanel p = ui.ShowPanel("Role_Panel").GetComponent<RoleRelatePanel>();
		Engine.Run(1);
		return p;
	}

	static string Text(GameObject panel, string label)
	{
		// This includes inactive labels and takes the first one with that name; First throws when
		// none matches.
		return panel.GetComponentsInChildren<UILabel>(true).First(l => l.name == label).text;
	}

	[Fact]
	public void BrowseStepsThroughHeroesWrappingWithStatsAndVoice()
	{
		UIManager ui = World();
		RoleRelatePanel p = RolePanel(ui);
		Assert.Equal(1, GameRecordUtil.GetInt("RoleID"));

		// Hero ids wrap around: a right click from hero 1 goes to 8, which is locked, and a left
		// click from 8 comes back to 1.
		p.gameObject.SendMessage("OnRightClick");
		Assert.Equal(8, GameRecordUtil.GetInt("RoleID"));
		Assert.Equal("Xiong Er JJ", p.RoleNameLabel.text);
		Assert.Equal("Not unlocked", p.levelshow.text);

		p.gameObject.SendMessage("OnLeftClick");
		// A pressed key lasts a single frame, so each press is followed by one Step: K moves to
		// the next hero and J to the previous one.
		Input.PressKey(KeyCode.K);
		Engine.Step();
		Assert.Equal(2, GameRecordUtil.GetInt("RoleID"));
		Input.PressKey(KeyCode.J);
		Engine.Step();
		Assert.Equal(1, GameRecordUtil.GetInt("RoleID"));
		Assert.Equal("Xiong Da", p.RoleNameLabel.text);
		Assert.Equal("Lv1", p.levelshow.text);
		Assert.True(p.paybtns.LevelFull.gameObject.activeSelf);
		Assert.Equal("x1", p.curLife.text);
		Assert.Equal("x1", p.curBullet.text);
		// The second AudioSource on musicManager holds the chosen hero's voice clip.
		Assert.Equal("role1", musicManager.self.GetComponents<AudioSource>()[1].clip.name);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackOnTheMenuPastFourStarsALockedHeroMayBeOffered_ElseTheChosenOneStays()
	{
		UIManager ui = World();
		RoleRelatePanel p = RolePanel(ui);
		// Two missions with 3 stars each make 6 stars. With heroes 2, 3, 5, 6 and 7 unlocked, only
		// 4 and 8 stay locked.
		GameRecordUtil.SetMissionPass(1, 3);
		GameRecordUtil.SetMissionPass(2, 3);
		foreach (int id in new[] { 2, 3, 5, 6, 7 }) GameRecordUtil.SetRoleLevel(id, 1);
		// a seed whose first roll offers (at most 50) a hero, the first of the locked ones (4 and 8)
		int seed = 0;
		// The loop looks for a seed whose first roll is 50 or less and whose second roll is 0.
		// Re-seeding with it replays those rolls for the panel, so it offers hero 4.
		do Random.InitState(++seed); while (!(Random.Range(0, 100) <= 50 && Random.Range(0, 2) == 0));
		Random.InitState(seed);
		ui.HidePanel("Role_Panel");
		ui.ShowPanel("Role_Panel");
		Assert.Equal(4, GameRecordUtil.GetInt("RoleID"));
		Assert.Equal("Xiong Da SX", p.RoleNameLabel.text);

		p.OnLeftClick();
		// This time the loop looks for a seed whose first roll is over 50, so no hero is offered
		// and hero 5, chosen by the left click, stays.
		do Random.InitState(++seed); while (Random.Range(0, 100) <= 50);
		Random.InitState(seed);
		ui.HidePanel("Role_Panel");
		ui.ShowPanel("Role_Panel");
		Assert.Equal(5, GameRecordUtil.GetInt("RoleID"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BuyWithCoinsUnlocksAndSpendsMoneyHeroStaysLockedUnpaid()
	{
		UIManager ui = World();
		RoleRelatePanel p = RolePanel(ui);
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 6000);
		// Two left clicks reach hero 3, whose coin price takes the 6000 down to 1000.
		p.OnLeftClick();
		p.OnLeftClick();
		p.gameObject.SendMessage("OnRoleBuy");
		Assert.Equal(1, GameRecordUtil.GetRoleLevel(3));
		Assert.Equal(1000, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		Assert.Equal("1000", Text(ui.GetPanel("PublicMenuPanel"), "coin"));
		Assert.Equal("Lv1", p.levelshow.text);

		// Hero 2 is sold only for money: the request Role_GTQ is recorded, the hero stays locked
		// and the panel falls back to hero 1.
		p.OnRightClick();
		p.gameObject.SendMessage("OnRoleBuy");
		Assert.Equal(new[] { (int)ChargeID.Role_GTQ }, BillingStore.Requests);
		Assert.Equal(0, GameRecordUtil.GetRoleLevel(2));
		Assert.Equal(1, GameRecordUtil.GetInt("RoleID"));
		Assert.Equal("Xiong Da", p.RoleNameLabel.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelUpIsFreeToTwoThenPaidThroughTheStandIn()
	{
		UIManager ui = World();
		RoleRelatePanel p = RolePanel(ui);
		p.gameObject.SendMessage("OnlevelUp");
		GameObject up = ui.GetPanel("RoleupPanel");
		Assert.True(up.activeSelf);
		Assert.Equal("Xiong Da", Text(up, "roleName"));
		Assert.Equal("Lv2", Text(up, "nextLevel"));
		Assert.Equal("x2", Text(up, "nextLife"));

		// The first level-up, to 2, is free. The next one sends the RoleAdd2_3 request and,
		// unpaid, leaves the level at 2.
		up.SendMessage("OnUpdate");
		Assert.Equal(2, GameRecordUtil.GetRoleLevel(1));
		Assert.Equal("Lv2", p.levelshow.text);
		up.SendMessage("OnUpdate");
		Assert.Equal(new[] { (int)ChargeID.RoleAdd2_3 }, BillingStore.Requests);
		Assert.Equal(2, GameRecordUtil.GetRoleLevel(1));

		BillingStore.TestPays = true;
		try
		{
			up.SendMessage("OnUpdate");
			Assert.Equal(3, GameRecordUtil.GetRoleLevel(1));
			Assert.Equal("Lv3", p.levelshow.text);
			Assert.Equal("Lv3", Text(up, "curLevel"));
			// While paying is on, OnAllUpdate takes the hero from 3 to the full level of 5.
			up.SendMessage("OnAllUpdate");
		}
		finally { BillingStore.TestPays = false; }
		Assert.Equal(5, GameRecordUtil.GetRoleLevel(1));
		Assert.Equal("Full level", Text(up, "cost"));
		// Escape closes only the level-up panel; the hero panel stays open.
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.False(up.activeSelf);
		Assert.True(p.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UnlockAllAndGiftOffersGrantHeroesOnlyWhenPaid()
	{
		UIManager ui = World();
		GameObject all = ui.ShowPanel("RoleAllUnlockPanel");
		// The unlock-all panel pauses the game with timeScale 0. An unpaid buy closes the panel,
		// restores timeScale to 1 and unlocks nothing.
		Assert.Equal(0f, Time.timeScale);
		all.SendMessage("OnBuy");
		Assert.False(all.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameRecordUtil.IsRoleOpen(2));

		// the level-complete screen that offers the gift, at rest
		var done = new GameObject("game_COMPLETE");
		// The completion panel is built at rest: inactive, with its component disabled and its
		// center tween and timeArea set before it is switched on.
		done.SetActive(false);
		GameCompletePanel complete = done.AddComponent<GameCompletePanel>();
		complete.enabled = false;
		complete.center = new GameObject("center");
		complete.center.AddComponent<TweenPosition>();
		complete.timeArea = new GameObject("timeArea");
		complete.timeArea.SetActive(false);
		done.SetActive(true);

		ui.ShowPanel("RoleAllUnlockPanel");
		BillingStore.TestPays = true;
		try
		{
			all.SendMessage("OnBuy");
			RoleGiftPanel.Create(ConfigManager.Instance.GetSuggestsConfig(33));
			ui.GetPanel("RoleGiftPanel").SendMessage("OnBuy");
		}
		finally { BillingStore.TestPays = false; }
		Assert.False(all.activeSelf);
		// Together, the paid unlock-all and the gift leave every hero but 4 at level 2, hero 4 at
		// level 5, and pets 3 and 6 at level 1.
		Assert.All(new[] { 1, 2, 3, 5, 6, 7, 8 }, id => Assert.Equal(2, GameRecordUtil.GetRoleLevel(id)));
		Assert.Equal(5, GameRecordUtil.GetRoleLevel(4));
		Assert.Equal(1, Pet_Manager.GetPetLevel(3));
		Assert.Equal(1, Pet_Manager.GetPetLevel(6));
		Assert.False(ui.IsPanelActive("RoleGiftPanel"));
		// The unlock-all request 43 is recorded twice, once unpaid and once paid, followed by the
		// gift request 33.
		Assert.Equal(new[] { 43, 43, 33 }, BillingStore.Requests);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>The world map with mission 13 (life 2) open.</summary>
	static MissionItem Mission13(UIManager ui)
	{
		TmpRecordMgr.Instance.CanPopBuyRoleUI = false;
		GameRecordUtil.SetMissionOpen(13);
		GameObject map = ui.ShowPanel("Panel_MISSION_New");
		Engine.Run(1);
		// LevelList is zero-based, so index 12 is mission 13.
		return map.GetComponent<MissionPanel>().LevelList[12];
	}

	[Fact]
	public void TooWeakHeroGetsTheTipAndCanPlayAnyway()
	{
		UIManager ui = World();
		MissionItem item = Mission13(ui);
		// The hero has x1 life while the mission needs x2, so the click shows the tip instead of
		// loading.
		item.OnClick();
		GameObject tips = ui.GetPanel("StrongerTipsPanel2");
		Assert.True(tips.activeSelf);
		Assert.Equal("This level needs x2 life, your hero has x1", Text(tips, "tip"));
		Assert.False(Application.isLoadingLevel);

		// Playing anyway records mission 13 and starts the load, and the pending load makes
		// isLoadingLevel true.
		tips.SendMessage("OnPlay");
		Assert.False(tips.activeSelf);
		Assert.Equal(13, TmpRecordMgr.Instance.CurrentMission);
		Assert.True(Application.isLoadingLevel);
		Assert.True(ui.IsPanelActive("Panel_LOADING"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StrongerChooserLevelsOnceForEachPaidLevelThenTheMissionPlays()
	{
		UIManager ui = World();
		MissionItem item = Mission13(ui);
		item.OnClick();
		ui.GetPanel("StrongerTipsPanel2").SendMessage("OnStronger");
		GameObject choose = ui.GetPanel("StrongerChoosePanel2");
		Assert.Equal("x1", Text(choose, "life"));
		choose.SendMessage("OnStronger");
		GameObject stronger = ui.GetPanel("RoleStrongerPanel");
		// The first level-up is free (1 to 2). The paid one sends request 9 (2 to 3), and the
		// unpaid OnAllUpdate sends 12 and changes nothing.
		stronger.SendMessage("OnUpdate");
		Assert.Equal(2, GameRecordUtil.GetRoleLevel(1));
		BillingStore.TestPays = true;
		try { stronger.SendMessage("OnUpdate"); }
		finally { BillingStore.TestPays = false; }
		Assert.Equal(3, GameRecordUtil.GetRoleLevel(1));
		Assert.Equal("Lv3", Text(choose, "level"));
		stronger.SendMessage("OnAllUpdate");
		Assert.Equal(new[] { 9, 12 }, BillingStore.Requests);
		Assert.Equal(3, GameRecordUtil.GetRoleLevel(1));

		// Escape closes the stronger panel and leaves the chooser open.
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.False(stronger.activeSelf);
		Assert.True(choose.activeSelf);
		choose.SendMessage("OnClose");
		// After closing the chooser at level 3, clicking the mission records mission 13.
		item.OnClick();
		Assert.Equal(13, TmpRecordMgr.Instance.CurrentMission);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShortOfCoinsOpensThePacksAndABoughtPackFinishesTheHero()
	{
		UIManager ui = World();
		RoleRelatePanel p = RolePanel(ui);
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 1000);
		p.OnLeftClick();
		p.OnLeftClick();
		// Hero 3 costs 5000 and only 1000 coins are held, so the coin packs open and nothing is
		// spent.
		p.OnRoleBuy();
		GameObject packs = ui.GetPanel("CurrencyBuyPanel_2");
		Assert.True(packs.activeSelf);
		Assert.Equal(0, GameRecordUtil.GetRoleLevel(3));
		Assert.Equal(1000, GameRecordUtil.GetCurrency(UICurrencyType.Coin));

		packs.SendMessage("OnBuyPack", packs.transform.Find("Coins_10000").gameObject);
		Assert.Equal(0, GameRecordUtil.GetRoleLevel(3));
		BillingStore.TestPays = true;
		// The paid 10000 pack finishes the purchase: 1000 + 10000 - 5000 = 6000 coins, and hero 3
		// reaches level 1.
		try { packs.SendMessage("OnBuyPack", packs.transform.Find("Coins_10000").gameObject); }
		finally { BillingStore.TestPays = false; }
		Assert.Equal(1, GameRecordUtil.GetRoleLevel(3));
		Assert.Equal(6000, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		Assert.Equal("Lv1", p.levelshow.text);
		Assert.False(p.winNeedCost);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LockedOrFullHeroIsNotLevelledAndUnpaidGiftStaysOpen()
	{
		UIManager ui = World();
		RoleRelatePanel p = RolePanel(ui);
		// Hero 2 is locked, so the level-up panel shows its lock and neither button levels it or
		// records a request.
		p.OnLeftClick();
		p.OnlevelUp();
		GameObject up = ui.GetPanel("RoleupPanel");
		Assert.Equal("Not unlocked", Text(up, "cost"));
		up.SendMessage("OnUpdate");
		up.SendMessage("OnAllUpdate");
		Assert.Equal(0, GameRecordUtil.GetRoleLevel(2));
		Assert.Empty(BillingStore.Requests);
		up.SendMessage("OnClose");

		p.OnRightClick();
		// At level 5 the hero is full, so the level-up panel stays closed and a "max level" tip
		// appears instead.
		GameRecordUtil.SetRoleLevel(1, 5);
		p.OnlevelUp();
		Assert.False(up.activeSelf);
		Assert.Contains(UITipsShow.self.GetComponentsInChildren<UILabel>(), l => l.text == "max level");

		p.OnLeftClick();
		RoleGiftPanel.Create(ConfigManager.Instance.GetSuggestsConfig(34));
		// An unpaid gift 34 leaves its panel open and hero 8 locked, and records only its request.
		ui.GetPanel("RoleGiftPanel").SendMessage("OnBuy");
		Assert.True(ui.IsPanelActive("RoleGiftPanel"));
		Assert.Equal(0, GameRecordUtil.GetRoleLevel(8));
		Assert.Equal(1, GameRecordUtil.GetInt("RoleID"));
		Assert.Equal(new[] { 34 }, BillingStore.Requests);
		Assert.Empty(Engine.Errors);
	}
}
