using UnityEngine;

/// <summary>
/// Needle angle of the lottery wheel: a spin that slows down evenly and stops in the middle of
/// targetSlot, after the given number of full turns. Each slot spans 360/slotCount degrees,
/// slot i starting at i*360/slotCount. The angle grows continuously from startAngleZ.
/// </summary>
public class BigWheelAngle
{
    // Seconds of spin per full turn, so 18 turns take 4.5 s.
    private const float secondsPerTurn = 0.25f;

    private float startAngle;
    private float distance;
    private float duration;

    public BigWheelAngle(int turns, int slotCount, int targetSlot, float startAngleZ)
    {
        float slot = 360f / slotCount;
        float end = targetSlot * slot + slot / 2;
        float offset = (end - startAngleZ) % 360f;
        if (offset < 0)
            offset += 360f;

        startAngle = startAngleZ;
        distance = turns * 360f + offset;
        duration = turns * secondsPerTurn;
    }

    /// <summary>
    /// Angle in degrees t seconds after the start; it stays at the end angle once the spin is over.
    /// </summary>
    public float GetAngleAtTime(float t)
    {
        if (IsTurnOver(t))
            return startAngle + distance;
        float u = 1 - t / duration;
        return startAngle + distance * (1 - u * u);
    }

    public bool IsTurnOver(float t)
    {
        return t >= duration;
    }
}
