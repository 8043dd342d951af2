/// <summary>
/// Physics layers of the level scenes. player is a layer mask, the others are layer indices.
/// Layer 8 is left to the UI (UICamera.eventReceiverMask in GuideControl).
/// </summary>
public static class Layer
{
    public const int playerIndex = 9;
    public const int player = 1 << playerIndex;

    public const int TurnTriggerIndex = 10;
    public const int coinIndex = 11;
    public const int platformIndex = 12;
    public const int monsterIndex = 13;
    public const int monsterFlashIndex = 14;
    public const int MonsterTriggerIndex = 15;
}
