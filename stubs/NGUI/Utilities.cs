// Stand-in for NGUI (the UI toolkit): utilities. EventDelegate (a callback in a list),
// NGUITools (AddChild, FindInParents, PlaySound), BetterList and Localization.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A callback to run.</summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot = false;
	[NonSerialized] Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	public bool Equals(Callback call)
	{
		return mCallback != null && mCallback.Equals(call);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate ed in list.ToArray())
		{
			if (ed == null) continue;
			ed.Execute();
			if (ed.oneShot) list.Remove(ed);
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	/// <summary>Adds the callback unless the list already has it.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate ed in list)
			if (ed != null && ed.Equals(callback)) return ed;
		EventDelegate d = new EventDelegate(callback);
		d.oneShot = oneShot;
		list.Add(d);
		return d;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null || list.Contains(ev)) return;
		if (ev.mCallback != null)
			foreach (EventDelegate ed in list)
				if (ed != null && ed.Equals(ev.mCallback)) return;
		list.Add(ev);
	}

}

public static class NGUITools
{
	static AudioSource mSource;

	/// <summary>Instantiates prefab under parent at local zero, identity rotation, scale one, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>The component T on go or its nearest ancestor that has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>Plays the clip once through an AudioSource on a kept object.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip == null || volume <= 0.01f) return null;
		if (mSource == null)
		{
			GameObject go = new GameObject("NGUI Sound");
			UnityEngine.Object.DontDestroyOnLoad(go);
			mSource = go.AddComponent<AudioSource>();
		}
		mSource.PlayOneShot(clip, volume);
		return mSource;
	}
}

/// <summary>A list with public size and buffer, as NGUI's.</summary>
public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			T[] grown = new T[buffer == null ? 32 : Math.Max(buffer.Length << 1, 32)];
			if (buffer != null && size > 0) Array.Copy(buffer, grown, size);
			buffer = grown;
		}
		buffer[size++] = item;
	}

	public void RemoveAt(int index)
	{
		if (buffer == null || index < 0 || index >= size) return;
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

}

/// <summary>Localization: no language dictionary is kept here, so reloading has nothing to drop.</summary>
public static class Localization
{
	public static void Reload() { }
}
