// Stand-in for NGUI (the UI toolkit): layout and input. UIPanel (clip region and offset), UIScrollView, UIGrid
// (lays children out in rows), UIRoot, UICamera (turns touches into presses) and SpringPanel (springs a panel to a
// target position).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] protected float mAlpha = 1f;
	[SerializeField] protected Vector2 mClipOffset = Vector2.zero;
	/// <summary>Clip region: x, y = center, z, w = width, height.</summary>
	[SerializeField] protected Vector4 mClipRange = Vector4.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
}

/// <summary>A scrolled panel. There is no content bounds here, so ResetPosition returns to where the view started.</summary>
public class UIScrollView : MonoBehaviour
{
	[NonSerialized] bool mStartSaved;
	[NonSerialized] Vector3 mStartPos;
	[NonSerialized] Vector2 mStartClip;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake() { SaveStart(); }

	void SaveStart()
	{
		if (mStartSaved) return;
		mStartSaved = true;
		mStartPos = transform.localPosition;
		UIPanel p = panel;
		if (p != null) mStartClip = p.clipOffset;
	}

	public void ResetPosition()
	{
		SaveStart();
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		transform.localPosition = mStartPos;
		UIPanel p = panel;
		if (p != null) p.clipOffset = mStartClip;
	}
}

/// <summary>Lays its children out as NGUI does (top-left pivot): rows of cells, maxPerLine per row.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;
	/// <summary>Set to reposition on the next Update.</summary>
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		int x = 0, y = 0;
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (hideInactive && !child.gameObject.activeSelf) continue;
			float z = child.localPosition.z;
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>The UI root. The game scales to a fixed virtual height, so activeHeight is manualHeight.</summary>
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int activeHeight { get { return manualHeight; } }
}

/// <summary>The UI event camera. currentCamera is the camera of the last UICamera that woke (NGUI keeps the last one used).
/// Touches: a finger that comes down presses the first collider under it on eventReceiverMask (OnPress(true)); when the
/// finger lifts, that object gets OnPress(false) and OnClick.</summary>
public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;
	[NonSerialized] readonly List<GameObject> pressed = new List<GameObject>();

	static Camera mCurrent;
	static readonly List<UICamera> list = new List<UICamera>();

	public static Camera currentCamera
	{
		get
		{
			if (mCurrent == null)
				foreach (UICamera c in list)
				{
					Camera cam = c != null ? c.GetComponent<Camera>() : null;
					if (cam != null) { mCurrent = cam; break; }
				}
			return mCurrent;
		}
		set { mCurrent = value; }
	}

	void OnEnable()
	{
		list.Add(this);
		Camera cam = GetComponent<Camera>();
		if (cam != null) mCurrent = cam;
	}

	void Update()
	{
		Touch[] touches = Input.touches;
		for (int i = pressed.Count; i < touches.Length; i++)
		{
			RaycastHit hit;
			Ray ray = GetComponent<Camera>().ScreenPointToRay(touches[i].position);
			pressed.Add(Physics.Raycast(ray, out hit, float.PositiveInfinity, eventReceiverMask) ? hit.collider.gameObject : null);
			if (pressed[i] != null) pressed[i].SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		}
		while (pressed.Count > touches.Length)
		{
			GameObject lifted = pressed[pressed.Count - 1];
			pressed.RemoveAt(pressed.Count - 1);
			if (lifted == null) continue;
			lifted.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			lifted.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDisable()
	{
		list.Remove(this);
		if (mCurrent != null && mCurrent == GetComponent<Camera>()) mCurrent = null;
	}
}

/// <summary>Springs the object's localPosition toward target each frame (unscaled time), moving the panel's clipOffset
/// the other way; disables itself and calls onFinished on arrival.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public delegate void OnFinished();
	[NonSerialized] public OnFinished onFinished;

	void Update() { AdvanceTowardsPosition(); }

	void AdvanceTowardsPosition()
	{
		float delta = Time.unscaledDeltaTime;
		bool trigger = false;
		Vector3 before = transform.localPosition;
		Vector3 after = before + (target - before) * SpringLerp(strength, delta);
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
			trigger = true;
		}
		transform.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 offset = after - before;
			Vector2 cr = panel.clipOffset;
			cr.x -= offset.x;
			cr.y -= offset.y;
			panel.clipOffset = cr;
		}

		if (trigger && onFinished != null) onFinished();
	}

	/// <summary>The fraction covered in one frame: NGUI lerps by 0.001*strength once per millisecond.</summary>
	static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float step = Mathf.Clamp01(0.001f * strength);
		return 1f - (float)Math.Pow(1f - step, ms);
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
