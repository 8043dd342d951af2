/*
 * Drives the lottery wheel through the game's own UI and checks prize and currency balances after
 * each spin. World builds a fresh world and UI root with Random seeded to 1. The wheel is then
 * opened from the public menu by FromMenu, or after a finished pet hunt by FinishedHunt, and
 * Engine.Run advances play until the spin ends. NextDraw predicts a spin's slot by seeding Random,
 * rolling once against the tier's cumulative probabilities and then seeding again, so its
 * prediction holds only when the wheel's own roll is the next Random.Range(0,100) after it. The
 * last test checks BigWheelAngle on its own, without any UI.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The lottery wheel (Panel_Lottery).
public class LotteryTests
{
	// Save currency of each prize item (ItemManager's ids).
	static readonly Dictionary<int, UICurrencyType> Cur = new Dictionary<int, UICurrencyType> {
		{1, UICurrencyType.Coin}, {2, UICurrencyType.Diamond}, {4, UICurrencyType.Tools2_Magnet}, {5, UICurrencyType.Tools1_Apple},
		{6, UICurrencyType.Tools5_Orange}, {7, UICurrencyType.Tools6_Banana}, {8, UICurrencyType.Tools7_Watermelon} };

	/// <summary>The first scene's UI root (UIManager without its opening load), click sounds and tips.</summary>
	static UIManager World()
	{
		TestSetup.NewWorld();
		UIManager ui = TestSetup.NewUI();
		// A fixed seed keeps spins repeatable in tests that never call NextDraw.
		Random.InitState(1);
		return ui;
	}

	// The menu's wheel: opening it spins it once by itself, free (the spin button's tween ends in OnStart).
	static LotteryUI FromMenu(UIManager ui)
	{
		// Sending OnLuckyBeta to the menu panel opens the wheel, and Engine.Run(1) lets it open
		// before its LotteryUI is fetched.
		ui.ShowPanel("PublicMenuPanel").SendMessage("OnLuckyBeta");
		Engine.Run(1);
		return ui.GetPanel("Panel_Lottery").GetComponent<LotteryUI>();
	}

	/// <summary>The pet's hunt started, sped up for diamonds and its prize claimed: the wheel opens.</summary>
	static Pet_Panel FinishedHunt(int pet)
	{
		// Order matters here: the hunt must be running before OnSpeedUp, and the speed-up, which
		// takes 5 diamonds in PetTests' hunt test, must succeed before OnOpenZhuanPan opens the
		// wheel, so callers add diamonds first.
		Pet_Panel pets = PetTests.OpenPets(pet);
		pets.OnStartSearch();
		pets.OnSpeedUp();
		pets.OnOpenZhuanPan();
		return pets;
	}

	static int Coins() { return GameRecordUtil.GetCurrency(UICurrencyType.Coin); }
	/// <summary>
	/// Reads the balance of the currency that a prize row pays, mapping the row's item id through
	/// Cur.
	/// </summary>
	static int Has(LotteryData row) { return GameRecordUtil.GetCurrency(Cur[row.currencyType]); }
	/// <summary>
	/// The needle angle is rounded to the nearest 45-degree slot and then wrapped: 90 gives 2, and
	/// 350 gives round(7.78) = 8, which wraps to 0.
	/// </summary>
	static int NeedleSlot(LotteryUI lot) { return Mathf.RoundToInt(lot.needle.transform.localEulerAngles.z / 45f) % 8; }

	/// <summary>The slot the next Random.Range(0,100) picks by the tier's cumulative rates.</summary>
	static int NextDraw(List<LotteryData> tier, int seed)
	{
		Random.InitState(seed);
		// The loop adds probabilities until the running sum passes the roll; with rates 30, 20 and
		// so on, a roll of 45 passes 30, reaches 50 at slot 1 and stops there.
		int roll = Random.Range(0, 100), slot = 0, sum = tier[0].probability;
		while (roll >= sum) sum += tier[++slot].probability;
		// Seeding again rewinds Random, so the wheel's own Random.Range(0,100) yields the same
		// roll.
		Random.InitState(seed);
		return slot;
	}

	[Fact]
	public void FirstSpinIsFreeDrawsByRatesStopsOnTheSlotAndPays_CarryOnCharges_ShortOfCoinsOpensThePack()
	{
		UIManager ui = World();
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 250);
		List<LotteryData> tier = ConfigManager.Instance.Juniorlottery;
		int slot = NextDraw(tier, 7);
		LotteryUI lot = FromMenu(ui);
		// The opening spin is free, so the 250 coins are untouched.
		Assert.Equal(250, Coins());
		int had = Has(tier[slot]);
		// Running the engine lets the spin finish; the needle must rest on the slot NextDraw
		// chose, and the prize's currency must rise by the row's count.
		Engine.Run(5);
		Assert.Equal(slot, NeedleSlot(lot));
		Assert.Equal(had + tier[slot].count, Has(tier[slot]));
		Assert.Equal("carry on", lot.startLabel.text);

		// Adding 250 - Coins() sets the balance to exactly 250 whatever the prize paid, since the
		// prize may itself be coins.
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 250 - Coins());
		lot.OnStart();
		// A paid spin takes 200 coins: 250 - 200 = 50.
		Assert.Equal(50, Coins());
		Engine.Run(5);

		// 150 coins fall short of the 200 that a spin costs.
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 150 - Coins());
		// The needle angle is kept to prove that the refused spin never turns the wheel.
		float z = lot.needle.transform.localEulerAngles.z;
		lot.OnStart();
		// One frame lets the tip show.
		Engine.Step();
		Assert.Contains(UITipsShow.self.GetComponentsInChildren<UILabel>(), l => l.text == "Gold inadequate!");
		Engine.Run(5);
		Assert.Equal(150, Coins());
		Assert.Equal(z, lot.needle.transform.localEulerAngles.z);
		// Besides the tip, the refusal opens the coin pack panel.
		Assert.True(ui.IsPanelActive("CurrencyBuyPanel_2"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PetHuntOpensTheWheelAtThePetsTierSpinningOnce_ClosingEndsTheHunt_TheMenuWheelLeavesANewHunt()
	{
		UIManager ui = World();
		// Pet 2 is at level 1, and 10 diamonds less the 5 the speed-up takes leave 5; the asserted
		// 5 after the spin shows the hunt's spin is free.
		Pet_Manager.SetPetLevel(2, 1);
		GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 10);
		Pet_Panel pets = FinishedHunt(2);
		Engine.Run(1);
		Assert.False(pets.gameObject.activeSelf);
		LotteryUI lot = ui.GetPanel("Panel_Lottery").GetComponent<LotteryUI>();
		List<LotteryData> tier = ConfigManager.Instance.Secondarylottery;
		// The first prize label carries the Secondarylottery count, so this pet's wheel loads that
		// tier.
		Assert.Equal("x" + tier[0].count, lot.awardObjects[0].transform.Find("count").GetComponent<UILabel>().text);
		Engine.Run(5);
		Assert.Equal("carry on", lot.startLabel.text);
		Assert.Equal(5, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.False(ui.IsPanelActive("CurrencyBuyPanel_2"));
		// Closing the hunt's wheel shows the pet screen again and returns the pet's grid from
		// finished to normal.
		lot.OnClose();
		Assert.False(lot.gameObject.activeSelf);
		Assert.True(pets.gameObject.activeSelf);
		Assert.Equal(PetGridStat.normal, Pet_Manager.GetGridStat(2));

		// A new hunt, then the menu wheel opened and closed at once: the hunt must stay in
		// searching.
		pets.OnStartSearch();
		FromMenu(ui).OnClose();
		Assert.Equal(PetGridStat.searching, Pet_Manager.GetGridStat(2));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MenuWheelDrawsFromTheJuniorTierAfterAPetHuntLeftItAtSenior()
	{
		UIManager ui = World();
		// Leaves the shared wheel panel set to the Senior tier, as a pet hunt can, before the menu
		// opens it.
		ui.ShowPanel("Panel_Lottery", 1000).GetComponent<LotteryUI>().InitConfig(LotteryUI.LotteryType.Senior);
		ui.HidePanel("Panel_Lottery");
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 200);
		GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 10);
		List<LotteryData> tier = ConfigManager.Instance.Juniorlottery;
		int slot = NextDraw(tier, 3);
		LotteryUI lot = FromMenu(ui);
		// Slot 7's label showing the Junior count proves the menu reloads its own tier, and the
		// free spin leaves the 200 coins and 10 diamonds untouched.
		Assert.Equal("x" + tier[7].count, lot.awardObjects[7].transform.Find("count").GetComponent<UILabel>().text);
		Assert.Equal(200, Coins());
		Assert.Equal(10, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		int had = Has(tier[slot]);
		Engine.Run(5);
		Assert.Equal(had + tier[slot].count, Has(tier[slot]));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PigDoubleHoldsThePrizeUntilItsSkillEnds_NoCloseOrSpinMeanwhile_ThenPaysTwiceOnce()
	{
		UIManager ui = World();
		// Pet 5 at level 3 is made the current pet; its skill is what doubles the prize.
		Pet_Manager.SetPetLevel(5, 3);
		Pet_Manager.SetCurPet(5);
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 200);
		int seed = 0;
		// Searches seeds from 1 upward for one whose second roll is under 30: the first roll is
		// the wheel's slot draw, and the test relies on the roll after it being under 30 to
		// trigger the double.
		do { Random.InitState(++seed); Random.Range(0, 100); } while (Random.Range(0, 100) >= 30);
		// NextDraw reseeds with the seed it found, so the wheel replays both rolls.
		LotteryData row = ConfigManager.Instance.Juniorlottery[NextDraw(ConfigManager.Instance.Juniorlottery, seed)];
		LotteryUI lot = FromMenu(ui);
		int had = Has(row);
		// At 4.2 units the spin has stopped but the skill is still running: the double sprite
		// shows and nothing has been paid yet.
		Engine.Run(4.2f);
		Assert.NotNull(lot.pet);
		Assert.True(lot.doubleSprite.activeSelf);
		Assert.Equal(had, Has(row));
		// Neither closing nor a new spin is accepted while the prize is held, so the panel stays
		// open and the 200 coins stay.
		lot.OnClose();
		lot.OnStart();
		Assert.True(lot.gameObject.activeSelf);
		Assert.Equal(200, Coins());
		Engine.Run(3);
		// Once the skill ends, the row's count is paid twice, in a single payment.
		Assert.Equal(had + 2 * row.count, Has(row));
		Assert.False(lot.doubleSprite.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShortOfDiamondsOpensThePackAndEscapeClosesThePackBeforeTheWheel()
	{
		UIManager ui = World();
		// Pet 4 at level 1 with 14 diamonds, enough for the speed-up.
		Pet_Manager.SetPetLevel(4, 1);
		GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 14);
		Pet_Panel pets = FinishedHunt(4);
		LotteryUI lot = ui.GetPanel("Panel_Lottery").GetComponent<LotteryUI>();
		Engine.Run(6);
		// After the free spin the balance is set to exactly 9, which the next assertions show is
		// too few for a diamond spin.
		GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 9 - GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		lot.OnStart();
		Engine.Step();
		Assert.Equal(9, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.True(ui.IsPanelActive("CurrencyBuyPanel_2"));
		// Each Escape closes only the topmost panel: first the diamond pack, then the wheel, which
		// returns to the pet screen and resets the hunt to normal.
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.False(ui.IsPanelActive("CurrencyBuyPanel_2"));
		Assert.True(lot.gameObject.activeSelf);
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.False(lot.gameObject.activeSelf);
		Assert.True(pets.gameObject.activeSelf);
		Assert.Equal(PetGridStat.normal, Pet_Manager.GetGridStat(4));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WheelSlowsToAStopOnTheTargetSlotFromAnyStartAngle()
	{
		for (int target = 0; target < 8; target++)
			foreach (float start in new[] { 0f, 45f, 180f, 315f, 359.9f })
			{
				var w = new BigWheelAngle(18, 8, target, start);
				// lastStep starts at float.MaxValue so that the first frame's step always passes
				// the check.
				float last = start, lastStep = float.MaxValue;
				float t = 1f / 30f;
				// Steps t by 1/30 until IsTurnOver; the angle must never fall back, and each
				// frame's step may exceed the one before by at most 0.01, so the wheel only slows.
				for (; !w.IsTurnOver(t); t += 1f / 30f)
				{
					float a = w.GetAngleAtTime(t), step = a - last;
					Assert.True(step >= 0 && step <= lastStep + 0.01f);
					last = a;
					lastStep = step;
				}
				float end = w.GetAngleAtTime(t);
				// Slots are found here by truncation, unlike NeedleSlot's rounding: an end of 18 ×
				// 360 + 100 = 6580 gives 6580 / 45 = 146.2, and 146 % 8 = 2.
				Assert.Equal(target, (int)(end / 45f) % 8);
				// At least 18 × 360 degrees must pass between the start and the end.
				Assert.True(end - start >= 18 * 360f);
			}
	}
}
