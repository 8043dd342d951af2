using System;
using UnityEngine;

/// <summary>
/// Entry-animation values of the lottery panel: alpha, scales, Euler angles and durations.
/// </summary>
[Serializable]
public class AppearShow_Lot
{
    public FloatFromTo centerA;
    public Vector3FromTo centerS;
    public Vector3FromTo centerR;
    public Vector3FromTo rotateBtn;
    public float outTime1;
    public float outTime2;
}
