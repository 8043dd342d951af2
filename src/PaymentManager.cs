using ZPStudio;

/// <summary>
/// Runs a purchase through the billing store, then hands the result to PaymentHandle and to the
/// caller's callback.
/// </summary>
public class PaymentManager : TSingleton<PaymentManager>
{
    public delegate void PaymentCallback(ChargeID chargeId, bool isSuccess, object param);

    public void StartPayment(ChargeID id, PaymentCallback cb, object param = null)
    {
        PayCost cost = ConfigManager.Instance.GetPayConfig(id);
        int price = cost != null ? cost.rmbcost : 0;
        bool ok = BillingStore.Pay((int)id, price);
        if (ok)
            PaymentHandle.OnPaymentSuccess(id);
        else
            PaymentHandle.OnPaymentFailed(id);
        if (cb != null)
            cb(id, ok, param);
    }
}
