using System;
using UnityEngine;

/// <summary>
/// Entry-animation values of the hero panel: local positions, Euler angles and durations.
/// </summary>
[Serializable]
public class AppearShow
{
    public Vector3FromTo bottom;
    public Vector3FromTo left;
    public Vector3FromTo right;
    public Vector3FromTo Title;
    public Vector3FromTo Rotate;
    public float outTime1;
    public float outTime2;
    public float outTime3;
}
