/*
 * Fills the shop from the goods config, with one grid per item. Items whose posKey contains "top"
 * use prefab and parent index 0; all others use index 1. The first "bottom" item becomes curFocus,
 * and ShopCreatorGrid shows a highlight only on curFocus; clicking a grid moves the highlight to
 * it. OnBuy first checks whether a one-time item's condition is already met and, if so, shows the
 * "bought" tip instead of paying. Otherwise it records the item id in ToolsRelatePanel and starts
 * a payment for the item's payID. ShopCreatorGrid.OnCallBack repeats the same condition check to
 * show or hide its sold-out objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopCreator : MonoBehaviour
{
    public static ShopCreator Instance;
    public GameObject[] PrefabObj;           //初始化对象
    public Transform[] transRoot;       //装载的\根目录
    private int curFocusID;
    public ShopCreatorGrid curFocus = null;
    public Dictionary<int, ShopCreatorGrid> shopItems = new Dictionary<int, ShopCreatorGrid>();

    void Start()
    {
        // Set in Start, and each grid reads ShopCreator.Instance inside CreateGridData below, so
        // it must be assigned before the loop.
        Instance = this;
        curFocusID = 0;
        List<ToolsData> goodList = ConfigManager.Instance.GetGoodsList();
        for (int i = 0; i < goodList.Count; i++)
        {
            GameObject go = null;
            if (goodList[i].posKey.Contains("top"))
            {
                go = GameObject.Instantiate(PrefabObj[0]);
                go.transform.parent = transRoot[0];
            }
            else
            {
                go = GameObject.Instantiate(PrefabObj[1]);
                go.transform.parent = transRoot[1];
            }
            ShopCreatorGrid grid = go.GetComponent<ShopCreatorGrid>();
            if (grid == null)
            {
                grid = go.AddComponent<ShopCreatorGrid>();
            }
            // Focus is chosen before CreateGridData so that grid's highlight check already sees
            // it; grids built earlier get no highlight.
            if (curFocus == null && goodList[i].posKey.Contains("bottom"))
            {
                curFocus = grid;
            }
            grid.CreateGridData(goodList[i]);
            go.name = "role" + goodList[i].id;
            // Dictionary.Add throws if two goods share an id.
            shopItems.Add(goodList[i].id, grid);
        }
        // Only when parent 0 has a UIGrid; both grids are then laid out and both scroll views
        // reset, which needs a UIGrid on parent 1 and a UIScrollView on each parent.
        UIGrid uigrid = transRoot[0].GetComponent<UIGrid>();
        if (uigrid != null)
        {
            uigrid.Reposition();
            transRoot[1].GetComponent<UIGrid>().Reposition();

            transRoot[0].parent.GetComponent<UIScrollView>().ResetPosition();
            transRoot[1].parent.GetComponent<UIScrollView>().ResetPosition();
        }
    }
    public void OnBuy()
    {
        if (curFocus != null)
        {
            //是否是只能购买一次的商品
            if (curFocus.hd.isOnce)
            {
                // ret set to true means the one-time item counts as already owned.
                bool ret = false;
                if (curFocus.hd.payID == 43)
                {
                    ret = true;
                    // Checks role levels 1 to Roles.Count − 1: with 8 roles, roles 1–7 must all be
                    // at level 1 or more. It needs RoleCreator.Instance to exist.
                    for (int i = 1; i < RoleCreator.Instance.Roles.Count; i++)
                    {
                        if (GameRecordUtil.GetRoleLevel(i) < 1)
                        {
                            ret = false; break;
                        }
                    }
                }
                else if (curFocus.hd.payID == 33)
                {
                    if (GameRecordUtil.GetRoleLevel(4) >= ConfigManager.Instance.RoleMaxLevel)
                    {
                        ret = true;
                    }
                }
                else if (curFocus.hd.payID == 34)
                {
                    if (GameRecordUtil.GetRoleLevel(8) >= ConfigManager.Instance.RoleMaxLevel)
                    {
                        ret = true;
                    }
                }
                else if (curFocus.hd.payID == 41)
                {
                    if (Pet_Manager.GetPetUnlockNum() >= 8)
                    {
                        ret = true;
                    }
                }
                // For any payID not listed above, ret stays false and payment proceeds.
                if (ret == true)
                {
                    UITipsShow.self.showAlertTip("bought");
                    return;
                }
            }
            // The panel gets the item id, while the payment below uses the separate payID.
            ToolsRelatePanel.self.payId = curFocus.hd.id;
            ZPStudio.TSingleton<PaymentManager>.Instance.StartPayment((ChargeID)curFocus.hd.payID, null, null);
        }
    }
}

public class ShopCreatorGrid : MonoBehaviour
{
    public UILabel desc;
    public UILabel countlab;
    public UISprite Icon;
    [HideInInspector]
    public ToolsData hd;
    public GameObject mHighbg;
    /// <summary>
    /// OnCallBack uses indexes 0 and 1, so two entries are expected whenever any are set.
    /// </summary>
    public GameObject[] SailOutObj;// onSalewords onSaleIcon

    /// <summary>
    /// 创建角色格子数据
    /// </summary>
    /// <param name="role"></param>
    public void CreateGridData(ToolsData role)
    {
        hd = role;
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localPosition = Vector3.zero;
        if (desc != null)
        {
            desc.text = "" + role.desc;
        }
        if (Icon != null)
        {
            Icon.spriteName = role.icon;
            Icon.MakePixelPerfect();
        }
        if (countlab != null)
        {
            countlab.text = "x" + role.num;
        }
        // Highlight is shown only on the current focus and explicitly hidden on every other grid.
        if (ShopCreator.Instance.curFocus == this)
        {
            mHighbg.SetActive(true);
        }
        else
        {
            mHighbg.SetActive(false);
        }
        OnCallBack();
    }

    public void OnClick()
    {
        // Needs curFocus to be non-null, which holds only if some item had "bottom" in its posKey.
        ShopCreator.Instance.curFocus.mHighbg.SetActive(false);
        ShopCreator.Instance.curFocus = this;
        ShopCreator.Instance.curFocus.mHighbg.SetActive(true);
    }

    public void OnCallBack()
    {
        // Repeatable items and grids without sold-out objects leave those objects untouched.
        if (!hd.isOnce || SailOutObj.Length <= 0)
        {
            return;
        }
        //是否是只能购买一次的商品
        if (hd.isOnce)
        {
            bool ret = false;
            if (hd.payID == 43)
            {
                ret = true;
                for (int i = 1; i < RoleCreator.Instance.Roles.Count; i++)
                {
                    if (GameRecordUtil.GetRoleLevel(i) < 1)
                    {
                        ret = false; break;
                    }
                }
            }
            else if (hd.payID == 33)
            {
                if (GameRecordUtil.GetRoleLevel(4) >= ConfigManager.Instance.RoleMaxLevel)
                {
                    ret = true;
                }
            }
            else if (hd.payID == 34)
            {
                if (GameRecordUtil.GetRoleLevel(8) >= ConfigManager.Instance.RoleMaxLevel)
                {
                    ret = true;
                }
            }
            else if (hd.payID == 41)
            {
                if (Pet_Manager.GetPetUnlockNum() >= 8)
                {
                    ret = true;
                }
            }
            if (ret == true)
            {
                // Sold-out objects are only switched on when they are not already showing.
                if (SailOutObj != null && !SailOutObj[0].activeSelf)
                {
                    SailOutObj[0].SetActive(true);
                    SailOutObj[1].SetActive(true);
                }
            }
            else
            {
                if (SailOutObj[0] != null)
                {
                    if (SailOutObj[0].activeSelf)
                    {
                        SailOutObj[0].SetActive(false);
                        SailOutObj[1].SetActive(false);
                    }
                }
            }
        }
    }
}
