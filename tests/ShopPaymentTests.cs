/*
 * Drives the shop panels and the payment path through UIManager and SendMessage clicks, with
 * BillingStore recording each charge request and answering paid or unpaid through TestPays. Tests
 * set TestPays true only around the one call meant to succeed and reset it in a finally. An unpaid
 * attempt still sends its request but changes no currency, unlock or sold-out mark. A paid attempt
 * grants the purchase and refreshes the menu's counts. Engine.Errors is checked last so that any
 * logged error fails the test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Shop, currency packs, first-purchase gift, offers carousel and the payment flow.
public class ShopPaymentTests
{
	/// <summary>An empty world with the UI root and UIManager (its Start, which loads "opening", is left out).</summary>
	static UIManager NewUI()
	{
		TestSetup.NewWorld();
		// Payments start out failing, and the request log is emptied so each test sees only its
		// own requests.
		BillingStore.TestPays = false;
		BillingStore.Requests.Clear();
		// music: false leaves the click sounds out of the root.
		return TestSetup.NewUI(music: false);
	}

	/// <summary>The hero carousel of Role_Panel, which the shop's all-heroes good counts (8 heroes).</summary>
	static void HeroCarousel()
	{
		var go = new GameObject("roles");
		// Built inactive so RoleCreator does not wake. Its eight slots hold null, because only
		// their count matters to the all-heroes good.
		go.SetActive(false);
		RoleCreator.Instance = go.AddComponent<RoleCreator>();
		for (int i = 1; i <= 8; i++) RoleCreator.Instance.Roles[i] = null;
	}

	static ShopCreatorGrid Good(int id) { return ShopCreator.Instance.shopItems[id]; }

	[Fact]
	public void ShopListsGoodsAndMarksOnceOnlyGoodsBoughtAfterPayment()
	{
		UIManager ui = NewUI();
		HeroCarousel();
		GameObject shop = ui.ShowPanel("Tools_Panel");
		// After one frame the shop has built both grids, and focus starts on good 5, not on the
		// first good.
		Engine.Step();
		Assert.Equal(4, shop.transform.Find("Top/Grid").childCount);
		Assert.Equal(6, shop.transform.Find("Bottom/Grid").childCount);
		Assert.Same(Good(5), ShopCreator.Instance.curFocus);

		shop.transform.Find("Top/Grid/role1").gameObject.SendMessage("OnClick");
		Assert.Same(Good(1), ShopCreator.Instance.curFocus);
		// With payments failing, the buy still sends request 43, but it unlocks nothing and leaves
		// good 1 unmarked.
		shop.SendMessage("OnBuy");
		Assert.Equal(new[] { 43 }, BillingStore.Requests);
		Assert.False(GameRecordUtil.IsRoleOpen(2));
		Assert.False(Good(1).SailOutObj[0].activeSelf);

		BillingStore.TestPays = true;
		try { shop.SendMessage("OnBuy"); }
		finally { BillingStore.TestPays = false; }
		// Paying for good 1 opens heroes up to 8 and marks good 1 sold out, while good 2's mark
		// stays off, so marking is per good.
		Engine.Step();
		Assert.True(GameRecordUtil.IsRoleOpen(8));
		Assert.True(Good(1).SailOutObj[0].activeSelf);
		Assert.False(Good(2).SailOutObj[0].activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MenuBarDiamondPackAddsOnlyWhenPaidAndRefreshesCounts()
	{
		UIManager ui = NewUI();
		GameObject menu = ui.ShowPanel("PublicMenuPanel");
		menu.SendMessage("ClickBuyDiam");
		// The menu's diamond button opens the pack popup with the coin pack Coins_10000 hidden.
		GameObject popup = ui.GetPanel("CurrencyBuyPanel_2");
		Assert.True(popup.activeSelf);
		Assert.False(popup.transform.Find("Coins_10000").gameObject.activeSelf);
		GameObject pack = popup.transform.Find("Diamond_300").gameObject;

		popup.SendMessage("OnBuyPack", pack);
		// An unpaid pack adds nothing, and the popup is still open a second later.
		Engine.Run(1);
		Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.True(popup.activeSelf);

		BillingStore.TestPays = true;
		try { popup.SendMessage("OnBuyPack", pack); }
		finally { BillingStore.TestPays = false; }
		// Once paid, the 300 diamonds arrive at once, the menu label shows them and the diamond
		// effect plays. The popup closes a second later. Both attempts sent request 7.
		Assert.Equal(300, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.Equal("300", menu.GetComponent<PublicMenuPanel>().ShowCurrency.Diamond.text);
		Assert.True(popup.GetComponent<CurrencyBuyPanel_2>().diamondEffect.activeSelf);
		Engine.Run(1);
		Assert.False(popup.activeSelf);
		Assert.Equal(new[] { 7, 7 }, BillingStore.Requests);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FirstPurchaseGiftGrantsOnceWhenPaid()
	{
		UIManager ui = NewUI();
		GameObject menu = ui.ShowPanel("PublicMenuPanel");
		menu.SendMessage("OnSuperGift");
		GameObject gift = ui.GetPanel("Panel_SuperGift");
		// Unpaid, the gift stays open, grants nothing and leaves FirstPayGift at 0.
		gift.SendMessage("OnBuy");
		Assert.True(gift.activeSelf);
		Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		Assert.Equal(0, GameRecordUtil.GetInt("FirstPayGift"));

		BillingStore.TestPays = true;
		try { gift.SendMessage("OnBuy"); }
		finally { BillingStore.TestPays = false; }
		// Paid, the gift closes and grants 1000 coins, 10 diamonds and 5 nuts. After that the
		// menu's gift button no longer opens it.
		Assert.False(gift.activeSelf);
		Assert.Equal(1000, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		Assert.Equal(10, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
		Assert.Equal(5, GameRecordUtil.GetCurrency(UICurrencyType.Nut));
		Assert.Equal("1000", menu.GetComponent<PublicMenuPanel>().ShowCurrency.Coin.text);
		menu.SendMessage("OnSuperGift");
		Assert.False(gift.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OffersCarouselShowsUnownedOffersMovesFocusAndRunsHideCall()
	{
		UIManager ui = NewUI();
		// Owning role 2 beforehand drops one offer: 8 cards appear instead of the 9 an empty save
		// gets, and the one missing has payID 14.
		GameRecordUtil.SetRoleLevel(2, 1);
		GameObject panel = ui.ShowPanel("SuggestPanel");
		bool hidden = false;
		// The hide callback is set before the panel's first frame; OnClose must call it.
		SuggestsPanel.Instance.SetHideCall(() => hidden = true);
		Engine.Step();
		SuggestGrid[] cards = panel.GetComponentsInChildren<SuggestGrid>();
		Assert.Equal(8, cards.Length);
		Assert.DoesNotContain(cards, c => c.config.payID == 14);
		Assert.Same(cards[0], SuggestGridCreator.Instance.curFocusGrid);
		// Exactly one card is highlighted, and it is the focused first card.
		Assert.Single(cards, c => c.mHighbg.activeSelf);

		panel.SendMessage("OnRight");
		Engine.Run(2);
		Assert.Same(cards[1], SuggestGridCreator.Instance.curFocusGrid);
		Assert.Equal(cards[1].config.name, SuggestsPanel.Instance.nameLabel.text);
		Assert.Single(cards, c => c.mHighbg.activeSelf);
		Transform row = SuggestGridCreator.Instance.transform;
		// The row's x with the second card in focus, kept for comparison after the purchase.
		float second = row.localPosition.x;

		BillingStore.TestPays = true;
		try { panel.SendMessage("OnBuy"); }
		finally { BillingStore.TestPays = false; }
		// Buying the focused offer opens role 5 and removes its card. The third card takes the
		// freed slot, so the row's x stays within one unit of where it was.
		Engine.Run(2);
		Assert.True(GameRecordUtil.IsRoleOpen(5));
		Assert.Equal(7, panel.GetComponentsInChildren<SuggestGrid>().Length);
		// the next offer takes the bought one's place, in focus
		Assert.Same(cards[2], SuggestGridCreator.Instance.curFocusGrid);
		Assert.InRange(row.localPosition.x, second - 1, second + 1);

		panel.SendMessage("OnClose");
		Assert.True(hidden);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OwnedOnceOnlyGoodIsNotSoldAgain()
	{
		UIManager ui = NewUI();
		HeroCarousel();
		// Role 4 at max level makes good 2 count as owned, so it shows sold out, a buy sends no
		// charge request, and the alert tip reads "bought".
		GameRecordUtil.SetRoleLevel(4, ConfigManager.Instance.RoleMaxLevel);
		GameObject shop = ui.ShowPanel("Tools_Panel");
		Engine.Step();
		Assert.True(Good(2).SailOutObj[0].activeSelf);
		Good(2).SendMessage("OnClick");
		shop.SendMessage("OnBuy");
		Assert.Empty(BillingStore.Requests);
		Assert.Equal("bought", UITipsShow.self.AlertTipPanel.GetComponentInChildren<UILabel>().text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PaymentCallbackGetsResultAfterPaymentHandleAndKeepsParam()
	{
		NewUI();
		var seen = new System.Collections.Generic.List<string>();
		// The callback records the coin balance at the moment it runs, so 20000 in the paid entry
		// shows the coins are granted before the callback is called.
		PaymentManager.PaymentCallback cb = (id, ok, param) => seen.Add(id + " " + ok + " " + param + " " + GameRecordUtil.GetCurrency(UICurrencyType.Coin));
		// There are three calls for the same charge: unpaid with param "p", paid with "q", and
		// unpaid with no callback. Every call sends request 3, but only the two with a callback
		// add entries.
		PaymentManager.Instance.StartPayment(ChargeID.Coins_20000, cb, "p");
		BillingStore.TestPays = true;
		try { ZPStudio.TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.Coins_20000, cb, "q"); }
		finally { BillingStore.TestPays = false; }
		PaymentManager.Instance.StartPayment(ChargeID.Coins_20000, null);
		Assert.Equal(new[] { "Coins_20000 False p 0", "Coins_20000 True q 20000" }, seen);
		Assert.Equal(new[] { 3, 3, 3 }, BillingStore.Requests);
		Assert.Equal(20000, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
	}

	[Fact]
	public void EscapeClosesOnlyThePopupAndReturnsToItsPreWindow()
	{
		UIManager ui = NewUI();
		HeroCarousel();
		var pre = new GameObject("pre");
		pre.SetActive(false);
		GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, true);
		GameObject popup = ui.GetPanel("CurrencyBuyPanel_2");
		GameObject shop = ui.ShowPanel("Tools_Panel");
		popup.GetComponent<CurrencyBuyPanel_2>().preWindow = pre;
		// Buying Diamond_50 from this popup sends no charge request.
		popup.SendMessage("OnBuyPack", popup.transform.Find("Diamond_50").gameObject);
		Assert.Empty(BillingStore.Requests);
		// Time is stopped before Escape so the checks below show that closing the popup restores
		// timeScale 1, reactivates its preWindow and leaves the shop open.
		Time.timeScale = 0;
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.False(popup.activeSelf);
		Assert.True(shop.activeSelf);
		Assert.True(pre.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CarouselDropsOffersBoughtElsewhereAndRunsHideCallOnce()
	{
		UIManager ui = NewUI();
		GameObject panel = ui.ShowPanel("SuggestPanel");
		int hides = 0;
		SuggestsPanel.Instance.SetHideCall(() => hides++);
		Engine.Step();
		// With nothing owned, the carousel holds 9 offers.
		Assert.Equal(9, panel.GetComponentsInChildren<SuggestGrid>().Length);
		ui.HidePanel("SuggestPanel");
		// Pet 2 and role 8 are bought while the panel is hidden; showing it again must drop their
		// offers, leaving these seven payIDs in order.
		Pet_Manager.SetPetLevel(2, 1);
		GameRecordUtil.SetRoleLevel(8, 1);
		ui.ShowPanel("SuggestPanel");
		Engine.Run(2);
		int[] left = panel.GetComponentsInChildren<SuggestGrid>().Select(c => c.config.payID).ToArray();
		Assert.Equal(new[] { 14, 17, 18, 33, 36, 41, 43 }, left);
		ui.HidePanel("SuggestPanel");
		// After both hides, the callback has run once in total.
		Assert.Equal(1, hides);
		Assert.Empty(Engine.Errors);
	}
}
