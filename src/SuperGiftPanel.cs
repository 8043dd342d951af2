using UnityEngine;

/// <summary>
/// Panel "Panel_SuperGift": the first-purchase gift. PaymentHandle grants the gift, sets
/// FirstPayGift to 100 and calls PaySuccess.
/// </summary>
public class SuperGiftPanel : MonoBehaviour
{
    public static SuperGiftPanel self;

    void Awake()
    {
        self = this;
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClose();
        }
    }

    public void OnBuy()
    {
        PaymentManager.Instance.StartPayment(ChargeID.SuperGift, null, null);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel("Panel_SuperGift");
    }

    /// <summary>
    /// Closes the panel, refreshes the counts and hides the gift buttons of the panels below.
    /// </summary>
    public void PaySuccess()
    {
        OnClose();
        if (PublicMenuPanel.self != null && PublicMenuPanel.self.gameObject.activeSelf)
        {
            PublicMenuPanel.self.UpdateCurrencyCount();
        }
        if (RoleRelatePanel.self != null && RoleRelatePanel.self.gameObject.activeSelf)
        {
            RoleRelatePanel.self.OnAdjustBoxPos();
        }
        if (UIManager.instance.IsPanelActive("game_COMPLETE"))
        {
            UIManager.instance.GetPanel("game_COMPLETE").GetComponent<GameCompletePanel>().HideSuperGift();
        }
    }
}
