using System;
using UnityEngine;

/// <summary>
/// Panel "CurrencyBuyPanel_2": the coin/diamond pack popup, opened by GameRecordUtil.BuyCurrency. Its
/// pack buttons are named after their ChargeID. On close it shows preWindow again.
/// </summary>
public class CurrencyBuyPanel_2 : MonoBehaviour
{
    public GameObject preWindow;

    public UILabel coinLabel;
    public UILabel diamondLabel;
    public GameObject coinEffect;
    public GameObject diamondEffect;

    /// <summary>
    /// Shows the coin packs for Coin, else the diamond packs.
    /// </summary>
    public void SetPack(UICurrencyType type)
    {
        bool isCoin = type == UICurrencyType.Coin;
        for (ChargeID id = ChargeID.Coins_10000; id <= ChargeID.Diamond_300; id++)
        {
            transform.Find(id.ToString()).gameObject.SetActive(isCoin == id < ChargeID.Diamond_50);
        }
        coinEffect.SetActive(false);
        diamondEffect.SetActive(false);
        preWindow = null;
        UpdateCount();
    }

    public void OnBuyPack(GameObject pack)
    {
        if (pack.activeSelf)
        {
            PaymentManager.Instance.StartPayment((ChargeID)Enum.Parse(typeof(ChargeID), pack.name), null);
        }
    }

    /// <summary>
    /// Plays the bought effect: isCoin after a coin pack, false after a diamond pack.
    /// </summary>
    public void EffectShowLogic(bool isCoin)
    {
        coinEffect.SetActive(isCoin);
        diamondEffect.SetActive(!isCoin);
        UpdateCount();
    }

    void UpdateCount()
    {
        coinLabel.text = GameRecordUtil.GetCurrency(UICurrencyType.Coin) + "";
        diamondLabel.text = GameRecordUtil.GetCurrency(UICurrencyType.Diamond) + "";
        if (PublicMenuPanel.self != null && PublicMenuPanel.self.gameObject.activeSelf)
        {
            PublicMenuPanel.self.UpdateCurrencyCount();
        }
    }

    void LateUpdate()
    {
        // After every Update, so the panels below, which ignore Back while this is open, don't act too.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClose();
        }
    }

    // Also reached by name through Invoke("OnClose", ...) after a purchase.
    void OnClose()
    {
        // Opening it during a level can pause the game (PlayPanel's magnet).
        Time.timeScale = 1;
        gameObject.SetActive(false);
        if (preWindow != null)
        {
            preWindow.SetActive(true);
            preWindow = null;
        }
    }
}
