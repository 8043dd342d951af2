using System;
using UnityEngine;

/// <summary>
/// Entry-animation values of the mission panel: local positions, Euler angles and durations.
/// </summary>
[Serializable]
public class AppearShow_Miss
{
    public Vector3FromTo top;
    public Vector3FromTo left;
    public Vector3FromTo center;
    public Vector3FromTo title;
    public float outTime1;
    public float outTime2;
}
