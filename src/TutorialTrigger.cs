using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's tutorial triggers: every guide zone (GuideControl, GuideJumpHit) adds itself when it wakes.
/// RemoveAll, when a level is left or restarted, ends the guide that is running, so what it took comes back
/// (frozen monsters, stopped time, the UI camera's layer 8), and removes the others, so none starts while the
/// scene unloads.
/// </summary>
public static class TutorialTrigger
{
    private static List<MonoBehaviour> triggers = new List<MonoBehaviour>();

    public static void Add(MonoBehaviour trigger)
    {
        triggers.Add(trigger);
    }

    public static void RemoveAll()
    {
        foreach (MonoBehaviour trigger in triggers)
        {
            // Guides that have run are gone already.
            if (trigger == null)
            {
                continue;
            }
            if (trigger == GuideJumpHit.self)
            {
                GuideJumpHit.self.Close();
            }
            else if (trigger == GuideControl.GetInDemoControl())
            {
                GuideControl.Leave();
            }
            else
            {
                Object.Destroy(trigger.gameObject);
            }
        }
        triggers.Clear();
    }
}
