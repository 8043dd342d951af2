/*
 * Shows a role gift offer built from a SuggestsConfig. Create opens the panel and calls Init,
 * which sets the icon, picks one of two role displays by payID, and plays that display's entry
 * animation. Buying starts payment for the config's payID. A successful payment or a close hides
 * the panel and advances the game-complete panel with ExecuteNext.
 */
using UnityEngine;
using ZPStudio;

public class RoleGiftPanel : MonoBehaviour
{
	public UISprite roleSpr;

	public GameObject roleXD_SX;

	public GameObject roleXE_JJ;

	private SuggestsConfig currentConfig;

	private Animator animator;

	public static void Create(SuggestsConfig config)
	{
		UIManager.instance.ShowPanel("RoleGiftPanel", 0).GetComponent<RoleGiftPanel>().Init(config);
	}

	public void Init(SuggestsConfig config)
	{
		this.currentConfig = config;
		this.roleSpr.spriteName = config.icon;
		// Any payID other than Gift_XD_SX shows the XE_JJ display.
		if (config.payID == (int)ChargeID.Gift_XD_SX)
		{
			this.roleXD_SX.SetActive(true);
			this.roleXE_JJ.SetActive(false);
			this.animator = this.roleXD_SX.GetComponentInChildren<Animator>();
		}
		else
		{
			this.roleXD_SX.SetActive(false);
			this.roleXE_JJ.SetActive(true);
			this.animator = this.roleXE_JJ.GetComponentInChildren<Animator>();
		}
		// comein is set to true and cleared 0.1 seconds later by HideComeIn, so the bool acts as a
		// short pulse for the entry animation.
		this.animator.SetBool(Animator.StringToHash("comein"), true);
		base.Invoke("HideComeIn", 0.1f);
	}

	private void HideComeIn()
	{
		this.animator.SetBool(Animator.StringToHash("comein"), false);
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel("RoleGiftPanel", false);
		GameCompletePanel.self.ExecuteNext();
	}

	public void OnBuy()
	{
		TSingleton<PaymentManager>.Instance.StartPayment((ChargeID)this.currentConfig.payID, new PaymentManager.PaymentCallback(this.PayCallBack), null);
	}

	private void PayCallBack(ChargeID chargeId, bool isSuccess, object data)
	{
		if (!isSuccess)
		{
			return;
		}
		this.OnClose();
	}
}
