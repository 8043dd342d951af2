using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tutorial trigger in a level. Every live trigger is kept in a static registry, which
/// RemoveAll clears when a level is left or restarted.
/// </summary>
public class TutorialTrigger : MonoBehaviour
{
    private static List<TutorialTrigger> triggers = new List<TutorialTrigger>();

    void Awake()
    {
        triggers.Add(this);
    }

    void OnDestroy()
    {
        triggers.Remove(this);
    }

    public static void RemoveAll()
    {
        triggers.Clear();
    }
}
