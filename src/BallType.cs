/// <summary>
/// Kind of rolling object handled by Ball.
/// </summary>
public enum BallType
{
    roundBall,
    spinBall,
    stillStone
}
