/// <summary>
/// Argument of the "OnExplode" message. none is the inspector default of Box.explodeType.
/// </summary>
public enum ExplodeType
{
    none,
    stoneExplode
}
