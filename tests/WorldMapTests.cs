/*
 * Tests the world map panel, its mission buttons, the unlock popup and the world eggs. NewUI
 * builds a fresh world and UI, ShowMap opens the map and lets its entry finish, and Item reaches a
 * mission's button. Each test sets mission passes or diamonds through GameRecordUtil, drives
 * panels with clicks, key presses and Engine.Run or Step, then checks panels, records and that
 * Engine.Errors stayed empty. After changing records, the tests hide and reshow the map and step
 * the engine before checking.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// World map (Panel_MISSION_New), missions, stars, unlocking (Panel_UNLOCK) and eggs.
public class WorldMapTests
{
	/// <summary>A UI root with UIManager (its Start, which loads "opening", is left out) and the button sound.</summary>
	static UIManager NewUI()
	{
		TestSetup.NewWorld();
		TmpRecordMgr.Instance.CanPopBuyRoleUI = false;
		return TestSetup.NewUI();
	}

	/// <summary>Shows the map and runs its entry (Start, tweens, the page settling).</summary>
	static MissionPanel ShowMap()
	{
		GameObject go = UIManager.instance.ShowPanel("Panel_MISSION_New", 0);
		// One second of engine time lets Start, the tweens and the page settling finish before the
		// panel is inspected.
		Engine.Run(1);
		return go.GetComponent<MissionPanel>();
	}

	/// <summary>
	/// Mission numbers start at 1 and LevelList at 0, so Item(1) is LevelList[0]. It needs a map
	/// already shown, because it reads MissionPanel.self.
	/// </summary>
	static MissionItem Item(int mission) { return MissionPanel.self.LevelList[mission - 1]; }

	[Fact]
	public void MapShowsWorldsStarsAndNewestMissionAndTurnsPages()
	{
		NewUI();
		GameRecordUtil.SetMissionPass(1, 2);
		GameRecordUtil.SetMissionPass(2, 3);
		MissionPanel map = ShowMap();

		Assert.Equal(8, map.levelScroll.GetComponentsInChildren<BigLevelCreatorGrid>().Length);
		Assert.Equal(42, map.LevelList.Length);
		// The label sums the passes: 2 stars on mission 1 plus 3 on mission 2 gives "5".
		Assert.Equal("5", map.starLabel.text);
		// Two stars on mission 1 show as two "star" sprites and one "star2".
		Assert.Equal(new[] { "star", "star", "star2" }, Item(1).star.GetComponent<MissionStar>().stars.Select(s => s.spriteName));
		// 5 stars open missions 1..6; the newest is highlighted, no other.
		Assert.True(Item(6).PlayEffect.activeSelf);
		Assert.False(Item(5).PlayEffect.activeSelf);
		Assert.False(Item(7).star.activeSelf);
		Assert.False(map.leftOrRight[0].activeSelf);

		// Pressing the right arrow moves from page 0 to page 1, which puts the scroll at x -1280.
		map.OnleftOrRight(map.leftOrRight[1]);
		Engine.Run(2);
		Assert.Equal(1, map.levelID);
		Assert.Equal(-1280f, map.levelScroll.transform.localPosition.x, 1);
		Assert.True(map.leftOrRight[0].activeSelf);
		// Page 7 is the last of the eight grids, so the right arrow hides.
		map.NextPage(7);
		Engine.Run(2);
		Assert.Equal(7, map.levelID);
		Assert.False(map.leftOrRight[1].activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayingAnOpenMissionResetsTheRunAndLoadsItsScene()
	{
		UIManager ui = NewUI();
		ShowMap();
		// A nonzero star count lets the test see that the click resets it to 0.
		TmpRecordMgr.Instance.Star = 2;
		Item(1).OnClick();

		Assert.Equal(1, TmpRecordMgr.Instance.CurrentMission);
		Assert.Equal(0, TmpRecordMgr.Instance.Star);
		Assert.False(ui.IsPanelActive("Panel_MISSION_New"));
		Assert.True(ui.IsPanelActive("Panel_LOADING"));
		Engine.Step();
		Assert.Empty(Engine.Errors);
		// game_START's own start needs the level's scene objects, which are not written: only its showing is checked.
		Engine.Run(1);
		Assert.Equal("test1", Application.loadedLevelName);
		Assert.False(ui.IsPanelActive("Panel_LOADING"));
		Assert.True(ui.IsPanelActive("game_START"));
	}

	[Fact]
	public void LockedMissionOpensByStarsOrForDiamonds()
	{
		UIManager ui = NewUI();
		ShowMap();
		Assert.True(Item(2).transform.Find("lock").gameObject.activeSelf);
		ui.HidePanel("Panel_MISSION_New");
		// One star on mission 1 is enough to open mission 2; the reshow refreshes its lock.
		GameRecordUtil.SetMissionPass(1, 1);
		ui.ShowPanel("Panel_MISSION_New");
		Engine.Step();
		Assert.True(GameRecordUtil.IsMissionOpen(2));
		Assert.False(Item(2).transform.Find("lock").gameObject.activeSelf);

		// 40 diamonds cover the 30 shown as the price, which leaves 10.
		GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 40);
		Item(3).OnClick();
		Assert.True(ui.IsPanelActive("Panel_UNLOCK"));
		Assert.Equal("2", UnlockPanel.self.starRequestLabel.text);
		Assert.Equal("30", UnlockPanel.self.Diam.GetComponentInChildren<UILabel>().text);
		UnlockPanel.self.Unlock();
		Assert.Equal(10, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.True(GameRecordUtil.IsMissionOpen(3));
		Assert.False(Item(3).transform.Find("lock").gameObject.activeSelf);
		Assert.False(ui.IsPanelActive("Panel_UNLOCK"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FullyStarredWorldOpensItsEggAndTheRewardTurnsThePage()
	{
		UIManager ui = NewUI();
		// Missions 1 to 5 get 3 stars and mission 6 gets 2, so world one is one star short of
		// full. Raising mission 6 to 3 while the map is hidden completes it.
		for (int m = 1; m <= 6; m++) GameRecordUtil.SetMissionPass(m, m < 6 ? 3 : 2);
		MissionPanel map = ShowMap();
		ui.HidePanel("Panel_MISSION_New");
		GameRecordUtil.SetMissionPass(6, 3);
		ui.ShowPanel("Panel_MISSION_New");
		Engine.Run(1.5f);

		Assert.True(GameRecordUtil.GetPetShow(0));
		Assert.Equal("20", map.EffOPenGiftCount.text);
		Assert.True(map.EffOPenGetbtn.activeSelf);
		map.OnClickGetEggs();
		Engine.Run(2);
		Assert.Equal(20, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.Equal(1, map.levelID);
		Assert.False(map.EffOPenBg.activeSelf);

		// Reopening the world shows no claim button and adds no diamonds, so the 20 are paid only
		// once.
		map.NextPage(0);
		ui.HidePanel("Panel_MISSION_New");
		ui.ShowPanel("Panel_MISSION_New");
		Engine.Run(1.5f);
		Assert.False(map.EffOPenGetbtn.activeSelf);
		Assert.Equal(20, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscapeReturnsToTheHeroMenuOnlyWithNoPopupOnTop()
	{
		UIManager ui = NewUI();
		ShowMap();
		Item(2).OnClick();
		// Mission 2 is locked, so the click opened Panel_UNLOCK. This first Escape closes only
		// that popup.
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.False(ui.IsPanelActive("Panel_UNLOCK"));
		Assert.True(ui.IsPanelActive("Panel_MISSION_New"));

		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.False(ui.IsPanelActive("Panel_MISSION_New"));
		Assert.True(ui.IsPanelActive("Role_Panel"));
		Assert.True(ui.IsPanelActive("PublicMenuPanel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UnlockIsRefusedWhenShortOfDiamondsOrUnpaid()
	{
		UIManager ui = NewUI();
		ShowMap();
		// 29 is one short of the 30 price, so Unlock changes nothing and the popup stays.
		GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 29);
		Item(2).OnClick();
		UnlockPanel.self.Unlock();
		Assert.Equal(29, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.False(GameRecordUtil.IsMissionOpen(2));
		Assert.True(ui.IsPanelActive("Panel_UNLOCK"));

		// Pay routes the unlock through BillingStore. The finally block restores both static
		// settings so that other tests keep the diamond path.
		GameDefine.lockPan = PayMethod.Pay;
		try
		{
			BillingStore.Requests.Clear();
			UnlockPanel.self.Unlock();
			// Exactly one LevelUnLock request is made; until TestPays is set, the mission stays
			// locked.
			Assert.Equal(new[] { (int)ChargeID.LevelUnLock }, BillingStore.Requests);
			Assert.False(GameRecordUtil.IsMissionOpen(2));
			BillingStore.TestPays = true;
			UnlockPanel.self.Unlock();
			Assert.True(GameRecordUtil.IsMissionOpen(2));
			Assert.False(Item(2).transform.Find("lock").gameObject.activeSelf);
		}
		finally
		{
			BillingStore.TestPays = false;
			GameDefine.lockPan = PayMethod.Diamond;
		}
		// The paid unlock took no diamonds.
		Assert.Equal(29, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BossMissionWithoutStarsDoesNotHoldBackTheSecondWorldsEgg()
	{
		UIManager ui = NewUI();
		// Missions 7 to 10 get 3 stars and mission 11 gets 2, which leaves world two one star
		// short.
		for (int m = 7; m <= 11; m++) GameRecordUtil.SetMissionPass(m, m < 11 ? 3 : 2);
		MissionPanel map = ShowMap();
		map.NextPage(1);
		Engine.Run(2);
		// The first pass checks that the button is still hidden; the second raises mission 11 to 3
		// and expects it shown.
		for (int i = 0; i < 2; i++)
		{
			ui.HidePanel("Panel_MISSION_New");
			if (i == 1) GameRecordUtil.SetMissionPass(11, 3);
			ui.ShowPanel("Panel_MISSION_New");
			Engine.Run(1.5f);
			Assert.Equal(i == 1, map.EffOPenGetbtn.activeSelf);
		}
		// World two's egg is worth 25 diamonds. It sets pet flag 1 and leaves flag 0 unset.
		Assert.Equal("25", map.EffOPenGiftCount.text);
		Assert.True(GameRecordUtil.GetPetShow(1));
		Assert.False(GameRecordUtil.GetPetShow(0));
		Assert.Empty(Engine.Errors);
	}
}
