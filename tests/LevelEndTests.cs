/*
 * Drives the end of a level through the game's own code. Each test builds a fresh save and UI,
 * opens the hero menu and the mission map, loads a mission with TestSetup.StartLevel and runs its
 * intro. It then fires the end trigger (Complete) or kills the hero (Die). Engine.Run advances
 * game time so timed panels, counters and scene loads finish before the asserts. The gift switch
 * and the test-payment flag are static, so each test sets them and puts them back, and every test
 * ends by checking that Engine.Errors is empty.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Level end. Each test builds the game's UI root, the hero menu and the map (built as the menu does), and what a level
// scene holds, then starts the mission as a loaded scene does (game_START) and ends it as the level would.
public class LevelEndTests : IDisposable
{
	/// <summary>The publisher's gift switch, turned off for these tests, is on again for the next class.</summary>
	public void Dispose() { AldeniaSDK.CanShowGift = true; }

	static UIManager ui { get { return UIManager.instance; } }

	/// <summary>A fresh save (first run: hero 1 at level 1) that <paramref name="save"/> adjusts, then mission
	/// <paramref name="mission"/> started and its intro run.</summary>
	static void StartLevel(int mission, Action save = null)
	{
		TestSetup.NewWorld();
		// The gift switch is off so that no panel offers the gift; GetStronger turns it on for one
		// call to reach the unlock-all panel.
		AldeniaSDK.CanShowGift = false;
		// Purchases fail unless a test sets TestPays, as GetStronger does inside try/finally.
		// PetTips relies on the failed buy leaving pet 2 locked.
		BillingStore.TestPays = false;
		TestSetup.NewUI();
		// The save hook runs after the new UI exists and before the menu panels open, so its pet,
		// mission and currency changes are in place when the menu and the mission read them.
		if (save != null) save();
		ui.ShowPanel("Role_Panel");
		ui.ShowPanel("Panel_MISSION_New");
		// The menu runs for a second before every panel is hidden and the level starts, as leaving
		// the map would.
		Engine.Run(1);
		ui.HideAllPanel();
		TestSetup.StartLevel(mission);
		// 2.2 s of game time runs the intro, so the level is in its running state before the test
		// acts.
		Engine.Run(2.2f);
	}

	/// <summary>The player reaches the level's end trigger.</summary>
	static void Complete()
	{
		var end = new GameObject("Game Complete");
		end.AddComponent<BoxCollider>();
		// A collider that is not the player's is ignored (see
		// LevelEnd_PlayerEnteringGameCompleteEndsTheLevel), so the hero's own collider is sent.
		end.AddComponent<GameCompleteTrigger>().SendMessage("OnTriggerEnter", PlayerControl.self.GetComponent<Collider>());
	}

	static bool Active(string panel) { return ui.IsPanelActive(panel); }

	/// <summary>
	/// Mission 6 clears world 0. Pet 1 at level 2 is set as the current pet, and the run's 3 apples
	/// carry over into the save.
	/// </summary>
	[Fact]
	public void Complete_SavesStarsRewardsFruitAndPetCoins_WorldBossPassesWorld_ThenButtons()
	{
		StartLevel(6, () => { Pet_Manager.SetPetLevel(1, 2); Pet_Manager.SetCurPet(1); });
		int ads = Advertisement.ShowCount;
		TmpRecordMgr t = TmpRecordMgr.Instance;
		t.Star = 2;
		t.Honey = 10;
		t.playerStat.Coin = 10;
		t.playerStat.Apple = 3;
		Complete();
		Assert.True(Active("game_COMPLETE"));
		Assert.False(Active("game_running"));
		// Exactly one ad is shown the moment the complete panel opens, before any time runs.
		Assert.Equal(ads + 1, Advertisement.ShowCount);
		// Ten seconds lets the panel finish counting, so the asserts below read the saved record
		// and not the run.
		Engine.Run(10);

		Assert.True(GameRecordUtil.IsMissionPass(6));
		Assert.Equal(2, GameRecordUtil.GetMissionStar(6));
		Assert.True(GameRecordUtil.GetPassWorld(0));
		// first clear 2 diamonds, the honey task 5; 10 coins with the fox's +20 %
		Assert.Equal(7, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.Equal(12, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		Assert.Equal(3, GameRecordUtil.GetCurrency(UICurrencyType.Tools1_Apple));
		// With no chests, no pet offer and no level-up, nothing covers the buttons once the count
		// ends.
		Assert.True(GameCompletePanel.self.buttons.activeSelf);
		Assert.Null(ui.GetPanel("pet_tips"));
		Assert.Null(ui.GetPanel("game_BoxOpen"));
		Assert.Null(ui.GetPanel("game_update"));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Pressing Next before the coin count ends must still save the run's 10 coins. With no pet
	/// there is no bonus, so 10 stays 10.
	/// </summary>
	[Fact]
	public void Complete_NextBeforeTheCoinCountEndsKeepsTheCoins()
	{
		StartLevel(4);
		TmpRecordMgr.Instance.playerStat.Coin = 10;
		Complete();
		GameCompletePanel panel = GameCompletePanel.self;
		while (!panel.timeArea.activeSelf) Engine.Step();
		panel.Next();
		Engine.Run(2);
		Assert.False(Active("game_COMPLETE"));
		Assert.Equal(10, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Pet 2 at level 2 as the current pet turns a run score of 100 into the shown 120.
	/// </summary>
	[Fact]
	public void Complete_WithTheDemonPetTheScoreIsRaisedByItsSkill()
	{
		StartLevel(4, () => { Pet_Manager.SetPetLevel(2, 2); Pet_Manager.SetCurPet(2); });
		TmpRecordMgr.Instance.playerStat.Score = 100;
		Complete();
		Engine.Run(10);
		Assert.Equal("120", GameCompletePanel.self.scoreLabel.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RestartReloadsTheMission_NextLoadsTheOpenNextMission_BackReturnsToTheHeroMenu()
	{
		// Mission 3 is marked passed with 1 star before the run starts.
		StartLevel(4, () => GameRecordUtil.SetMissionPass(3, 1));
		// Every scene load places the level again, so each restart or next has a hero for
		// Complete. The handler is removed in finally so that no later test places levels on load.
		Action<string> place = s => Program.PlaceLevel();
		Engine.SceneLoaded += place;
		try
		{
			TmpRecordMgr.Instance.Star = 3;
			Complete();
			Engine.Run(1);
			GameCompletePanel.self.OnRestart();
			Engine.Run(4);
			// Restart reloads the same scene with mission 4 and a zeroed star count, so the 3
			// stars just earned don't carry into the new run.
			Assert.Equal("guanka02", Application.loadedLevelName);
			Assert.Equal(4, TmpRecordMgr.Instance.CurrentMission);
			Assert.Equal(0, TmpRecordMgr.Instance.Star);
			Assert.True(Active("game_running"));
			Assert.False(Active("game_COMPLETE"));

			// 1 + 3 stars reach mission 5's 4
			TmpRecordMgr.Instance.Star = 3;
			Complete();
			Engine.Run(1);
			GameCompletePanel.self.OnNext();
			Engine.Run(4);
			Assert.Equal("guanka03", Application.loadedLevelName);
			Assert.Equal(5, TmpRecordMgr.Instance.CurrentMission);
			Assert.True(Active("game_running"));

			// Mission 5's run ends with 0 stars. Back, pressed after the count, loads the main UI
			// with the hero menu open.
			Complete();
			Engine.Run(10);
			GameCompletePanel.self.Back();
			Engine.Run(2);
			Assert.Equal("main UI", Application.loadedLevelName);
			Assert.True(Active("Role_Panel"));
			Assert.False(Active("game_COMPLETE"));
		}
		finally { Engine.SceneLoaded -= place; }
		Assert.Empty(Engine.Errors);
	}

	static void Die()
	{
		PlayerControl.self.DirectDead();
		Engine.Run(2);
	}

	/// <summary>
	/// A new player's death shows DieOver3Panel and not DieOverPanel. The revive label shows the
	/// price before paying: x500, then x10.
	/// </summary>
	[Fact]
	public void GameOver_NewPlayerGetsDieOver3_ReviveCostsCoinsByReliveCountThenDiamonds_ThenPackOpens_CloseToMap()
	{
		StartLevel(4, () => GameRecordUtil.AddCurrency(UICurrencyType.Coin, 600));
		// 10 diamonds is exactly the second revive's price, which leaves 0.
		GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 10);
		Die();
		Assert.True(Active("DieOver3Panel"));
		Assert.Null(ui.GetPanel("DieOverPanel"));
		DieOverPanel2 die = ui.GetPanel("DieOver3Panel").GetComponent<DieOverPanel2>();
		Assert.Equal("x500", die.reSurver.text);
		die.OnRePlay();
		// 600 − 500 leaves 100 coins. The revive also refills HP and hides the death panel.
		Assert.Equal(100, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		Assert.False(Active("DieOver3Panel"));
		Assert.True(Active("game_running"));
		Assert.Equal(PlayerControl.self.GetMaxHp(), PlayerControl.self.HP);

		// the 2nd revive costs 1000 coins: short, so 10 diamonds
		Die();
		Assert.Equal("x10", die.reSurver.text);
		die.OnRePlay();
		Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.Equal(eGameState.running, GameState.state);

		// The third death finds 100 coins and 0 diamonds, so OnRePlay opens the shop over the
		// still-shown death panel and the game stays dead.
		Die();
		die.OnRePlay();
		Assert.True(Active("CurrencyBuyPanel_2"));
		Assert.True(Active("DieOver3Panel"));
		Assert.Equal(eGameState.dead, GameState.state);
		// Closing the death panel leaves the level for the main UI with the mission map open.
		die.OnClose();
		Engine.Run(1);
		Assert.Equal("main UI", Application.loadedLevelName);
		Assert.True(Active("Panel_MISSION_New"));
		Assert.False(Active("DieOver3Panel"));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Which panel GoStrong opens depends on the save: the hero level-up, then the pet pack once
	/// the hero is maxed, then the currency shop, and the unlock-all panel with gifts allowed. The
	/// death panel hides while the opened panel is up.
	/// </summary>
	[Fact]
	public void GetStronger_OpensLevelUpUnlockAllPetOrPacks_EachReturnsToTheDeathPanel()
	{
		StartLevel(4);
		Die();
		GameObject panel = ui.GetPanel("DieOver3Panel");
		DieOverPanel2 die = panel.GetComponent<DieOverPanel2>();
		BillingStore.TestPays = true;
		try
		{
			die.GoStrong();
			Assert.False(panel.activeSelf);
			Assert.True(Active("RoleupPanel"));
			// With TestPays set, the all-upgrade buy succeeds and takes hero 1 from level 1 to 5.
			DieUpdatePanel.self.OnAllUpdate();
			Assert.Equal(5, GameRecordUtil.GetRoleLevel(1));
			DieUpdatePanel.self.OnClose();
			Assert.True(panel.activeSelf);

			// hero at the top: fewer than 8 pets gives the pet pack, which closes when bought
			die.GoStrong();
			Assert.True(Active("PetBuyPanel"));
			ui.GetPanel("PetBuyPanel").GetComponent<petupdatepanel>().OnBuy();
			// Buying the pack brings the unlocked pet count to 8, after which GoStrong no longer
			// offers it.
			Assert.Equal(8, Pet_Manager.GetPetUnlockNum());
			Assert.False(Active("PetBuyPanel"));
			Assert.True(panel.activeSelf);
		}
		finally { BillingStore.TestPays = false; }

		// With payments off again and hero and pets both done, the shop opens. Escape closes it
		// and brings the death panel back.
		die.GoStrong();
		Assert.True(Active("CurrencyBuyPanel_2"));
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.False(Active("CurrencyBuyPanel_2"));
		Assert.True(panel.activeSelf);

		// with gifts allowed and hero 2 locked: unlock-all
		AldeniaSDK.CanShowGift = true;
		die.GoStrong();
		AldeniaSDK.CanShowGift = false;
		Assert.True(Active("RoleAllUnlockPanel"));
		// The unlock-all panel pauses time at timeScale 0, and its close sets timeScale back to 1.
		Assert.Equal(0f, Time.timeScale);
		ui.GetPanel("RoleAllUnlockPanel").GetComponent<RoleAllUnLockPanel>().OnClose();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(panel.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Sums every currency in the save, so an opened chest counts as paid whatever prize type it
	/// rolled.
	/// </summary>
	static int Prizes()
	{
		int n = 0;
		foreach (UICurrencyType c in Enum.GetValues(typeof(UICurrencyType))) n += GameRecordUtil.GetCurrency(c);
		return n;
	}

	/// <summary>
	/// Two chests are taken in the run. One open leaves x1, saved as ChestNum for the menu's box
	/// panel, which opens the rest.
	/// </summary>
	[Fact]
	public void Chests_OpenOneByOne_ButtonsOnlyAfter_UnopenedAreKeptForTheMenuPanel()
	{
		StartLevel(4);
		TmpRecordMgr.Instance.playerStat.Chest = 2;
		Complete();
		Engine.Run(10);
		Assert.True(Active("game_BoxOpen"));
		Assert.False(GameCompletePanel.self.buttons.activeSelf);
		GameBoxOpen box = ui.GetPanel("game_BoxOpen").GetComponent<GameBoxOpen>();
		int before = Prizes();
		box.OnOpen();
		Assert.True(Prizes() > before);
		Assert.Equal("x1", box.numLabel.text);
		box.OnClose();
		Assert.True(GameCompletePanel.self.buttons.activeSelf);
		Assert.Equal(1, GameRecordUtil.GetInt("ChestNum"));

		PublicMenuPanel bar = ui.ShowPanel("PublicMenuPanel").GetComponent<PublicMenuPanel>();
		GameBoxOpen menu = ui.ShowPanel("BoxOpenPanel").GetComponent<GameBoxOpen>();
		Assert.Equal("x1", menu.numLabel.text);
		before = Prizes();
		int seed = 0;
		// Tries seeds 1, 2, … until the first Range(0, 100) draw is below 50, then re-seeds with
		// that seed so the next open's draws start from it.
		do UnityEngine.Random.InitState(++seed); while (UnityEngine.Random.Range(0, 100) >= 50);
		UnityEngine.Random.InitState(seed);
		menu.OnOpen();
		// After the first menu open, the shared currency bar's coin label matches the saved coins.
		Assert.Equal(GameRecordUtil.GetCurrency(UICurrencyType.Coin) + "", bar.ShowCurrency.Coin.text);
		menu.OnOpen();
		Assert.True(Prizes() > before);
		Assert.Equal(0, GameRecordUtil.GetInt("ChestNum"));
		// With ChestNum at 0, the panel closes itself within 1.1 s.
		Engine.Run(1.1f);
		Assert.False(Active("BoxOpenPanel"));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Mission 4 already has 3 stars and the player has 4 exp. A 1-star repeat keeps the 3 stars,
	/// gives no diamonds and keeps 5 coins with no pet. This clear raises the player to level 1,
	/// shown by the update panel over the buttons.
	/// </summary>
	[Fact]
	public void RepeatClear_KeepsBestStarsNoDiamonds_CoinsWithoutPet_FifthClearLevelsUpPlayer_LockedNextGoesToMap()
	{
		StartLevel(4, () => { GameRecordUtil.SetMissionPass(4, 3); GameRecordUtil.SetInt("PlayerExp", 4); });
		TmpRecordMgr.Instance.Star = 1;
		TmpRecordMgr.Instance.playerStat.Coin = 5;
		Complete();
		Engine.Run(10);
		Assert.Equal(3, GameRecordUtil.GetMissionStar(4));
		Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.Equal(5, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		Assert.Equal(1, GameRecordUtil.GetInt("PlayerLevel"));
		Assert.Equal("Lv1", ui.GetPanel("game_update").GetComponent<PlayerUpdate>().levelLabel.text);
		Assert.False(GameCompletePanel.self.buttons.activeSelf);
		ui.GetPanel("game_update").GetComponent<PlayerUpdate>().OnClose();
		Assert.True(GameCompletePanel.self.buttons.activeSelf);

		// 3 stars in all open nothing past mission 4
		GameCompletePanel.self.OnNext();
		// Mission 5 stays locked, so Next loads the main UI on the mission map instead of a level.
		Engine.Run(1);
		Assert.Equal("main UI", Application.loadedLevelName);
		Assert.True(Active("Panel_MISSION_New"));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Clearing mission 2 without pet 2 raises the pet tips over the buttons: a dialog, then a buy
	/// offer. With payments off, the buy leaves pet 2 at level 0 and the tips stay open. Cancel
	/// shows a second dialog, and closing it brings the buttons back.
	/// </summary>
	[Fact]
	public void PetTips_AfterMission2WithoutTheDevil_DialogThenOfferThenCancel_ThenButtons()
	{
		StartLevel(2);
		Complete();
		Engine.Run(10);
		Assert.True(Active("pet_tips"));
		PopPetTips tips = PopPetTips.self;
		Assert.Contains("I am leaving", tips.dialogLabel.text);
		Assert.False(GameCompletePanel.self.buttons.activeSelf);
		tips.OnCloseDialog();
		Assert.True(tips.buyPanel.activeSelf);
		tips.OnBuyClick();
		Assert.Equal(0, Pet_Manager.GetPetLevel(2));
		Assert.True(Active("pet_tips"));
		tips.OnCancle();
		Assert.Contains("Pet interface", tips.dialogLabel.text);
		tips.OnCloseDialog();
		Assert.False(Active("pet_tips"));
		Assert.True(GameCompletePanel.self.buttons.activeSelf);
		Assert.Empty(Engine.Errors);
	}
}
