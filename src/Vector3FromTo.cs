using System;
using UnityEngine;

/// <summary>
/// Start and end value of one Vector3 tween (position, scale or Euler angles) in a panel's entry
/// animation.
/// </summary>
[Serializable]
public class Vector3FromTo
{
    public Vector3 from;
    public Vector3 to;
}
