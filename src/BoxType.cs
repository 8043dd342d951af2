/// <summary>
/// Behaviour of a Box when it is triggered.
/// </summary>
public enum BoxType
{
    breakableBox,
    explodableBox,
    stone,
    bombStone,
    headOnlyStone,
    randomBox,
    normalBox
}
