using UnityEngine;

/// <summary>
/// Panel "Tools_Panel": the shop. ShopCreator, on the same object, fills its two rows from the goods
/// config; this panel shows the coin and diamond balances and the tool counts.
/// </summary>
public class ToolsRelatePanel : MonoBehaviour
{
    public static ToolsRelatePanel self;

    // ToolsData.id being bought, set before StartPayment.
    public int payId;

    public UILabel coinLabel;
    public UILabel diamondLabel;
    // toolLabels[i] shows the count of tools[i].
    public UICurrencyType[] tools;
    public UILabel[] toolLabels;

    void Awake()
    {
        self = this;
    }

    void OnEnable()
    {
        UpdateItemsData();
    }

    void Update()
    {
        // Back leaves the shop, unless a purchase popup on top takes it.
        if (Input.GetKeyDown(KeyCode.Escape) && !UIManager.instance.IsPanelActive("CurrencyBuyPanel_2")
            && !UIManager.instance.IsPanelActive("Panel_SuperGift"))
        {
            OnBack();
        }
    }

    public void UpdateCurrencyCount()
    {
        coinLabel.text = GameRecordUtil.GetCurrency(UICurrencyType.Coin) + "";
        diamondLabel.text = GameRecordUtil.GetCurrency(UICurrencyType.Diamond) + "";
    }

    /// <summary>
    /// A pack was bought while the shop is open.
    /// </summary>
    public void BuyCallBack(bool isSuccess)
    {
        if (isSuccess)
        {
            UpdateItemsData();
        }
    }

    public void AllRolesBuyCallback(bool isSuccess)
    {
        if (isSuccess)
        {
            UpdateItemsData();
        }
    }

    /// <summary>
    /// Refreshes the balances, the tool counts and the sold-out marks of the goods.
    /// </summary>
    public void UpdateItemsData()
    {
        UpdateCurrencyCount();
        for (int i = 0; i < tools.Length; i++)
        {
            toolLabels[i].text = GameRecordUtil.GetCurrency(tools[i]) + "";
        }
        foreach (ShopCreatorGrid grid in GetComponent<ShopCreator>().shopItems.Values)
        {
            grid.OnCallBack();
        }
    }

    public void OnBack()
    {
        gameObject.SetActive(false);
        UIManager.instance.ShowPanel("Role_Panel", 0);
        UIManager.instance.ShowPanel("PublicMenuPanel", 0);
    }
}
