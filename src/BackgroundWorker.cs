using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a method once after a delay. It lives on its own object, created on first use and kept
/// across scene loads.
/// </summary>
public class BackgroundWorker : MonoBehaviour
{
    public delegate void DelayRunMethod();

    private static BackgroundWorker instance;

    public static BackgroundWorker Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("BackgroundWorker");
                GameObject.DontDestroyOnLoad(go);
                instance = go.AddComponent<BackgroundWorker>();
            }
            return instance;
        }
    }

    public void Play(float delaySeconds, DelayRunMethod m)
    {
        StartCoroutine(DelayRun(delaySeconds, m));
    }

    private IEnumerator DelayRun(float delaySeconds, DelayRunMethod m)
    {
        yield return new WaitForSeconds(delaySeconds);
        m();
    }
}
