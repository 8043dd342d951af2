/// <summary>
/// Currency or item kind, also used as the reason tag of a spend or gain. Coin, Diamond and RMB
/// are the HeroData.payType values; 29..36 are taken by the per-pet tags (Pet_Panel casts
/// 29+petId-1).
/// </summary>
public enum UICurrencyType
{
	None = 0,
	Coin = 1,
	Diamond = 2,
	Nut = 3,
	RMB = 4,
	DeadRelive = 5,
	ChapterUnlock = 6,
	LotteryRaffle = 7,
	PetWeiYangJiaSu = 8,
	PetXunBaoJiaSu = 9,
	Tools1_Apple = 11,
	Tools2_Magnet = 12,
	Tools4_DoubleCoin = 14,
	Tools5_Orange = 15,
	Tools6_Banana = 16,
	Tools7_Watermelon = 17
}
