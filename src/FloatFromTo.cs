using System;

/// <summary>
/// Start and end value of one float tween (alpha) in a panel's entry animation.
/// </summary>
[Serializable]
public class FloatFromTo
{
    public float from;
    public float to;
}
