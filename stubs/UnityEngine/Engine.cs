// Stand-in for the Unity engine (UnityEngine): the player loop. Unity's own loop is replaced by Engine.Step, which a host
// (start/, a test) calls to run one frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, scene loads,
// end of frame, destroys. Engine.Reset/Restart give the host a clean world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

		class InvokeCall { public MonoBehaviour target; public string method; public float at, repeat; }

		/// <summary>Raised when a scene load ends, after the old scene's objects are gone: scenes are not written, so the
		/// host may place the new scene's objects here.</summary>
		public static event Action<string> SceneLoaded;
		/// <summary>Exceptions thrown by game code inside engine messages (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static void Register(GameObject go) { go.live = true; objects.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		/// <summary>Runs one frame of dt seconds (scaled by Time.timeScale).</summary>
		public static void Step(float dt = 1f / 30f)
		{
			Time.Advance(dt);
			foreach (Behaviour b in Behaviours()) if (b.isActiveAndEnabled && b.awoken && !b.started) RunStart(b);
			// FixedUpdate runs at most once per Step, with the frame's own dt, while Unity runs it
			// zero or more times per frame at its fixed timestep.
			if (Time.timeScale > 0) Broadcast("FixedUpdate");
			Broadcast("Update");
			RunInvokes();
			RunCoroutines(false);
			Broadcast("LateUpdate");
			foreach (AsyncOperation op in loads.ToList()) op.Advance();
			RunCoroutines(true);
			RunDestroys();
			Input.EndFrame();
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
		}

		/// <summary>Destroys every object and clears time, input and timers: a new, empty world.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); loads.Clear(); Errors.Clear();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Resources.ClearCache();
		}

		/// <summary>Like quitting and starting the game again: Reset, then PlayerPrefs read again from their file.</summary>
		public static void Restart()
		{
			Reset();
			PlayerPrefs.Load();
		}

		/// <summary>Ends a scene: destroys every root object not kept with DontDestroyOnLoad.</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
			objects.RemoveAll(g => g.destroyed);
		}
		internal static void OnSceneLoaded(string name) { if (SceneLoaded != null) SceneLoaded(name); }

		static List<Behaviour> Behaviours()
		{
			return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<Behaviour>().ToList();
		}
		static void Broadcast(string message)
		{
			foreach (Behaviour b in Behaviours())
				if (b.isActiveAndEnabled && b.started && !b.destroyed) Messages.Call(b, message, null, false);
		}
		static void RunStart(Behaviour b)
		{
			b.started = true;
			object r = Messages.Call(b, "Start", null, false);
			if (r is IEnumerator && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, (IEnumerator)r);
		}

		// ---- activation ----

		internal static List<KeyValuePair<Component, bool>> ActivityOf(GameObject go)
		{
			return go.transform.GetComponentsInChildren<Transform>(true).SelectMany(t => t.gameObject.components)
				.Select(c => new KeyValuePair<Component, bool>(c, c.gameObject.activeInHierarchy)).ToList();
		}
		/// <summary>Sends Awake/OnEnable or OnDisable to every component whose object changed state.</summary>
		internal static void ApplyActivity(List<KeyValuePair<Component, bool>> before)
		{
			foreach (var pair in before)
			{
				Component c = pair.Key;
				if (c.destroyed) continue;
				bool now = c.gameObject.activeInHierarchy;
				if (now && !pair.Value) Awaken(c);
				else if (!now && pair.Value)
				{
					Refresh(c);
					if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
				}
			}
		}
		/// <summary>Awake once, then OnEnable if enabled.</summary>
		internal static void Awaken(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Messages.Call(c, "Awake", null, false);
			}
			Refresh(c);
		}
		/// <summary>Sends OnEnable or OnDisable when a behaviour's enabled-and-active state changes.</summary>
		internal static void Refresh(Component c)
		{
			var b = c as Behaviour;
			bool on = b == null ? c.gameObject.activeInHierarchy : (b.isActiveAndEnabled && !b.destroyed);
			if (on == c.enabledNow) return;
			if (on && !c.awoken) return;
			c.enabledNow = on;
			if (b == null) return;
			Messages.Call(b, on ? "OnEnable" : "OnDisable", null, false);
			if (on && b is AudioSource) ((AudioSource)b).OnActivated();
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object o, float t) { toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
		static void RunDestroys()
		{
			var due = toDestroy.Where(p => p.Value <= Time.time + 1e-5f).ToList();
			foreach (var p in due) { toDestroy.Remove(p); if (!p.Key.destroyed) DestroyNow(p.Key); }
			objects.RemoveAll(g => g.destroyed);
		}
		internal static void DestroyNow(Object o)
		{
			var go = o as GameObject;
			if (go == null)
			{
				var c = o as Component;
				if (c == null) { o.destroyed = true; return; }
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c);
				return;
			}
			var all = go.transform.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToList()) if (c.enabledNow) { c.enabledNow = false; if (c is Behaviour) Messages.Call(c, "OnDisable", null, false); }
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToList()) if (c.awoken) Messages.Call(c, "OnDestroy", null, false);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components) { c.destroyed = true; Forget(c); }
				g.destroyed = true;
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}
		static void DestroyComponent(Component c)
		{
			if (c.enabledNow && c is Behaviour) { c.enabledNow = false; Messages.Call(c, "OnDisable", null, false); }
			if (c.awoken) Messages.Call(c, "OnDestroy", null, false);
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			Forget(c);
		}
		static void Forget(Component c)
		{
			coroutines.RemoveAll(r => r.owner == c);
			invokes.RemoveAll(i => i.target == c);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeCall { target = target, method = method, at = Time.time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == target && i.method == method);
		}
		static void RunInvokes()
		{
			foreach (InvokeCall call in invokes.Where(i => i.at <= Time.time + 1e-5f).OrderBy(i => i.at).ToList())
			{
				if (!invokes.Contains(call)) continue;
				if (call.repeat > 0) call.at += call.repeat; else invokes.Remove(call);
				if (!call.target.destroyed) Messages.Call(call.target, call.method, null, false);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Resume(co, false);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.Where(r => r.owner == owner).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}
		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waiting;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time + 1e-5f >= co.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Waiting on a WWW counts as ready at once here, while Unity resumes only when the
			// request has finished.
			if (w is WWW) return true;
			return Time.frameCount > co.resumeFrame;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && coroutines.Contains(co) && Ready(co, endOfFrame)) Resume(co, true);
		}
		static void Resume(Coroutine co, bool caught)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Report(e);
					more = false;
					co.stack.Clear();
					break;
				}
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waiting = y;
				co.resumeFrame = Time.frameCount;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Errors.Add(e);
			Debug.LogException(e);
		}
	}

	/// <summary>Engine messages and SendMessage: a method found by name on the component's class chain, public or not.</summary>
	static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (cache.TryGetValue(key, out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
			found = list.ToArray();
			cache[key] = found;
			return found;
		}

		/// <summary>Calls the named method on one component; returns its result (null when it has none).</summary>
		internal static object Call(Component c, string name, object value, bool hasValue)
		{
			MethodInfo[] methods = Find(c.GetType(), name);
			if (methods.Length == 0) return null;
			MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? methods[0];
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
			try { return m.Invoke(c, args); }
			catch (Exception e) { Engine.Report(e); return null; }
		}
		static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return Enum.ToObject(type, value);
			return System.Convert.ChangeType(value, type);
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue)
		{
			// Inactive objects still get the message here, while Unity's SendMessage is not sent
			// to inactive objects.
			if (go == null || go.destroyed) return;
			foreach (Component c in go.components.ToList())
			{
				if (!c.destroyed) Call(c, name, value, hasValue);
			}
		}
	}
}
