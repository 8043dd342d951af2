using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	/// <summary>Every test run keeps its PlayerPrefs in a file of its own.</summary>
	[ModuleInitializer]
	internal static void Init()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json"));
	}

	/// <summary>An empty world with an empty save.</summary>
	public static void NewWorld()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		MissionItem.missionItem.Clear();
	}

	/// <summary>The first scene's UI root: "UI Root" with its "Camera" and UIManager (UIRoot set before Awake). UIManager's
	/// Start, which loads "opening", is left out unless <paramref name="start"/>. <paramref name="music"/>: the click sounds
	/// (musicManager, two AudioSources) under the root, with their clips loaded as start/ does if <paramref name="sounds"/>,
	/// else silent. The alert tips (UITipsShow) with their template, as start/ holds them.</summary>
	public static UIManager NewUI(bool music = true, bool sounds = false, bool start = false)
	{
		UIManager ui = Program.NewUIRoot();
		ui.enabled = start;
		if (music) Program.ClickSounds(ui.UIRoot, sounds);
		Program.Tips(ui.UIRoot);
		ui.UIRoot.gameObject.SetActive(true);
		return ui;
	}

	/// <summary>Mission <paramref name="mission"/> started as its loaded scene starts it: the run reset, the scene placed,
	/// game_START shown (its intro not run yet).</summary>
	public static void StartLevel(int mission)
	{
		TmpRecordMgr.Instance.Reset(mission);
		Program.PlaceLevel();
		UIManager.instance.ShowPanel("game_START", 100);
	}
}
