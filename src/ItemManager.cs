using System.Collections.Generic;

/// <summary>
/// Registry of items by id. LotteryData.currencyType holds these ids; 1 (coin) and 2 (diamond)
/// get their own icon scaling and 4 (magnet) refreshes the tool list.
/// </summary>
public class ItemManager : ZPStudio.TSingleton<ItemManager>
{
	// Item ids of heroes, for analytics: RoleHeroItemBase + RoleID.
	private const int RoleHeroItemBase = 100;

	private Dictionary<int, LTItem> items = new Dictionary<int, LTItem>();

	public ItemManager()
	{
		Add(new LTItem(1, "Coin", "jinbi", UICurrencyType.Coin));
		Add(new LTItem(2, "Diamond", "zuanshi", UICurrencyType.Diamond));
		Add(new LTItem(3, "Nut", "jianguo", UICurrencyType.Nut));
		Add(new LTItem(4, "Magnet", "citie-icon", UICurrencyType.Tools2_Magnet));
		Add(new LTItem(5, "Apple", "pingguo", UICurrencyType.Tools1_Apple));
		Add(new LTItem(6, "Orange", "juzi", UICurrencyType.Tools5_Orange));
		Add(new LTItem(7, "Banana", "xiangjiao", UICurrencyType.Tools6_Banana));
		Add(new LTItem(8, "Watermelon", "xigua", UICurrencyType.Tools7_Watermelon));
	}

	private void Add(LTItem item)
	{
		items.Add(item.itemId, item);
	}

	/// <summary>
	/// null for an unknown id.
	/// </summary>
	public LTItem GetItem(int itemId)
	{
		LTItem item;
		items.TryGetValue(itemId, out item);
		return item;
	}

	public int RoleId2ItemId(int roleId)
	{
		return RoleHeroItemBase + roleId;
	}

	/// <summary>
	/// Highest unlocked mission (1-based, at least 1), unlocked as MissionItem decides: opened
	/// before, or enough total stars.
	/// </summary>
	public static int GetMaxUnLockLevel()
	{
		int totalStar = GameRecordUtil.GetTotalMissionStar();
		int max = 1;
		for (int i = 1; i <= ConfigManager.Instance.LevelSize; i++)
		{
			if (GameRecordUtil.IsMissionOpen(i) || totalStar >= ConfigManager.Instance.GetLevelConfig(i).unlockStar)
			{
				max = i;
			}
		}
		return max;
	}
}
