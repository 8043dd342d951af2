using UnityEngine;

/// <summary>
/// Panel "DieOverPanel": the death/continue panel shown by PlayPanel.GameOver when some hero is
/// above level 2. A revive costs coins by the run's revives so far, else GameDefine.DeadCost
/// diamonds; close goes back to the map, sometimes through the offers.
/// </summary>
public class DieOverPanel : MonoBehaviour
{
    // Coin price of the 1st, 2nd and later revives in a run.
    private int[] deadCostNum = new int[] { 500, 1000, 2000 };
    public UILabel costLabel;
    private int deadCostCoin;

    void OnEnable()
    {
        deadCostCoin = deadCostNum[Mathf.Min(TmpRecordMgr.Instance.ReliveCount, deadCostNum.Length - 1)];
        bool coins = GameRecordUtil.GetCurrency(UICurrencyType.Coin) >= deadCostCoin;
        costLabel.text = coins ? deadCostCoin + " coins" : GameDefine.DeadCost + " diamonds";
    }

    void Update()
    {
        // Back closes the pack popup over this panel first (it handles Back itself).
        if (Input.GetKeyDown(KeyCode.Escape) && !UIManager.instance.IsPanelActive("CurrencyBuyPanel_2"))
        {
            OnClose();
        }
    }

    /// <summary>
    /// Revives with coins, else diamonds; with too little of both the diamond packs open and
    /// this panel stays.
    /// </summary>
    public void OnContinue()
    {
        musicManager.self.onClickBtn();
        if (GameRecordUtil.CostCurrency(UICurrencyType.Coin, deadCostCoin, UICurrencyType.DeadRelive)
            || GameRecordUtil.CostCurrency(UICurrencyType.Diamond, GameDefine.DeadCost, UICurrencyType.DeadRelive))
        {
            UIManager.instance.HidePanel("DieOverPanel");
            PlayerControl.self.Resurrect();
        }
        else
        {
            GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
        }
    }

    public void OnClose()
    {
        if (Random.value < 0.6f && AldeniaSDK.Instance.IsCanShowGift())
        {
            UIManager.instance.HidePanel("DieOverPanel");
            UIManager.instance.ShowPanel("SuggestPanel");
            SuggestsPanel.Instance.SetHideCall(ExecuteClose);
        }
        else
        {
            ExecuteClose();
        }
    }

    void ExecuteClose()
    {
        UIManager.instance.Back2MainUI("Panel_MISSION_New");
        LogSender.Instance.sendDieLog(0);
    }
}
