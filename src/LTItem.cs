/// <summary>
/// An item of the registry (ItemManager): a lottery prize or pet reward kept as a currency count.
/// </summary>
public class LTItem
{
	public int itemId;
	public string name;
	public string spriteName;
	private UICurrencyType currency;

	public LTItem(int itemId, string name, string spriteName, UICurrencyType currency)
	{
		this.itemId = itemId;
		this.name = name;
		this.spriteName = spriteName;
		this.currency = currency;
	}

	/// <summary>
	/// Credits the player with count of this item.
	/// </summary>
	public void AddCount(int count)
	{
		GameRecordUtil.AddCurrency(currency, count, UICurrencyType.LotteryRaffle);
	}
}
