/*
 * Tests the pet screen: buying pets, feeding fruit for experience, hunts with their speed-up and
 * wheel, hunt time saved across a restart, the fruit shop, and a summoned pet inside a level. Each
 * test builds its world through NewUI, then OpenPets shows Pet_Panel and taps a pet's entry so
 * that its page becomes current; LotteryTests reuses OpenPets to reach the wheel. Pet levels are
 * set and read through Pet_Manager, where a pet at level 0 is one not owned, and balances go
 * through GameRecordUtil. The tests call the panels' handlers directly and then assert on panels
 * and labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PetTests
{
	/// <summary>A UI root with UIManager (its opening load skipped), button sound and tips.</summary>
	static UIManager NewUI(bool restart = false)
	{
		// With restart, the engine restarts in place of a new world, so saved values such as the
		// hunt's PlayerPrefs start time carry over.
		if (restart) Engine.Restart(); else TestSetup.NewWorld();
		UIManager ui = TestSetup.NewUI();
		Engine.Step();
		return ui;
	}

	/// <summary>The pet screen shown with the given pet's page open.</summary>
	internal static Pet_Panel OpenPets(int pet)
	{
		var panel = UIManager.instance.ShowPanel("Pet_Panel").GetComponent<Pet_Panel>();
		Engine.Step();
		// Sending OnClick to the child named pet{n} under scrollview acts as a tap, and the assert
		// confirms the page switched before the test goes on.
		panel.transform.Find("scrollview/pet" + pet).gameObject.SendMessage("OnClick");
		Assert.Equal(pet, panel.petShowIndex);
		return panel;
	}

	static int Coins { get { return GameRecordUtil.GetCurrency(UICurrencyType.Coin); } }

	[Fact]
	public void Buy_CoinPetsAndPaymentPets()
	{
		NewUI();
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 2500);
		// Pet 1 costs 2000 coins: 2500 - 2000 = 500.
		var panel = OpenPets(1);
		panel.OnBuyPet();
		Assert.Equal(1, Pet_Manager.GetPetLevel(1));
		Assert.Equal(500, Coins);

		// Pet 6 is refused at 500 coins, and nothing is charged.
		OpenPets(6).OnBuyPet();
		Assert.Equal(0, Pet_Manager.GetPetLevel(6));
		Assert.Equal(500, Coins);

		// Pet 2 is bought through the store: the tap only records a Pet_EMO request, and no level
		// comes until the store pays.
		OpenPets(2).OnBuyPet();
		Assert.Equal((int)ChargeID.Pet_EMO, BillingStore.Requests.Last());
		Assert.Equal(0, Pet_Manager.GetPetLevel(2));
		// With TestPays the store pays at once, and panel, still on pet 2's page, buys it; the
		// finally clears the flag so other tests see the default store.
		BillingStore.TestPays = true;
		try { panel.OnBuyPet(); }
		finally { BillingStore.TestPays = false; }
		Assert.Equal(1, Pet_Manager.GetPetLevel(2));
		Assert.Equal(500, Coins);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Feed_FruitGivesExperienceAndLevelsUp()
	{
		var ui = NewUI();
		Pet_Manager.SetPetLevel(1, 1);
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 1500);
		// Pet 1 at level 1 needs 30 experience; the test adds 1500 coins and 30 watermelons.
		GameRecordUtil.AddCurrency(UICurrencyType.Tools7_Watermelon, 30);
		var panel = OpenPets(1);
		panel.OnLevelUp();
		var hatch = ui.GetPanel("PetHatchPanel").GetComponent<PetHatchPanel>();
		Assert.Equal("0/30", hatch.expLabel.text);
		GameObject apple = hatch.fruitNum[0].gameObject, melon = hatch.fruitNum[3].gameObject;

		hatch.Feed(apple);	// no apples: the fruit shop opens on apples
		var shop = ui.GetPanel("apple_pay_panel");
		Assert.True(shop.activeSelf);
		shop.SendMessage("buyApple");
		// buyApple sells the 50-apple pack for 1000 coins (1500 - 1000 = 500) and closes the shop.
		Assert.False(shop.activeSelf);
		Assert.Equal(500, Coins);
		Assert.Equal("50", hatch.fruitNum[0].text);

		// Each feed takes 10 of its fruit, so apples fall from 50 to 40 and three melon feeds use
		// all 30 melons; the apple gives 1 experience and each melon 10, so 1 + 10 + 10 = 21.
		hatch.Feed(apple);
		hatch.Feed(melon);
		hatch.Feed(melon);
		Assert.Equal(40, GameRecordUtil.GetCurrency(UICurrencyType.Tools1_Apple));
		Assert.Equal("21/30", hatch.expLabel.text);
		Assert.Equal(1, Pet_Manager.GetPetLevel(1));
		// The third melon crosses the threshold, and the level label on the pet screen follows.
		hatch.Feed(melon);
		Assert.Equal(2, Pet_Manager.GetPetLevel(1));
		Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Tools7_Watermelon));
		Assert.Equal("1/60", hatch.expLabel.text);	// 31 of 30: the one over carries on
		Assert.Equal("level:2", panel.levelLabel.text);
		Engine.Step();
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Hunt_SpeedUpForDiamondsThenTheWheelOpens()
	{
		var ui = NewUI();
		Pet_Manager.SetPetLevel(4, 1);
		// 3 diamonds are too few for the speed-up.
		GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 3);
		var panel = OpenPets(4);
		panel.OnStartSearch();
		Engine.Step();
		Assert.Equal(PetGridStat.searching, Pet_Manager.GetGridStat(4));
		Assert.True(panel.buttonJiaSu.activeSelf);
		panel.OnSpeedUp();	// 3 diamonds: refused, the diamond shop opens
		Assert.Equal(PetGridStat.searching, Pet_Manager.GetGridStat(4));
		Assert.True(ui.IsPanelActive("CurrencyBuyPanel_2"));
		// 3 + 5 = 8, and the speed-up takes 5, leaving 3.
		GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 5);
		panel.OnSpeedUp();
		Assert.Equal(3, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Engine.Step();
		// Once the hunt ends the collect button shows, and OnOpenZhuanPan then opens the wheel in
		// place of the pet screen.
		Assert.True(panel.buttonHuoDe.activeSelf);
		panel.OnOpenZhuanPan();
		Engine.Step();
		var wheel = ui.GetPanel("Panel_Lottery").GetComponent<LotteryUI>();
		Assert.True(wheel.gameObject.activeSelf);
		Assert.False(panel.gameObject.activeSelf);
		// The wheel keeps the pet's grid (index 4), and its first prize label shows the
		// Seniorlottery count for this pet.
		Assert.Equal(4, wheel.preGrid.index);
		Assert.Equal("x" + ConfigManager.Instance.Seniorlottery[0].count, wheel.awardObjects[0].transform.Find("count").GetComponent<UILabel>().text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Hunt_TimeIsSavedAndEndsOnlyAfterTheCoolTime()
	{
		NewUI();
		Pet_Manager.SetPetLevel(1, 1);
		OpenPets(1).OnStartSearch();
		// The hunt's start time is saved under isSearchTime1 as DateTime text; moving it 595
		// seconds back leaves the hunt running.
		PlayerPrefs.SetString("isSearchTime1", System.DateTime.Now.AddSeconds(-595).ToString());
		NewUI(true);	// the game restarts: the hunt goes on from the saved time
		var panel = OpenPets(1);
		Engine.Step();
		Assert.Equal(PetGridStat.searching, Pet_Manager.GetGridStat(1));
		Assert.StartsWith("00:0", panel.timeLabel.text);
		// Moving it 602 seconds back ends the hunt, so the hunt lasts between 595 and 602 seconds;
		// one frame updates the grid and the buttons.
		PlayerPrefs.SetString("isSearchTime1", System.DateTime.Now.AddSeconds(-602).ToString());
		Engine.Step();
		Assert.Equal(PetGridStat.searchFinish, Pet_Manager.GetGridStat(1));
		Assert.True(panel.buttonHuoDe.activeSelf);
		Assert.False(panel.buttonJiaSu.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Feed_UnownedPetGetsNothingAndTheTopLevelClosesTheDialog()
	{
		var ui = NewUI();
		// Pet 6 is not owned, so feeding it takes no melons and gives no level.
		GameRecordUtil.AddCurrency(UICurrencyType.Tools7_Watermelon, 40);
		var panel = OpenPets(6);
		panel.OnLevelUp();
		var hatch = ui.GetPanel("PetHatchPanel").GetComponent<PetHatchPanel>();
		hatch.Feed(hatch.fruitNum[3].gameObject);
		Assert.Equal(0, Pet_Manager.GetPetLevel(6));
		Assert.Equal(40, GameRecordUtil.GetCurrency(UICurrencyType.Tools7_Watermelon));
		hatch.OnClose();

		Pet_Manager.SetPetLevel(6, 2);
		// Sets level 2 with 55 of 60 experience directly.
		Pet_Manager.PetLevelUP(6, 55);
		Assert.Equal(55, Pet_Manager.expValue.cupEXP);
		Assert.Equal(60, Pet_Manager.expValue.needEXP);
		panel.OnLevelUp();
		// One melon feed passes 60, takes the melons from 40 to 25 and reaches level 3, which
		// closes the dialog.
		hatch.Feed(hatch.fruitNum[3].gameObject);
		Assert.Equal(3, Pet_Manager.GetPetLevel(6));
		Assert.Equal(25, GameRecordUtil.GetCurrency(UICurrencyType.Tools7_Watermelon));
		Assert.False(hatch.gameObject.activeSelf);
		panel.OnLevelUp();	// top level: a tip, no dialog
		Assert.False(hatch.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FruitShop_ShortOfCoinsSellsNothing()
	{
		var ui = NewUI();
		Pet_Manager.SetPetLevel(1, 1);
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 9000);
		OpenPets(1).OnApplePay();	// the watermelon pack, 10000 coins
		// At 9000 of 10000 coins no coins leave and no watermelons come; the shop stays open and
		// the coin pack opens over it.
		ui.GetPanel("apple_pay_panel").SendMessage("buyApple");
		Assert.Equal(9000, Coins);
		Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Tools7_Watermelon));
		Assert.True(ui.IsPanelActive("apple_pay_panel"));
		Assert.True(ui.IsPanelActive("CurrencyBuyPanel_2"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Summon_ThePetFollowsInALevelWithItsSkillButton()
	{
		var ui = NewUI();
		// Pet 4 at level 2 is made current, and the pet screen is hidden before the level is
		// built.
		Pet_Manager.SetPetLevel(4, 2);
		OpenPets(4).SetCurPet();
		Assert.Equal(4, Pet_Manager.GetCurPet());
		ui.HidePanel("Pet_Panel");
		// A level (start/Level.cs places the pet), its hero and the play screen.
		Object.Instantiate(Resources.Load("prefab/PetControl"));
		var player = (GameObject)Object.Instantiate(Resources.Load("prefab/chr/xiongda"));
		InitPlayer.touch = new GameObject("touch");
		var play = ui.ShowPanel("game_running").GetComponent<PlayPanel>();
		player.transform.position = new Vector3(10, 0, 0);
		// One frame lets PetControl place the pet and lets the HUD show its skill button with 2
		// uses.
		Engine.Step();
		Assert.True(play.petSkillButton.activeSelf);
		Assert.Equal("2", play.petSkillNum.text);
		Assert.Equal("42", play.petSkillIcon.spriteName);
		// The pet sits at the hero's position plus followOffset.
		Assert.Equal(player.transform.position + PetControl.instance.followOffset, GameObject.Find("pet_lion_2(Clone)").transform.position);

		// Each use counts down: the first makes the hero invincible for more than 4 units, and the
		// last hides the button; this pet leaves coin gain at 1.
		play.OnPetSkill();
		Assert.True(PlayerControl.self.invincibleStopTime > 4);
		Assert.Equal("1", play.petSkillNum.text);
		play.OnPetSkill();
		Assert.False(play.petSkillButton.activeSelf);
		Assert.Equal(1f, PetControl.instance.coinIncrease);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Summon_AnUnownedPetStaysHomeAndCoinPetsRaiseTheCoins()
	{
		TestSetup.NewWorld();
		// Without a level, pet 6 stays home: no object, no skill button and no coin bonus.
		Pet_Manager.SetCurPet(6);
		Object.Instantiate(Resources.Load("prefab/PetControl"));
		Engine.Step();
		Assert.Null(GameObject.Find("pet_gou_1(Clone)"));
		Assert.False(PetControl.instance.GetPetButtonVisiable());
		Assert.Equal(1f, PetControl.instance.coinIncrease);

		TestSetup.NewWorld();
		Pet_Manager.SetPetLevel(6, 2);
		Pet_Manager.SetCurPet(6);
		Object.Instantiate(Resources.Load("prefab/PetControl"));
		Engine.Step();
		// At level 2, pet 6 follows and raises coin gain to 1.2, checked to 3 decimals, still with
		// no skill button.
		Assert.NotNull(GameObject.Find("pet_gou_2(Clone)"));
		Assert.Equal(1.2f, PetControl.instance.coinIncrease, 3);
		Assert.False(PetControl.instance.GetPetButtonVisiable());
		Assert.Empty(Engine.Errors);
	}
}
