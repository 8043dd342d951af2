// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and MonoBehaviour, with the engine's
// messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy ...) sent as Unity sends them, SendMessage by name,
// Invoke and coroutines. No renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { DontRequireReceiver }
	public enum PrimitiveType { Sphere }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;
		[NonSerialized] static int nextId;
		[NonSerialized] readonly int instanceId = ++nextId;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return instanceId; }

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t)
		{
			if (IsNull(o)) return;
			Engine.ScheduleDestroy(o, t);
		}
		public static void DestroyObject(Object o, float t) { Destroy(o, t); }
		public static void DestroyImmediate(Object o) { if (!IsNull(o)) Engine.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			// Marks the root of the whole hierarchy even when given a child; Unity keeps only root
			// objects this way and warns for a child.
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Instantiate(original, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool keptOnLoad, live;
		[NonSerialized] Transform trans;
		[NonSerialized] bool selfActive = true;
		[NonSerialized] public int layer;
		[NonSerialized] public string tag = "Untagged";

		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] types) : this(name, false)
		{
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			trans = new Transform();
			trans.Attach(this);
			components.Add(trans);
			if (!asset) Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return trans; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get { return live && !destroyed && selfActive && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			var before = Engine.ActivityOf(this);
			selfActive = value;
			Engine.ApplyActivity(before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return trans;
			var c = (Component)Activator.CreateInstance(type, true);
			Serializer.FillDefaults(c);
			c.Attach(this);
			components.Add(c);
			if (activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.selfActive) return;
			list.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
			foreach (Transform child in go.trans.children.ToArray()) Collect(child.gameObject, includeInactive, list);
		}

		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string method) { Messages.Send(this, method, null, false); }
		public void SendMessage(string method, object value) { Messages.Send(this, method, value, true); }
		/// <summary>
		/// The options are ignored, so this sends exactly as the call without them; in Unity,
		/// DontRequireReceiver is what stops the error for a message nobody handles.
		/// </summary>
		public void SendMessage(string method, SendMessageOptions options) { Messages.Send(this, method, null, false); }
		public void SendMessage(string method, object value, SendMessageOptions options) { Messages.Send(this, method, value, true); }

		/// <summary>An active object by name, or by path ("A/B") from a root.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Engine.LiveObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
				{
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			// No MeshFilter is added, unlike Unity's primitives, which get one.
			go.AddComponent<MeshRenderer>();
			go.AddComponent<SphereCollider>();
			return go;
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;
		[NonSerialized] internal bool awoken, started, enabledNow;

		internal virtual void Attach(GameObject go) { owner = go; }
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner == null ? null : owner.transform; } }
		public override string name { get { return owner == null ? null : owner.name; } set { if (owner != null) owner.name = value; } }
		public bool CompareTag(string t) { return owner.tag == t; }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string method) { owner.SendMessage(method); }
		public void SendMessage(string method, object value) { owner.SendMessage(method, value); }
		public void SendMessage(string method, SendMessageOptions options) { owner.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { owner.SendMessage(method, value, options); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledSelf = true;
		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (enabledSelf == value) return;
				enabledSelf = value;
				Engine.Refresh(this);
			}
		}
		public bool isActiveAndEnabled { get { return enabledSelf && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = (IEnumerator)Messages.Call(this, methodName, value, value != null);
			return routine == null ? null : Engine.StartCoroutine(this, routine);
		}
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}
}
