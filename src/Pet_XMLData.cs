/// <summary>
/// Plain data holders for pet config rows, search settings and search reward rows; PetXmlData comes
/// from ConfigManager and PetReward from Pet_Manager.ReadRewardXml.
/// </summary>
public class PetXmlData
{
    public int id;
    public int petId;
    public string name;
    public int level;
    public string ani;
    public int needApple;
    public string skill;
    public int needExp;
    public float skillValue;
    public int searchLevel;
    public string model;
    public string petSay;
}

public class PetSearch
{
    public int level;
    public int coolTime;
    public int costType;
    public int costCount;
    public int LotteryProp;
}

/// <summary>
/// rewardType, num and chance hold parallel entries; chance values are percentages summed by
/// pet_Item.setReward.
/// </summary>
public class PetReward
{
    public int id;
    public string needGold;
    public string[] rewardType;
    public string[] num;
    public string[] chance;
}
