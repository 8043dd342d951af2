/*
 * Runs a shared menu bar that shows diamond and coin counts, offers buy buttons, and opens other
 * panels through UIManager, usually hiding itself and Role_Panel as it goes. The start button's
 * label and behavior both follow TmpRecordMgr.isOverNext. When that flag is set, starting resumes
 * the game-complete panel's next step; otherwise it opens the mission panel with this bar as its
 * previous panel. Other panels can refresh the counts through the static self reference after
 * currency changes.
 */
using UnityEngine;
using ZPStudio;

public class PublicMenuPanel : MonoBehaviour
{
	public static PublicMenuPanel self;

	public GoodsShow ShowCurrency;

	public UILabel startLabel;

	private void Awake()
	{
		PublicMenuPanel.self = this;
	}

	private void OnEnable()
	{
		if (this.startLabel != null)
		{
			// The label reads Next when isOverNext is true, which matches the branch StartGame
			// takes.
			this.startLabel.text = ((!TSingleton<TmpRecordMgr>.Instance.isOverNext) ? "star" : "Next");
		}
		this.UpdateCurrencyCount();
	}

	public void UpdateCurrencyCount()
	{
		// Appending string.Empty turns the stored counts into label text.
		this.ShowCurrency.Diamond.text = GameRecordUtil.GetCurrency(UICurrencyType.Diamond) + string.Empty;
		this.ShowCurrency.Coin.text = GameRecordUtil.GetCurrency(UICurrencyType.Coin) + string.Empty;
	}

	public void ClickBuyCoin()
	{
		// Each click asks for a fixed amount: 10000 coins here, 120 diamonds below.
		GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, true);
	}

	public void ClickBuyDiam()
	{
		GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
	}

	public void ClickBuyPhysi()
	{
	}

	public void OnBack()
	{
		musicManager.self.onClickBtn();
		base.gameObject.SetActive(false);
		UIManager.instance.HidePanel("Role_Panel", false);
		// The opening scene loads asynchronously, and the loading panel receives that operation
		// along with the LogoMAIN panel name.
		AsyncOperation ao = Application.LoadLevelAsync("opening");
		GameObject loadingPanel = UIManager.instance.ShowPanel("Panel_LOADING", 500);
		loadingPanel.GetComponent<LoadingPanel>().setNextPanel(ao, "LogoMAIN");
	}

	public void OnAction()
	{
		musicManager.self.onClickBtn();
		TSingleton<AldeniaSDK>.Instance.openRank();
	}

	public void OnLuckyBeta()
	{
		Debug.Log("大抽奖！！！");
		UIManager.instance.ShowPanel("Panel_Lottery", 1000);
		// InitConfig runs every time the lottery opens, and preGrid is reset to null afterwards.
		UIManager.instance.GetPanel("Panel_Lottery").GetComponent<LotteryUI>().InitConfig();
		UIManager.instance.GetPanel("Panel_Lottery").GetComponent<LotteryUI>().preGrid = null;
		musicManager.self.onClickBtn();
	}

	public void OnSuperGift()
	{
		// A stored FirstPayGift value of 100 keeps the gift panel from opening.
		if (GameRecordUtil.GetInt("FirstPayGift") == 100)
		{
			return;
		}
		UIManager.instance.ShowPanel("Panel_SuperGift", 1100);
	}

	public void OnBoxOpen()
	{
		Debug.Log("开宝箱！！！");
		UIManager.instance.ShowPanel("BoxOpenPanel", 400);
		musicManager.self.onClickBtn();
	}

	public void StartGame()
	{
		musicManager.self.onClickBtn();
		// If the selected role is locked, the click goes to the role purchase flow instead of
		// starting the game.
		if (!GameRecordUtil.IsRoleOpen(GameRecordUtil.GetInt("RoleID")))
		{
			RoleRelatePanel.self.OnRoleBuy();
			return;
		}
		GameObject panel;
		if (TSingleton<TmpRecordMgr>.Instance.isOverNext)
		{
			panel = UIManager.instance.GetPanel("game_COMPLETE");
			base.gameObject.SetActive(false);
			UIManager.instance.HidePanel("Role_Panel", false);
			panel.GetComponent<GameCompletePanel>().OnNext();
		}
		else
		{
			panel = UIManager.instance.GetPanel("Panel_MISSION_New");
			if (panel != null)
			{
				panel.GetComponent<MissionPanel>().getPetShow();
			}
			panel = UIManager.instance.ShowPanel("Panel_MISSION_New", 0);
			UIManager.instance.HidePanel("PublicMenuPanel", false);
			// Registers this bar as the mission panel's previous panel.
			panel.GetComponent<MissionPanel>().SetPrePanel(base.gameObject);
		}
		UIManager.instance.HidePanel("Role_Panel", false);
	}

	public void ClicktoPet()
	{
		musicManager.self.onClickBtn();
		UIManager.instance.ShowPanel("Pet_Panel", 0);
		UIManager.instance.HidePanel("PublicMenuPanel", false);
		UIManager.instance.HidePanel("Role_Panel", false);
	}

	public void ClicktoTools()
	{
		musicManager.self.onClickBtn();
		UIManager.instance.ShowPanel("Tools_Panel", 0);
		UIManager.instance.HidePanel("PublicMenuPanel", false);
		UIManager.instance.HidePanel("Role_Panel", false);
	}

	public void ClicktoWeapon()
	{
		musicManager.self.onClickBtn();
		UIManager.instance.HidePanel("Role_Panel", false);
		Debug.Log("武器系统！");
	}
}
