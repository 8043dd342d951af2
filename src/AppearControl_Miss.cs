using System;
using UnityEngine;

/// <summary>
/// Tween targets of the mission panel's entry animation (MissionPanel).
/// </summary>
[Serializable]
public class AppearControl_Miss
{
    public GameObject top;
    public GameObject left;
    public GameObject title;
    public GameObject center;
}
