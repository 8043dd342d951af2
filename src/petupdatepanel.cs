using UnityEngine;
using ZPStudio;

/// <summary>
/// Panel "PetBuyPanel": the pet purchase upsell, the pet pack (all eight pets). On close it shows
/// preWindow again.
/// </summary>
public class petupdatepanel : MonoBehaviour
{
    public GameObject preWindow;

    public void OnBuy()
    {
        TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.Gift_Pet, OnBuyResult);
    }

    void OnBuyResult(ChargeID chargeId, bool isSuccess, object param)
    {
        if (isSuccess)
        {
            OnClose();
        }
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
        if (preWindow != null)
        {
            preWindow.SetActive(true);
            preWindow = null;
        }
    }
}
