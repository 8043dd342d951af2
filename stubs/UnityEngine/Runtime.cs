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
		public static float unscaledTime { get { return realtimeSinceStartup; } }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		static float levelStart;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void LevelLoaded() { levelStart = time; }
		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = levelStart = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Menu, Home,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		UpArrow, DownArrow, LeftArrow, RightArrow
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public int fingerId;
		public TouchPhase phase;
	}

	/// <summary>The keys and touches of the current frame, as the host (start/, a test) sets them.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];
		public static Vector3 mousePosition;

		/// <summary>Host: the key goes down during the next frame.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); }
		/// <summary>Host: the touches seen from now on.</summary>
		public static void SetTouches(params Touch[] touches) { touchList = touches; }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static float GetAxis(string axis) { return 0; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return touchList; } }
		public static Touch GetTouch(int i) { return touchList[i]; }

		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { down.Clear(); touchList = new Touch[0]; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
		public static float dpi = 160;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { Android, IPhonePlayer, WindowsPlayer, LinuxPlayer }

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
		public int priority;

		/// <summary>One frame of loading: 0.3, 0.6, 0.9, then (when allowed) the old scene goes and the new one is in.</summary>
		internal void Advance()
		{
			if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.3f); return; }
			if (!allowSceneActivation) return;
			Engine.loads.Remove(this);
			Engine.UnloadScene();
			Application.loadedLevelName = scene;
			Time.LevelLoaded();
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
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = 30;
		public static bool runInBackground;
		public static string persistentDataPath { get { return Path.GetDirectoryName(PlayerPrefs.FilePath); } }
		public static bool IsQuit { get; private set; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { scene = name };
			Engine.loads.Add(op);
			return op;
		}
		public static void LoadLevel(string name)
		{
			var op = new AsyncOperation { scene = name, progress = 0.9f };
			Engine.loads.Add(op);
			op.Advance();
		}
		public static void Quit() { IsQuit = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		internal static void Reset() { loadedLevelName = null; IsQuit = false; }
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
		public static float GetFloat(string key, float def = 0)
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : def;
		}
		public static string GetString(string key, string def = "")
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : def;
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class Debug
	{
		/// <summary>The last lines logged (written to standard error too when the setting UNITY_LOG is set).</summary>
		public static readonly List<string> Lines = new List<string>();
		public static bool isDebugBuild = true;
		static void Write(string kind, object m)
		{
			string line = kind + (m == null ? "null" : m.ToString());
			Lines.Add(line);
			if (Lines.Count > 500) Lines.RemoveAt(0);
			if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_LOG"))) Console.Error.WriteLine(line);
		}
		public static void Log(object m) { Write("", m); }
		public static void Log(object m, Object context) { Write("", m); }
		public static void LogFormat(string f, params object[] args) { Write("", string.Format(f, args)); }
		public static void LogWarning(object m) { Write("warning: ", m); }
		public static void LogError(object m) { Write("error: ", m); }
		public static void LogError(object m, Object context) { Write("error: ", m); }
		public static void LogException(Exception e) { Write("exception: ", e); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
		public static void Break() { }
	}

	/// <summary>Web request: this machine has no network, so every request ends at once with an error.</summary>
	public class WWW : IDisposable
	{
		public string url;
		public WWW(string url) { this.url = url; }
		public WWW(string url, byte[] postData) : this(url) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url) { }
		public bool isDone { get { return true; } }
		public string error { get { return "no network"; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public void Dispose() { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public abstract class PropertyAttribute : Attribute { }
	public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tip) { } }
	public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	public class TextAreaAttribute : PropertyAttribute { }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
