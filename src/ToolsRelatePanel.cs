using UnityEngine;

/// <summary>
/// Panel "Tools_Panel": the shop hosting ShopCreator's grid, with the currency and tool counts.
/// </summary>
public class ToolsRelatePanel : MonoBehaviour
{
    public static ToolsRelatePanel self;

    // ToolsData.id being bought, set before StartPayment.
    public int payId;

    void Awake()
    {
        self = this;
    }

    public void UpdateCurrencyCount()
    {
    }

    public void BuyCallBack(bool isSuccess)
    {
    }

    public void AllRolesBuyCallback(bool isSuccess)
    {
    }

    public void UpdateItemsData()
    {
    }
}
