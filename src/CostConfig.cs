/*
 * Declares the game's configuration shapes: payment-method and id enums, a static GameDefine
 * holding global pay settings, and plain data classes for costs, lottery slots, levels, heroes,
 * tools, suggestions and tasks. The classes hold only public fields with no validation, so
 * whatever fills them decides their values. PayCost is the only class here with methods, which
 * convert its stored amount. Several records point at a PayCost through payID.
 */
using UnityEngine;

public enum PayMethod
{
    IOS,
    ANDROID,
    YZF,
    WEB,
    Diamond,
    Pay,
    Ad
}

//购买勇士，升级勇士所需要的钱
public static class GameDefine
{
    // 死亡再来一次的弹框支付方式
    public static PayMethod DeadContinue = PayMethod.IOS;
    public static int DeadCost;

    /// <summary>
    /// lockPan has no initializer, so it starts as the zero member IOS, and DeadCost, LockCost and
    /// isShowGift start at 0 and false until code assigns them.
    /// </summary>
    public static PayMethod lockPan;
    // 钻石计价单位
    public static int LockCost;

    // 首次付款的时候是否要弹出礼物
    public static bool isShowGift;
}

public class PayCost
{
    public int id;           //id
    public int rmbcost;      //rmb,元
    public int payType;      //计费方式

    /// <summary>
    /// Integer division drops the remainder: rmbcost 650 gives 6 here and 6.5 from GetYuanFloat, so
    /// the stored amount is in hundredths of a yuan.
    /// </summary>
    public int GetYuan()
    {
        return rmbcost / 100;
    }
    public float GetYuanFloat()
    {
        return rmbcost / 100f;
    }
}

public class LotteryData
{
    public int Id;//id
    public int prop;//道具
    public int currencyType;//货币类型
    public string icon;//icon
    public string desc;//描述
    public int count;//数量
    public int probability;//转盘的概率
}

public class GameLevelData {
	public int id;//id
	public int level;
	public string levelname;
	public bool bosslevel;
	public int levelcounts;//要通关的关卡数
	public string levelicon;
    public int starAllreward;
}

/// <summary>
/// Members carry explicit values rather than 0-based ordinals, so an int cast to HeroId matches a
/// member only for these exact numbers.
/// </summary>
public enum HeroId
{
    Softboy = 112,
    Live = 114,
    WarriorLily = 117,
    Fruitboy = 119,
    RomanNationalHero = 120
}

//不知道是否应该用商店的配置
public class HeroData
{
    public int heroId;//role的Id 
    public string prefab;//预设体
    public string uiPrefab;//预设体
    public string desc;
    public int payType;//解锁方式
    public int payID;//如果这个是要钱得间接的指向要钱的id
}

public class HeroLevelConfig
{
    public int level;
    public int life;
    public int bulletSize;
}

/// <summary>
/// Members take implicit values from 0 in declaration order, so StarWheel is 0 and WeaponZhuhuan is
/// 17, and inserting or reordering a member shifts every later value.
/// </summary>
public enum ToolsId
{
    StarWheel,
    RecoverResources,
    ReturnBullet,
    RandWeapon,
    // 爽翻天套餐
    FourGiftPan,
    // 地球村套餐
    FourGiftPanTwo,
    // 顶级玩家套餐
    FourGiftPanThree,
    // 圣诞新年超值大礼包
    FourGiftPanFour,
    // 剁手节超值礼包
    FourGiftPanFive,
    //橙武
    WeaponHuntTheNight,
    //紫武
    WeaponSoulDevour,
    //蓝武
    WeaponTeetotal,
    //首充
    FirstPan,
    //元宵
    FourGiftPanSix,
    WeaponPurple,
    WeaponBlue,
    ReturnOne,
    WeaponZhuhuan,
}

public class ToolsData
{
    public int id;
    public string icon;         //图标
    public int num;             //数量
    public string desc;         //描述
    public int price;           //价格
    public int itemId;          //道具ID：0金币，1钻石，10+ 购买道具
    public bool isHave;         //是否拥有
    public bool isOnce;         //是否一回生，二回熟
    public int payID;           //如果这个是要钱得间接的指向要钱的id
    public string posKey;
}

public class SuggestsConfig
{
    public int id;
    public string icon;         //图标
    public int payID;           //如果不为0时，则是直接购买
    public string name;         //名字
    public string desc;         //描述
}

public class LevelData
{
    public int id;
    public int unlockStar;      //需要解锁该关所收的星星数量
    public int star;            // 关卡星级
    public int life;            //可用生命
    public int reward;          //奖励钻石
    public int taskId;          //任务ID
    public string scname;       //场景名
}


public class TaskConfig
{
    public int id;
    public int type;            //任务类型
    public int need;            //需要的数量
    public int rewardType;      //奖励类型
    public int rewardCount;     //奖励数量
}
