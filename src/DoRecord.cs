using UnityEngine;

/// <summary>
/// Queue of save writes not yet flushed to disk. Writes land in PlayerPrefs at once; the queue
/// flushes them with PlayerPrefs.Save on its next frame. LoadingPanel keeps a new scene frozen
/// until GetRemainCount() is 0. Instance stays null until the first write.
/// </summary>
public class DoRecord : MonoBehaviour
{
	public static DoRecord Instance;

	private int remainCount;

	/// <summary>
	/// Queues one write, creating the recorder object on first use.
	/// </summary>
	public static void Add()
	{
		if (Instance == null)
		{
			GameObject go = new GameObject("DoRecord");
			DontDestroyOnLoad(go);
			Instance = go.AddComponent<DoRecord>();
		}
		Instance.remainCount++;
	}

	public int GetRemainCount()
	{
		return remainCount;
	}

	void Update()
	{
		Flush();
	}

	// Writes still queued when the game ends are not lost.
	void OnDestroy()
	{
		Flush();
	}

	private void Flush()
	{
		if (remainCount > 0)
		{
			PlayerPrefs.Save();
			remainCount = 0;
		}
	}
}
