/// <summary>
/// Payment product ids. RoleAdd2_3..RoleAdd4_5 must stay consecutive from 9 (the level-up price is
/// 9+level-2); 33..43 are compared as plain numbers by ShopCreator, RoleGiftPanel and Pet_Panel.
/// PayCost.id, HeroData.payID, ToolsData.payID and SuggestsConfig.payID hold these numbers.
/// </summary>
public enum ChargeID
{
	None = 0,
	SuperGift = 1,
	Coins_10000 = 2,
	Coins_20000 = 3,
	Diamond_50 = 4,
	Diamond_120 = 5,
	Diamond_200 = 6,
	Diamond_300 = 7,
	LevelUnLock = 8,
	RoleAdd2_3 = 9,
	RoleAdd3_4 = 10,
	RoleAdd4_5 = 11,
	RoleAdd_Max = 12,
	RoleRevive = 13,
	Role_GTQ = 14,
	Role_XD_SX = 15,
	Role_XE_JJ = 16,
	Role_XD_FBI = 17,
	Role_GTQ_TZB = 18,
	Gift_XD_SX = 33,
	Gift_XE_JJ = 34,
	Pet_EMO = 35,
	Pet_Mao = 36,
	Pet_Zhu = 37,
	Pet_ShiZi = 38,
	Pet_XiongMao = 39,
	Pet_TuZi = 40,
	Gift_Pet = 41,
	AllRoleUnlock = 43
}
