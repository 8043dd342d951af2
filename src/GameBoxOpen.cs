using UnityEngine;
using System.Collections.Generic;
using ZPStudio;

/// <summary>
/// Chest opening, on two panels. "game_BoxOpen" at level end opens the chests found in the run
/// (setBoxNum); when they are all open, or on close, the complete panel shows its buttons, which
/// keeps the unopened ones in "ChestNum". "BoxOpenPanel" from the menu opens those kept chests.
/// A chest gives a prize of the junior lottery table, drawn by its probabilities.
/// </summary>
public class GameBoxOpen : MonoBehaviour
{
    public UILabel numLabel;
    public UILabel rewardLabel;
    private int boxNum;
    private bool isLevelEnd;

    void OnEnable()
    {
        isLevelEnd = false;
        boxNum = GameRecordUtil.GetInt("ChestNum");
        rewardLabel.text = "";
        numLabel.text = "x" + boxNum;
    }

    public void setBoxNum(int chests)
    {
        isLevelEnd = true;
        boxNum = chests;
        numLabel.text = "x" + boxNum;
    }

    public void OnOpen()
    {
        if (boxNum <= 0)
        {
            return;
        }
        boxNum--;
        // An opened chest is no longer the run's or kept.
        if (isLevelEnd)
            TmpRecordMgr.Instance.playerStat.Chest--;
        else
            GameRecordUtil.SetInt("ChestNum", boxNum);
        List<LotteryData> prizes = ConfigManager.Instance.Juniorlottery;
        int roll = Random.Range(0, 100);
        LotteryData prize = prizes[prizes.Count - 1];
        for (int i = 0; i < prizes.Count; i++)
        {
            roll -= prizes[i].probability;
            if (roll < 0)
            {
                prize = prizes[i];
                break;
            }
        }
        LTItem item = TSingleton<ItemManager>.Instance.GetItem(prize.currencyType);
        item.AddCount(prize.count);
        if (null != PublicMenuPanel.self && PublicMenuPanel.self.gameObject.activeSelf)
            PublicMenuPanel.self.UpdateCurrencyCount();
        rewardLabel.text = item.name + " x" + prize.count;
        numLabel.text = "x" + boxNum;
        if (boxNum == 0)
        {
            Invoke("OnClose", 1f);
        }
    }

    public void OnClose()
    {
        CancelInvoke("OnClose");
        gameObject.SetActive(false);
        if (isLevelEnd)
        {
            GameCompletePanel.self.showButton();
        }
    }
}
