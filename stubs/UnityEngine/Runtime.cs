// Stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Application with scene loads, PlayerPrefs kept in a
// file, Debug, the WWW class (no network here) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum KeyCode { Escape, D, H, J, K, R, T }
	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>The keys and touches of the current frame, as the host (start/, a test) sets them.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];

		/// <summary>Host: the key goes down during the next frame.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); }
		/// <summary>Host: the touches seen from now on.</summary>
		public static void SetTouches(params Touch[] touches) { touchList = touches; }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return touchList; } }

		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { down.Clear(); touchList = new Touch[0]; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum NetworkReachability { NotReachable }

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;

		/// <summary>One frame of loading: 0.3, 0.6, 0.9, then (when allowed) the old scene goes and the new one is in.</summary>
		internal void Advance()
		{
			if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.3f); return; }
			if (!allowSceneActivation) return;
			Engine.loads.Remove(this);
			Engine.UnloadScene();
			Application.loadedLevelName = scene;
			progress = 1f;
			isDone = true;
			Engine.OnSceneLoaded(scene);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool isLoadingLevel { get { return Engine.loads.Count > 0; } }
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { scene = name };
			Engine.loads.Add(op);
			return op;
		}
		internal static void Reset() { loadedLevelName = null; }
	}

	/// <summary>Saved keys and values, kept in a JSON file: the setting UNITY_PLAYERPREFS names it, else a file in the
	/// user's local data folder. Each change is written at once.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		public static string FilePath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(env)
					? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin", "playerprefs.json") : env;
			}
		}
		static Dictionary<string, JsonElement> Values { get { if (values == null) Load(); return values; } }

		/// <summary>Reads the file again (as a new start of the game does).</summary>
		public static void Load()
		{
			values = File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
				: new Dictionary<string, JsonElement>();
		}
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }

		public static int GetInt(string key, int def = 0)
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : def;
		}
		public static string GetString(string key, string def = "")
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : def;
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class Debug
	{
		/// <summary>The last lines logged (written to standard error too when the setting UNITY_LOG is set).</summary>
		public static readonly List<string> Lines = new List<string>();
		static void Write(string kind, object m)
		{
			string line = kind + (m == null ? "null" : m.ToString());
			Lines.Add(line);
			if (Lines.Count > 500) Lines.RemoveAt(0);
			if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_LOG"))) Console.Error.WriteLine(line);
		}
		public static void Log(object m) { Write("", m); }
		public static void LogException(Exception e) { Write("exception: ", e); }
	}

	/// <summary>Web request: this machine has no network, so every request ends at once, unanswered.</summary>
	public class WWW
	{
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
}
