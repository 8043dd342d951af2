/// <summary>
/// What set a Box off.
/// </summary>
public enum TriggerType
{
    explode,
    head,
    step,
    roundBall,
    spinBall
}
