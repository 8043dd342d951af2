/*
 * Checks the save record, the config tables and the per-run record through their static and
 * singleton entry points. It covers currency and role unlocks in GameRecordUtil, the loading panel
 * waiting on ConfigManager.IsLoaded, and TmpRecordMgr's reset and task completion by task type.
 * Each test starts from TestSetup.NewWorld, and Engine.Restart is used where the save must outlive
 * a restart.
 */
using UnityEngine;
using Xunit;

// Save data, config tables and run state.
public class SaveConfigTests
{
	[Fact]
	public void CurrencyIsSpentOnlyWhenCoveredAndSurvivesRestart()
	{
		TestSetup.NewWorld();
		// A fresh save selects role 1, and role 1 is open while role 2 is not.
		Assert.Equal(1, GameRecordUtil.GetInt("RoleID"));
		Assert.True(GameRecordUtil.IsRoleOpen(1));
		Assert.False(GameRecordUtil.IsRoleOpen(2));

		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 20);
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 10);
		Assert.Equal(30, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		// A cost of 40 against a balance of 30 must fail without taking any part of the balance.
		Assert.False(GameRecordUtil.CostCurrency(UICurrencyType.Coin, 40));
		Assert.Equal(30, GameRecordUtil.GetCurrency(UICurrencyType.Coin));

		// Reading 30 back after the restart shows the balance was saved; spending exactly the
		// whole balance is allowed and leaves 0.
		Engine.Restart();
		Assert.Equal(30, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		Assert.True(GameRecordUtil.CostCurrency(UICurrencyType.Coin, 30));
		Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
	}

	[Fact]
	public void LoadingPanelWaitsForTheConfigTables()
	{
		TestSetup.NewWorld();
		ConfigManager cfg = ConfigManager.Instance;
		GameObject ui = new GameObject("UI");
		// The root is built inactive so UIManager can be disabled first; activating it then runs
		// Awake but not Start.
		ui.SetActive(false);
		ui.AddComponent<UIManager>().enabled = false;
		ui.SetActive(true);
		LoadingPanel panel = new GameObject("Panel_LOADING").AddComponent<LoadingPanel>();
		Object.DontDestroyOnLoad(panel.gameObject);
		panel.bar = panel.gameObject.AddComponent<UIProgressBar>();
		panel.percent = panel.gameObject.AddComponent<UILabel>();
		panel.setNextPanel(Application.LoadLevelAsync("guanka01"), "");
		// With the tables marked not loaded, the panel holds time at 0. The finally restores the
		// flag so that a failed assertion cannot leave the tables unloaded for later tests.
		cfg.IsLoaded = false;
		try
		{
			Engine.Run(1);
			Assert.Equal(0f, Time.timeScale);
		}
		finally { cfg.IsLoaded = true; }
		// One frame after the tables are ready, time resumes and the bar reaches 1.
		Engine.Step();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, panel.bar.value);
	}

	[Fact]
	public void RunResetsCountersAndHoneyCompletesTask()
	{
		TestSetup.NewWorld();
		TmpRecordMgr run = TmpRecordMgr.Instance;
		// Counters are set to non-zero values first, so a sum of 0 after Reset(3) shows they were
		// cleared.
		run.Honey = 7;
		run.Star = 2;
		run.playerStat.Coin = 5;
		run.Reset(3);
		Assert.Equal(3, run.CurrentMission);
		Assert.Equal(0, run.Honey + run.Star + run.playerStat.coin);

		TaskConfig task = ConfigManager.Instance.GetTaskConfig(3);
		Assert.Equal(2, task.type);
		// Task 3 is of type 2 and is completed by honey: it stays incomplete for every count below
		// need and completes at exactly need.
		for (int i = 0; i < task.need; i++)
		{
			Assert.False(run.isTaskComplete());
			run.Honey++;
		}
		Assert.True(run.isTaskComplete());
	}

	[Fact]
	public void TimeAndRescueTasksFollowTheirType()
	{
		TestSetup.NewWorld();
		TmpRecordMgr run = TmpRecordMgr.Instance;
		run.Reset(4);
		TaskConfig task = ConfigManager.Instance.GetTaskConfig(4);
		Assert.Equal(1, task.type);
		// Even 100 honey does not finish this type-1 task; only advancing the engine by task.need
		// does.
		run.Honey = 100;
		Assert.False(run.isTaskComplete());
		Engine.Step(task.need);
		Assert.True(run.isTaskComplete());

		run.Reset(5);
		Assert.Equal(3, ConfigManager.Instance.GetTaskConfig(5).type);
		Assert.False(run.isTaskComplete());
		// A type-3 task completes once RescuePet reaches need.
		run.RescuePet = ConfigManager.Instance.GetTaskConfig(5).need;
		Assert.True(run.isTaskComplete());
	}
}
