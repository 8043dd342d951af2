// The start: does the engine's part and no more. It builds the first scene (scenes are not written), runs frames and
// reads typed clicks from standard input:
//   <panel> <handler> [argument]   sends the handler to that panel's object, as NGUI's button would (SendMessage);
//                                  an argument naming a child of the panel is sent as that child's object, or, when
//                                  the panel has no such handler, the handler goes to that child (a button in a list)
//   Escape                         presses the Escape key
//   Touch <panel> <child> [seconds] holds a finger on that child's screen point (one frame unless seconds), then lifts it
//   Joystick <x> [seconds]         holds the joystick "JoyStick" at axis (x, 0) (one frame unless seconds), then lets go
// After each line it runs frames until the screen settles and prints the screen: the active panels and the texts of
// their active labels, the hero's place in a level, the alert tips that showed, and the publisher pages the click
// opened (the publisher SDK stand-in records them). It ends at the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

static partial class Program
{
	/// <summary>Places a loaded scene's own objects (scenes are not written); level scenes: start/Level.cs.</summary>
	static partial void SceneLoaded(string scene);

	static void Main()
	{
		Engine.SceneLoaded += s => SceneLoaded(s);
		BuildFirstScene();
		Settle();
		Console.Write(ScreenText());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
			if (w.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			int errors = Engine.Errors.Count, pay = PaymentSDK.Calls.Count, pub = AldeniaSDK.Calls.Count;
			float x;
			if (w[0] == "Escape") Input.PressKey(KeyCode.Escape);
			else if (w[0] == "Joystick")
			{
				if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
				{
					Console.WriteLine("type: Joystick <x> [seconds]");
					continue;
				}
				Joystick(x, w.Length > 2 ? Seconds(w[2]) : 0);
			}
			else if (w[0] == "Touch")
			{
				GameObject panel = w.Length > 2 ? UIManager.instance.GetPanel(w[1]) : null;
				string path = w.Length > 2 ? w[2] : "";
				float seconds = 0;
				Match timed = Regex.Match(path, @"^(.*\S)\s+([0-9.]+)$");
				if (panel != null && panel.transform.Find(path) == null && timed.Success)
				{
					path = timed.Groups[1].Value;
					seconds = Seconds(timed.Groups[2].Value);
				}
				Transform child = panel != null && panel.activeInHierarchy ? panel.transform.Find(path) : null;
				if (child == null)
				{
					Console.WriteLine("type: Touch <panel> <child path> [seconds], with the panel on the screen");
					continue;
				}
				Touch(child.gameObject, seconds);
			}
			else
			{
				GameObject panel = UIManager.instance.GetPanel(w[0]);
				if (w.Length < 2 || panel == null || !panel.activeInHierarchy)
				{
					Console.WriteLine(w.Length < 2 ? "type: <panel> <handler> [argument], or Escape" : w[0] + " is not on the screen");
					continue;
				}
				if (w.Length == 2) panel.SendMessage(w[1]);
				else
				{
					Transform child = panel.transform.Find(w[2]);
					if (child != null && !panel.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethod(w[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null))
						child.gameObject.SendMessage(w[1]);
					else panel.SendMessage(w[1], child != null ? (object)child.gameObject : w[2]);
				}
			}
			Settle();
			Console.Write(ScreenText());
			foreach (string c in PaymentSDK.Calls.Skip(pay).Concat(AldeniaSDK.Calls.Skip(pub)))
				if (!Regex.IsMatch(c, "^(Get|get|Is|is|have)")) Console.WriteLine("publisher: " + c);
			foreach (Exception e in Engine.Errors.Skip(errors)) Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
		}
	}

	/// <summary>The device's touch: a finger held on the object's screen point, as the UI camera sees it, for that long
	/// (one frame at least), then lifted.</summary>
	internal static void Touch(GameObject target, float seconds)
	{
		Vector3 s = UICamera.currentCamera.WorldToScreenPoint(target.transform.position);
		Input.SetTouches(new Touch { position = new Vector2(s.x, s.y) });
		for (int i = 0; i < Frames(seconds); i++) Engine.Step();
		Input.SetTouches();
		Console.WriteLine("lifted; " + HeroPlace());
	}

	/// <summary>The joystick named "JoyStick" held at axis (x, 0) for that long (one frame at least), moving each frame as
	/// EasyTouch's does, then let go.</summary>
	internal static void Joystick(float x, float seconds)
	{
		EasyJoystick stick = UnityEngine.Object.FindObjectsOfType<EasyJoystick>().FirstOrDefault(j => j.name == "JoyStick");
		if (stick == null)
		{
			Console.WriteLine("no joystick on the screen");
			return;
		}
		for (int i = 0; i < Frames(seconds); i++)
		{
			stick.Move(new Vector2(x, 0));
			Engine.Step();
		}
		stick.Release();
	}

	static float Seconds(string text) { float v; return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }
	static int Frames(float seconds) { return Math.Max(1, (int)Math.Round(seconds * 30)); }

	/// <summary>The first scene: the NGUI UI root with UIManager and its camera, the click sounds, the alert tips and the
	/// background music.</summary>
	static void BuildFirstScene()
	{
		Transform root = NewUIRoot().UIRoot;
		// Kept under the UI root, which survives scene loads.
		ClickSounds(root, true);
		Tips(root);

		var bg = new GameObject("MusicManager");
		bg.transform.parent = root;
		bg.SetActive(false);
		AudioSource source = bg.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("sound/bg");
		source.loop = true;
		bg.AddComponent<MusicManager>().isBackgroundMusic = true;
		bg.SetActive(true);

		root.gameObject.SetActive(true);
	}

	/// <summary>The NGUI UI root, still inactive: "UI Root" with its "Camera" (UICamera) and UIManager, its UIRoot set.</summary>
	internal static UIManager NewUIRoot()
	{
		var root = new GameObject("UI Root");
		root.SetActive(false);
		root.AddComponent<UIRoot>();
		var cam = new GameObject("Camera");
		cam.transform.parent = root.transform;
		cam.AddComponent<Camera>();
		cam.AddComponent<UICamera>();
		UIManager ui = root.AddComponent<UIManager>();
		ui.UIRoot = root.transform;
		return ui;
	}

	/// <summary>The click sounds under the root: musicManager with its two AudioSources, with their clips loaded if
	/// <paramref name="clips"/>, else silent.</summary>
	internal static void ClickSounds(Transform root, bool clips)
	{
		var sounds = new GameObject("musicManager");
		sounds.transform.parent = root;
		sounds.AddComponent<AudioSource>();
		sounds.AddComponent<AudioSource>();
		musicManager m = sounds.AddComponent<musicManager>();
		m.RolesChose = new AudioClip[8];
		if (clips)
		{
			m.Btnclick = Resources.Load<AudioClip>("sound/Btnclick");
			m.RolesChose = Enumerable.Range(1, 8).Select(i => Resources.Load<AudioClip>("sound/role" + i)).ToArray();
		}
	}

	/// <summary>The alert tips under the UI root, with their template: a label that shows a tip's text for a while.</summary>
	internal static void Tips(Transform root)
	{
		var tips = new GameObject("tips");
		tips.transform.parent = root;
		UITipsShow show = tips.AddComponent<UITipsShow>();
		show.AlertTipPanel = tips;
		show.AlertTip = new GameObject("tip");
		show.AlertTip.transform.parent = tips.transform;
		show.AlertTip.AddComponent<UILabel>();
		show.AlertTip.AddComponent<AlertItem>();
		show.AlertTip.SetActive(false);
	}

	static readonly HashSet<UILabel> tipsShown = new HashSet<UILabel>();

	/// <summary>Runs frames until no scene load is pending, no one-shot tween runs and the screen has stayed the same for
	/// five seconds (a wheel's spin, a countdown); at most 30 seconds. It prints each alert tip as it shows.</summary>
	static void Settle()
	{
		string last = null;
		for (int frame = 0, same = 0; frame < 900 && same < 150; frame++)
		{
			Engine.Step();
			foreach (UILabel tip in UITipsShow.self.AlertTipPanel.GetComponentsInChildren<UILabel>())
				if (tip.text != "" && tipsShown.Add(tip)) Console.WriteLine("tip: " + tip.text);
			string now = ScreenText();
			bool busy = Application.isLoadingLevel || UIManager.instance.UIRoot.GetComponentsInChildren<UITweener>()
				.Any(t => t.enabled && t.style == UITweener.Style.Once);
			same = !busy && now == last ? same + 1 : 0;
			last = now;
		}
	}

	/// <summary>Where the hero stands in a level; "" elsewhere.</summary>
	static string HeroPlace()
	{
		if (PlayerControl.self == null || !PlayerControl.self.gameObject.activeInHierarchy) return "";
		Vector3 p = PlayerControl.self.transform.position;
		return string.Format(CultureInfo.InvariantCulture, "hero at x {0:0.0}, y {1:0.0}", p.x, p.y);
	}

	/// <summary>The active panels, each with the texts of its active labels, and the hero's place in a level.</summary>
	static string ScreenText()
	{
		var sb = new StringBuilder();
		string hero = HeroPlace();
		if (hero != "") sb.AppendLine(hero);
		foreach (Transform t in UIManager.instance.UIRoot)
		{
			string name = t.name.Replace("(Clone)", "");
			if (!t.gameObject.activeSelf || UIManager.instance.GetPanel(name) != t.gameObject) continue;
			sb.AppendLine("[" + name + "]");
			foreach (UILabel label in t.GetComponentsInChildren<UILabel>())
				if (label.text != "") sb.AppendLine("  " + label.name + ": " + label.text);
		}
		return sb.ToString();
	}
}
