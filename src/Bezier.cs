using UnityEngine;

/// <summary>
/// Cubic Bezier curve from p0 to p3 with control points c1 and c2.
/// </summary>
public class Bezier
{
    private Vector3 p0;
    private Vector3 c1;
    private Vector3 c2;
    private Vector3 p3;

    public Bezier(Vector3 p0, Vector3 c1, Vector3 c2, Vector3 p3)
    {
        this.p0 = p0;
        this.c1 = c1;
        this.c2 = c2;
        this.p3 = p3;
    }

    /// <summary>
    /// Point at t, 0 gives p0 and 1 gives p3.
    /// </summary>
    public Vector3 GetPointAtTime(float t)
    {
        float u = 1 - t;
        return p0 * (u * u * u) + c1 * (3 * u * u * t) + c2 * (3 * u * t * t) + p3 * (t * t * t);
    }
}
