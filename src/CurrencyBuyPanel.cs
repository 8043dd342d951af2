using UnityEngine;

/// <summary>
/// Panel "CurrencyBuyPanel": the older currency shop (MissionPanel.ClickBuyPhysi), selling the 120
/// diamond pack.
/// </summary>
public class CurrencyBuyPanel : MonoBehaviour
{
    public UILabel coinLabel;
    public UILabel diamondLabel;

    void OnEnable()
    {
        UpdateCount();
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClose();
        }
    }

    /// <summary>
    /// Refreshes the shown counts after a pack was bought.
    /// </summary>
    public void UpdateCount()
    {
        coinLabel.text = GameRecordUtil.GetCurrency(UICurrencyType.Coin) + "";
        diamondLabel.text = GameRecordUtil.GetCurrency(UICurrencyType.Diamond) + "";
    }

    public void OnBuy()
    {
        PaymentManager.Instance.StartPayment(ChargeID.Diamond_120, null);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
