/*
 * Level unlock dialog. Show records the chosen mission and displays its star requirement, and
 * OnEnable shows either a diamond price or a money price according to GameDefine.lockPan. Unlock
 * starts a store payment or spends diamonds; after a successful diamond spend, payCallBack opens
 * the mission, raises unlockEvent and hides the panel. Escape dismisses the dialog.
 */
using UnityEngine;
using System;

/// <summary>
/// 解锁关卡的界面
/// </summary>
public class UnlockPanel : MonoBehaviour 
{
    public static UnlockPanel self;
    public GameObject panel;
	public UILabel starRequestLabel;

	private int unlockMissionIndex;
    public GameObject Diam;
    public UILabel rmbCost;


    /// <summary>
    /// Raised by payCallBack after the stored mission has been opened.
    /// </summary>
    public event Action unlockEvent;

    void Awake()
    {
        self = this;
    }

    void OnEnable()
    {
        if(GameDefine.lockPan == PayMethod.Diamond)
        {
            rmbCost.gameObject.SetActive(false);
            Diam.SetActive(true);
            Diam.GetComponentInChildren<UILabel>().text = GameDefine.LockCost.ToString();
        }
        else
        {
            Diam.SetActive(false);
            rmbCost.gameObject.SetActive(true);
            rmbCost.text = ConfigManager.Instance.GetPayConfig(ChargeID.LevelUnLock).GetYuan()+"";
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.Dismiss();
            return;
        }
    }

	public void Show(int missionIndex)
	{
		LevelData levelData = ConfigManager.Instance.GetLevelConfig(missionIndex);
		int unlockStar = levelData.unlockStar;
		this.unlockMissionIndex = missionIndex;
		this.starRequestLabel.text = unlockStar.ToString();
        this.panel.SetActive(true);
	}

	public void Dismiss()
	{
        musicManager.self.onClickBtn();
        this.panel.SetActive(false);
	}

	// Click
	public void Unlock()
	{
        musicManager.self.onClickBtn();

        if(GameDefine.lockPan == PayMethod.Pay)
        {
            // The Pay branch passes no callbacks here, so payCallBack is not called from this
            // branch.
            ZPStudio.TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.LevelUnLock, null, null);
        }
        else if(GameDefine.lockPan == PayMethod.Diamond)
        {
            //如果减法减去钻石，则直接解锁相关关卡
            if (GameRecordUtil.CostCurrency(UICurrencyType.Diamond, GameDefine.LockCost, UICurrencyType.ChapterUnlock))
            {
                payCallBack();
            }
            else
            {
                // When diamonds fall short, this opens the purchase for 120 diamonds instead of
                // unlocking.
                GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true);
            }
        }
    }

	public void payCallBack()
	{
		// Uses the index stored by Show, so Show must run before an unlock completes.
		GameRecordUtil.SetMissionOpen(unlockMissionIndex);
        //解锁完成，则进入选中的界面
        if (this.unlockEvent != null)
        {
            unlockEvent();
        }
		
        this.panel.SetActive(false);
	}
}
