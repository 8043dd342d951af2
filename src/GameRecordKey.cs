/// <summary>
/// Save keys; other files use the same strings as literals, so the values must not change.
/// </summary>
public static class GameRecordKey
{
	public const string RoleID = "RoleID";
	public const string FirstPayGift = "FirstPayGift";
	public const string ChestNum = "ChestNum";
}
