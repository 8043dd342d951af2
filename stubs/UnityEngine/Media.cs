// Stand-in for the Unity engine (UnityEngine): sound, animation, rendering and camera components as plain state.
// There is no renderer and no sound device: an AudioSource plays for its clip's length in time, a legacy Animation
// plays a named clip for its length and sends its clip's events, an Animator keeps its parameters and a current state
// that code or a test sets, and the camera maps world to screen with a plain orthographic view.
// There are no animator controller assets: whoever builds an object gives its Animator the controller's transitions
// (AnimatorTransition), which it follows from the parameters each frame; it has no root motion, so OnAnimatorMove is sent
// with the root where the object stands.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Loop = 2 }

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, playOnAwake = true;
		[NonSerialized] float endsAt = -1;
		[NonSerialized] public readonly List<AudioClip> OneShots = new List<AudioClip>();

		public bool isPlaying { get { return endsAt >= 0 && (loop || Time.realtimeSinceStartup < endsAt); } }
		public void Play() { endsAt = Time.realtimeSinceStartup + (clip == null ? 0 : clip.length); }
		public void Stop() { endsAt = -1; }
		public void PlayOneShot(AudioClip c) { OneShots.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { OneShots.Add(c); }
		internal void OnActivated() { if (playOnAwake && clip != null) Play(); }
	}

	/// <summary>A clip's event: functionName is sent to the object when the clip's time passes time.</summary>
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}
	public class AnimationClip : Object { public AnimationEvent[] events = new AnimationEvent[0]; }
	public class AnimationState
	{
		public float speed = 1f, length = 1f;
		public WrapMode wrapMode;
	}

	/// <summary>Legacy Animation: named clips, each playing for its length (1 s unless a clip says otherwise); the default
	/// clip's events are sent as it plays.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[NonSerialized] string current;
		[NonSerialized] float endsAt = -1, startedAt, eventsSent;
		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}
		public bool Play() { return Play(clip != null ? clip.name : "default"); }
		public bool Play(string name)
		{
			current = name;
			AnimationState s = this[name];
			bool loops = s.wrapMode == WrapMode.Loop || (s.wrapMode == WrapMode.Default && wrapMode == WrapMode.Loop);
			endsAt = loops ? float.PositiveInfinity : Time.time + s.length / Math.Max(0.01f, Math.Abs(s.speed));
			startedAt = Time.time;
			eventsSent = -1;
			return true;
		}
		void Update()
		{
			if (clip == null || current != clip.name) return;
			float t = Time.time - startedAt;
			foreach (AnimationEvent e in clip.events)
				if (e.time > eventsSent && e.time <= t) gameObject.SendMessage(e.functionName);
			eventsSent = t;
		}
		public bool isPlaying { get { return endsAt >= 0 && Time.time < endsAt; } }
		public bool IsPlaying(string name) { return isPlaying && current == name; }
		void OnEnable() { if (playAutomatically && clip != null) Play(); }
	}

	public struct AnimatorStateInfo
	{
		internal string fullName, tag;
		internal float time, len;
		public bool IsName(string name) { return name == fullName || "Base Layer." + name == fullName; }
		public bool IsTag(string t) { return tag == t; }
		public float normalizedTime { get { return len > 0 ? time / len : 0; } }
		public int fullPathHash { get { return Animator.StringToHash(fullName); } }
		/// <summary>Legacy: the full path's hash.</summary>
		public int nameHash { get { return fullPathHash; } }
	}

	/// <summary>A transition of an animator controller: from state `from` ("" = any state but `to`) into state `to`, which
	/// has `tag` and lasts `length` seconds, when the parameter `when` is set (a trigger, used up by it; a true bool; a
	/// non-zero number), or, with `when` "", once `from` has played its length.</summary>
	[Serializable]
	public class AnimatorTransition { public string from = "", when = "", to, tag = ""; public float length = 1f; }

	/// <summary>Mecanim stand-in: parameters by hash, and one current state per layer that Play sets (name, tag, length);
	/// its normalized time runs with the animator's speed.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		[NonSerialized] readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		[NonSerialized] AnimatorStateInfo state = new AnimatorStateInfo { fullName = "Base Layer.Idle", tag = "", len = 1f };
		[NonSerialized] public Vector3 rootPosition;
		[NonSerialized] public Quaternion rootRotation = Quaternion.identity;
		/// <summary>The controller's transitions, tried in order each frame after time has run; the first that fires is taken.</summary>
		public AnimatorTransition[] transitions = new AnimatorTransition[0];
		[NonSerialized] readonly HashSet<int> triggers = new HashSet<int>();

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
		public void SetBool(int id, bool v) { parameters[id] = v; }
		public void SetInteger(int id, int v) { parameters[id] = v; }
		public void SetTrigger(int id) { parameters[id] = true; triggers.Add(id); }

		/// <summary>Enters a state: its name ("Walk" or "Base Layer.Walk"), tag and length in seconds.</summary>
		public void Play(string stateName, string tag, float length)
		{
			state = new AnimatorStateInfo { fullName = stateName.Contains(".") ? stateName : "Base Layer." + stateName, tag = tag ?? "", len = length };
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return state; }
		/// <summary>As Unity's, an animator whose object is deactivated starts over: parameters cleared, back in Idle.</summary>
		void OnDisable()
		{
			parameters.Clear();
			triggers.Clear();
			Play("Idle", "", 1f);
		}
		void Update()
		{
			state.time += Time.deltaTime * speed;
			foreach (AnimatorTransition t in transitions)
				if ((t.from == "" ? !state.IsName(t.to) : state.IsName(t.from)) && (t.when == "" ? state.time >= state.len : Fires(StringToHash(t.when))))
				{
					Play(t.to, t.tag, t.length);
					break;
				}
			rootPosition = transform.position;
			rootRotation = transform.rotation;
			gameObject.SendMessage("OnAnimatorMove", SendMessageOptions.DontRequireReceiver);
		}
		bool Fires(int id)
		{
			object v;
			if (!parameters.TryGetValue(id, out v) || v.Equals(false) || v.Equals(0) || v.Equals(0f)) return false;
			if (triggers.Remove(id)) parameters.Remove(id);
			return true;
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class Shader : Object { }
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public int renderQueue = 2000;
		[NonSerialized] public readonly Dictionary<string, Vector2> Offsets = new Dictionary<string, Vector2>();
		[NonSerialized] public readonly Dictionary<string, Vector2> Scales = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material m) { if (m != null) { mainTexture = m.mainTexture; color = m.color; renderQueue = m.renderQueue; } }
		public void SetTextureOffset(string prop, Vector2 v) { Offsets[prop] = v; }
		public void SetTextureScale(string prop, Vector2 v) { Scales[prop] = v; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public int lightmapIndex = -1;
		public Vector4 lightmapScaleOffset;
		[NonSerialized] Material own;
		/// <summary>The renderer's own material (a copy of the shared one, made on first use).</summary>
		public Material material
		{
			get { if (own == null) own = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name } : new Material { name = "Default" }; return own; }
			set { own = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 1f; }

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Clear() { }
	}
	/// <summary>Legacy particle emitter.</summary>
	public class ParticleEmitter : Component
	{
		public void Simulate(float t) { }
	}

	/// <summary>A plain orthographic camera: orthographicSize world units from the centre to the top of the screen.</summary>
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				var cams = Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Camera>().Where(c => c.enabled).ToList();
				return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? null;
			}
		}

		float PixelsPerUnit { get { return Screen.height * rect.height / (2 * orthographicSize); } }
		Vector3 ScreenCenter { get { return new Vector3(Screen.width * (rect.x + rect.width / 2), Screen.height * (rect.y + rect.height / 2), 0); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = transform.InverseTransformPoint(p);
			Vector3 s = ScreenCenter + new Vector3(local.x, local.y, 0) * PixelsPerUnit;
			return new Vector3(s.x, s.y, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 local = (s - ScreenCenter) / PixelsPerUnit;
			return transform.TransformPoint(new Vector3(local.x, local.y, s.z));
		}
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), transform.forward); }
	}
}
