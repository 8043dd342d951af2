/*
 * Drives a pet pop-up that switches between a purchase view and a dialog view, chosen by ShowPanel
 * from a TipsType. Dialog buttons go through OnCloseDialog, which acts on the type saved by the
 * last ShowPanel call. The running dialog resumes time, the finish dialog leads into the purchase
 * view, and the cancel dialog closes. A successful purchase callback grants the pet and closes.
 * close hides the panel and, when the game-complete panel is active, continues that screen's flow
 * with a chest, level-up or button step.
 */
using UnityEngine;
using ZPStudio;

public class PopPetTips : MonoBehaviour
{
	public enum TipsType
	{
		Buy = 1,
		DialogRunning,
		DialogFinish,
		DialogCancle
	}

	public static PopPetTips self;

	public GameObject center;

	public GameObject buyPanel;

	public GameObject DialogPanel;

	public UILabel dialogLabel;

	public GameObject bg;

	public float autoCloseTime = 3f;

	/// <summary>
	/// Saved by ShowPanel so OnCloseDialog knows which dialog's button was pressed. Its default of
	/// 0 matches no TipsType member, so OnCloseDialog does nothing before ShowPanel has run.
	/// </summary>
	private PopPetTips.TipsType panelType;

	private void Start()
	{
	}

	private void OnEnable()
	{
		// Restarts the scale tween from its beginning each time the panel is shown, then registers
		// this instance as the shared self reference.
		this.center.GetComponent<TweenScale>().ResetToBeginning();
		this.center.GetComponent<TweenScale>().Play(true);
		PopPetTips.self = this;
	}

	private void Update()
	{
	}

	public void ShowPanel(PopPetTips.TipsType type)
	{
		this.panelType = type;
		if (type == PopPetTips.TipsType.Buy)
		{
			this.buyPanel.SetActive(true);
			this.DialogPanel.SetActive(false);
			this.bg.SetActive(true);
		}
		else
		{
			this.buyPanel.SetActive(false);
			this.DialogPanel.SetActive(true);
			if (type == PopPetTips.TipsType.DialogRunning)
			{
				// Pauses the game while this dialog is open; only the DialogRunning case in
				// OnCloseDialog sets timeScale back to 1.
				Time.timeScale = 0f;
				this.dialogLabel.text = "[00FF00]Oh, although you saved me, I won’t say thank you[-]";
			}
			else if (type == PopPetTips.TipsType.DialogFinish)
			{
				this.dialogLabel.text = "[00FF00]Mortal, I am leaving, I will hurry to give me sacrifices[-]";
			}
			else
			{
				this.dialogLabel.text = "[00FF00]I won't tell you at[FFFF00]Pet interface[-]Can find me. Hey[-]";
			}
		}
	}

	private System.Collections.IEnumerator autoClose()
	{
		yield return new WaitForSeconds(this.autoCloseTime);
		this.close();
		yield break;
	}

	public void OnBuyClick()
	{
		TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.Pet_EMO, new PaymentManager.PaymentCallback(this.BuyPetSucessed), null);
	}

	public void BuyPetSucessed(ChargeID chargeId, bool isSuccess, object param)
	{
		if (!isSuccess)
		{
			return;
		}
		// Sets pet 2 to level 1, then refreshes that pet's grid entry only if the pet panel has
		// already been created.
		Pet_Manager.SetPetLevel(2, 1);
		UITipsShow.self.showAlertTip("Congratulations on getting the little devil");
		GameObject panel = UIManager.instance.GetPanel("Pet_Panel");
		if (panel != null)
		{
			Pet_Panel.self.UpdatePetGrid(2);
		}
		this.close();
	}

	public void OnCloseDialog()
	{
		switch (this.panelType)
		{
		case PopPetTips.TipsType.DialogRunning:
			base.gameObject.SetActive(false);
			Time.timeScale = 1f;
			break;
		case PopPetTips.TipsType.DialogFinish:
			this.ShowPanel(PopPetTips.TipsType.Buy);
			break;
		case PopPetTips.TipsType.DialogCancle:
			this.close();
			break;
		}
	}

	public void OnCancle()
	{
		this.ShowPanel(PopPetTips.TipsType.DialogCancle);
	}

	public void close()
	{
		UIManager.instance.HidePanel("pet_tips", false);
		// Only the level-complete flow goes past here. A chest count above 0 takes priority, then
		// a level-up, then the complete panel's buttons, and addedExp is set whenever this point
		// is reached.
		if (!UIManager.instance.IsPanelActive("game_COMPLETE"))
		{
			return;
		}
		if (TSingleton<TmpRecordMgr>.Instance.playerStat.Chest > 0)
		{
			UIManager.instance.ShowPanel("game_BoxOpen", 400);
			GameObject panel = UIManager.instance.GetPanel("game_BoxOpen");
			panel.GetComponent<GameBoxOpen>().setBoxNum(TSingleton<TmpRecordMgr>.Instance.playerStat.Chest);
		}
		else if (PlayerUpdate.IsPlayerUpdate(GameRecordUtil.GetInt("PlayerLevel")))
		{
			GameRecordUtil.AddPlayLevel();
			UIManager.instance.ShowPanel("game_update", 0);
		}
		else if (UIManager.instance.GetPanel("game_COMPLETE") != null)
		{
			GameCompletePanel.self.showButton();
		}
		GameCompletePanel.self.addedExp = true;
	}
}
