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
	}
}
