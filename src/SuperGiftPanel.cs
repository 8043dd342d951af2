using UnityEngine;

/// <summary>
/// Panel "Panel_SuperGift": the first-purchase gift. PaymentHandle grants the gift and calls
/// PaySuccess.
/// </summary>
public class SuperGiftPanel : MonoBehaviour
{
    public static SuperGiftPanel self;

    void Awake()
    {
        self = this;
    }

    public void OnBuy()
    {
        PaymentManager.Instance.StartPayment(ChargeID.SuperGift, null, null);
    }

    public void PaySuccess()
    {
        UIManager.instance.HidePanel("Panel_SuperGift");
        if (PublicMenuPanel.self != null && PublicMenuPanel.self.gameObject.activeSelf)
        {
            PublicMenuPanel.self.UpdateCurrencyCount();
        }
    }
}
