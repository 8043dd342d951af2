// The start: does the engine's part and no more. It builds the first scene (scenes are not written), runs frames and
// reads typed clicks from standard input:
//   <panel> <handler> [argument]   sends the handler to that panel's object, as NGUI's button would (SendMessage);
//                                  an argument naming a child of the panel is sent as that child's object, or, when
//                                  the panel has no such handler, the handler goes to that child (a button in a list)
//   Escape                         presses the Escape key
// After each line it runs frames until the screen settles and prints the screen: the active panels and the texts of
// their active labels, and the publisher pages the click opened (the publisher SDK stand-in records them). It ends at
// the end of input.
using System;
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
			if (w[0] == "Escape") Input.PressKey(KeyCode.Escape);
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

	/// <summary>The first scene: the NGUI UI root with UIManager and its camera, the click sounds and the background music.</summary>
	static void BuildFirstScene()
	{
		var root = new GameObject("UI Root");
		root.SetActive(false);
		root.AddComponent<UIRoot>();
		var cam = new GameObject("Camera");
		cam.transform.parent = root.transform;
		cam.AddComponent<Camera>();
		cam.AddComponent<UICamera>();
		root.AddComponent<UIManager>().UIRoot = root.transform;

		// Kept under the UI root, which survives scene loads.
		var sounds = new GameObject("musicManager");
		sounds.transform.parent = root.transform;
		sounds.AddComponent<AudioSource>();
		sounds.AddComponent<AudioSource>();
		musicManager m = sounds.AddComponent<musicManager>();
		m.Btnclick = Resources.Load<AudioClip>("sound/Btnclick");
		m.RolesChose = Enumerable.Range(1, 8).Select(i => Resources.Load<AudioClip>("sound/role" + i)).ToArray();

		var bg = new GameObject("MusicManager");
		bg.transform.parent = root.transform;
		bg.SetActive(false);
		AudioSource source = bg.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("sound/bg");
		source.loop = true;
		bg.AddComponent<MusicManager>().isBackgroundMusic = true;
		bg.SetActive(true);

		root.SetActive(true);
	}

	/// <summary>Runs frames until no scene load is pending, no one-shot tween runs and the screen has stayed the same for
	/// five seconds (a wheel's spin, a countdown); at most 30 seconds.</summary>
	static void Settle()
	{
		string last = null;
		for (int frame = 0, same = 0; frame < 900 && same < 150; frame++)
		{
			Engine.Step();
			string now = ScreenText();
			bool busy = Application.isLoadingLevel || UIManager.instance.UIRoot.GetComponentsInChildren<UITweener>()
				.Any(t => t.enabled && t.style == UITweener.Style.Once);
			same = !busy && now == last ? same + 1 : 0;
			last = now;
		}
	}

	/// <summary>The active panels, each with the texts of its active labels.</summary>
	static string ScreenText()
	{
		var sb = new StringBuilder();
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
