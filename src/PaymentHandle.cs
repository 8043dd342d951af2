/*
 * Applies the outcome of a purchase identified by a ChargeID. OnPaymentFailed resets the role
 * selection, abandons a revive or tells open purchase panels that the buy was cancelled.
 * OnPaymentSuccess runs two switches in order: the first writes the reward into saved records
 * through GameRecordUtil and Pet_Manager, and the second refreshes the panels that UIManager
 * reports as present and active. Panels are looked up by name on each call, so a closed or missing
 * panel is skipped. A charge with no case in a switch does nothing there, because neither switch
 * has a default.
 */
using UnityEngine;
using ZPStudio;
using LitJson;

public class PaymentHandle
{
    /// <summary>
    /// Reacts to a failed charge; the currency packs take no action, and the other charges only
    /// affect records or panels named in their case.
    /// </summary>
    public static void OnPaymentFailed(ChargeID chargeId)
    {
        switch (chargeId)
        {          
            case ChargeID.Role_XD_SX:
            case ChargeID.Role_XE_JJ:
            case ChargeID.Role_XD_FBI:
            case ChargeID.Role_GTQ_TZB:
            case ChargeID.Gift_XD_SX:
            case ChargeID.Gift_XE_JJ:
            case ChargeID.Role_GTQ:
                GameObject role = UIManager.instance.GetPanel("Role_Panel");
                GameObject Tool = UIManager.instance.GetPanel("Tools_Panel");
                GameObject Pet = UIManager.instance.GetPanel("Pet_Panel");
                // If the role, tools or pet panel is showing, the saved RoleID is set back to 1
                // and setToXiongda is called on the Role_Panel's RoleRelatePanel.
                if ((role != null && role.activeSelf) || (Tool != null && Tool.activeSelf) || (Pet != null && Pet.activeSelf))
                {
                    GameRecordUtil.SetInt("RoleID", 1);
                    RoleRelatePanel roleRelatePanel = role.GetComponent<RoleRelatePanel>();
                    roleRelatePanel.setToXiongda();
                }
                break;
            // A failed revive calls Back2MainUI with Panel_MISSION_New instead of resurrecting the
            // player.
            case ChargeID.RoleRevive:
                UIManager.instance.Back2MainUI("Panel_MISSION_New");
                break;
            // Currency packs change no records or panels on failure; currency is added only in
            // OnPaymentSuccess.
            case ChargeID.Diamond_50:
            case ChargeID.Diamond_120:
            case ChargeID.Diamond_200:
            case ChargeID.Diamond_300:
            case ChargeID.Coins_20000:
            case ChargeID.Coins_10000:
                break;
            // Each of the mission, tools and all-unlock panels is checked separately, and every
            // active one is told the bulk purchase was cancelled through RolesBuyCancle or
            // AllRolesBuyCallback(false).
            case ChargeID.AllRoleUnlock:
                GameObject missionpanel = UIManager.instance.GetPanel("Panel_MISSION_New");
                if (missionpanel != null && missionpanel.activeSelf)
                {
                    MissionPanel highscorePanel = missionpanel.GetComponent<MissionPanel>();
                    highscorePanel.RolesBuyCancle();
                }
                missionpanel = UIManager.instance.GetPanel("Tools_Panel");
                if (missionpanel != null && missionpanel.activeSelf)
                {
                    ToolsRelatePanel highscorePanel = missionpanel.GetComponent<ToolsRelatePanel>();
                    highscorePanel.AllRolesBuyCallback(false);
                }
                missionpanel = UIManager.instance.GetPanel("RoleAllUnlockPanel");
                if (missionpanel != null && missionpanel.activeSelf)
                {
                    RoleAllUnLockPanel highscorePanel = missionpanel.GetComponent<RoleAllUnLockPanel>();
                    highscorePanel.AllRolesBuyCallback(false); 
                }
                break;
        }
    }

    /// <summary>
    /// The record switch runs before the refresh switch so that panels reading GameRecordUtil see
    /// the new amounts and levels. For example, Diamond_50 first adds 50 diamonds, and then the
    /// second switch updates the tools, currency-buy, pet and lottery panels if they are active.
    /// </summary>
    public static void OnPaymentSuccess(ChargeID chargeId)
    {
        switch (chargeId)
        {
            case ChargeID.SuperGift:
                GameRecordUtil.AddCurrency(UICurrencyType.Coin, 1000);
                GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 10);
                GameRecordUtil.AddCurrency(UICurrencyType.Nut, 5);
                // FirstPayGift is written as 100 alongside the three currency grants, and
                // SuperGiftPanel is notified in the second switch.
                GameRecordUtil.SetInt("FirstPayGift", 100);
                break;
            // Each coin and diamond pack adds the amount in its name to the matching currency.
            case ChargeID.Coins_20000:
                GameRecordUtil.AddCurrency(UICurrencyType.Coin, 20000);
                break;
            case ChargeID.Coins_10000:
                GameRecordUtil.AddCurrency(UICurrencyType.Coin, 10000);
                break;
            case ChargeID.Diamond_300:
                GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 300);
                break;
            case ChargeID.Diamond_200:
                GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 200);
                break;
            case ChargeID.Diamond_120:
                GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 120);
                break;
            case ChargeID.Diamond_50:
                GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 50);
                break;
            case ChargeID.LevelUnLock:
                break;
            case ChargeID.RoleRevive:
                break;
            // Each single-role charge writes level 2 for one fixed role ID, and the IDs used are
            // 2, 4, 8, 6 and 5. These cases must stay in step with the role numbering in the
            // records.
            case ChargeID.Role_GTQ:
                GameRecordUtil.SetRoleLevel(2, 2);
                break;
            case ChargeID.Role_XD_SX:
                GameRecordUtil.SetRoleLevel(4, 2);
                break;
            case ChargeID.Role_XE_JJ:
                GameRecordUtil.SetRoleLevel(8, 2);
                break;
            case ChargeID.Role_XD_FBI:
                GameRecordUtil.SetRoleLevel(6, 2);
                break;
            case ChargeID.Role_GTQ_TZB:
                GameRecordUtil.SetRoleLevel(5, 2);
                break;
            // The three step upgrades change no record here; their level increase happens in the
            // second switch, either through StrongerChoosePanel or through AddRoleLevel.
            case ChargeID.RoleAdd2_3:
            case ChargeID.RoleAdd3_4:
            case ChargeID.RoleAdd4_5:
                break;
            case ChargeID.RoleAdd_Max:
                // Raises whichever role is stored under RoleID straight to ConfigManager's
                // RoleMaxLevel.
                GameRecordUtil.SetRoleLevel(GameRecordUtil.GetInt("RoleID"), ConfigManager.Instance.RoleMaxLevel);
                break;
            case ChargeID.Gift_XD_SX:
                // This gift sets role 4 to the maximum level and pets 3 and 6 to level 1; the
                // XE_JJ gift only raises role 8 to the maximum.
                GameRecordUtil.SetRoleLevel(4, ConfigManager.Instance.RoleMaxLevel);
                Pet_Manager.SetPetLevel(3, 1);
                Pet_Manager.SetPetLevel(6, 1);
                break;
            case ChargeID.Gift_XE_JJ:
                GameRecordUtil.SetRoleLevel(8, ConfigManager.Instance.RoleMaxLevel);
                break;
            case ChargeID.AllRoleUnlock:
                // Role IDs start at 1, so the loop covers IDs 1 through RoleCount; with RoleCount
                // 8 it writes level 2 to roles 1 to 8.
                for (int i = 0; i < ConfigManager.Instance.RoleCount; i++)
                {
                    GameRecordUtil.SetRoleLevel(i + 1, 2);
                }
                break;
            // The single-pet charges have no effect in either switch.
            case ChargeID.Pet_EMO:
                    break;
            case ChargeID.Pet_Mao:
                    break;
            case ChargeID.Pet_ShiZi:
                    break;
            case ChargeID.Pet_TuZi:
                    break;
            case ChargeID.Pet_XiongMao:
                    break;
            case ChargeID.Pet_Zhu:
                    break;
            case ChargeID.Gift_Pet:
                // Sets pets 1 through 8 to level 1; the count of 8 is fixed here and not read from
                // ConfigManager.
                for (int i = 0; i < 8; i++)
                {
                    Pet_Manager.SetPetLevel(i + 1, 1);
                }
                break;
        }

        // This switch expects the records to be written already. Each panel is looked up by name
        // and used only when it exists and is active, except Pet_Panel, which is refreshed
        // whenever it exists.
        switch (chargeId)
        {
            case ChargeID.SuperGift:
                // SuperGiftPanel.self is used without a lookup, so that instance must exist when
                // this charge succeeds.
                SuperGiftPanel.self.PaySuccess();
                break;
            case ChargeID.Coins_20000:
                GameObject tools_Panel = UIManager.instance.GetPanel("Tools_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    ToolsRelatePanel toolsRelatePanel = tools_Panel.GetComponent<ToolsRelatePanel>();
                    toolsRelatePanel.UpdateCurrencyCount();
                    toolsRelatePanel.BuyCallBack(true);
                }
                tools_Panel = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    CurrencyBuyPanel_2 panel = tools_Panel.GetComponent<CurrencyBuyPanel_2>();
                    // timeScale is restored before Invoke because Invoke's 0.8-second delay runs
                    // on scaled time and would not pass while timeScale is 0.
                    Time.timeScale = 1;
                    panel.Invoke("OnClose", 0.8F);
                    // EffectShowLogic gets true for the coin packs and false for the diamond
                    // packs.
                    panel.EffectShowLogic(true);
                }
                tools_Panel = UIManager.instance.GetPanel("Pet_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<Pet_Panel>().UpdateCoinNum();
                }

                // Flush is called on an active lottery panel after every currency pack.
                tools_Panel = UIManager.instance.GetPanel("Panel_Lottery");
                if(tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<LotteryUI>().Flush();
                }
                break;
            case ChargeID.Coins_10000:
                tools_Panel = UIManager.instance.GetPanel("Tools_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    ToolsRelatePanel toolsRelatePanel = tools_Panel.GetComponent<ToolsRelatePanel>();
                    toolsRelatePanel.UpdateCurrencyCount();
                    toolsRelatePanel.BuyCallBack(true);
                }
                // After a top-up from PublicMenuPanel, a role purchase waiting on
                // RoleRelatePanel.winNeedCost is completed. The flag is cleared first so the
                // completion runs once per flag set. Then buycost is spent in coins, the current
                // role gains one level, the role panel is notified and the cost is logged against
                // the role's item ID. RoleRelatePanel.self must exist whenever this panel is
                // active. Only Coins_10000, Diamond_200 and Diamond_120 do this.
                tools_Panel = UIManager.instance.GetPanel("PublicMenuPanel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    PublicMenuPanel publicMenuPanel = tools_Panel.GetComponent<PublicMenuPanel>();
                    if (RoleRelatePanel.self.winNeedCost)
                    {
                        int buyroleid = GameRecordUtil.GetInt("RoleID");
                        RoleRelatePanel.self.winNeedCost = false;
                        GameRecordUtil.CostCurrency(UICurrencyType.Coin, RoleRelatePanel.self.buycost);
                        GameRecordUtil.AddRoleLevel(buyroleid, 1);
                        RoleRelatePanel.self.OnPaymentResult();
                        TSingleton<LogSender>.Instance.sendCurrencyCostLog(UICurrencyType.Coin, RoleRelatePanel.self.buycost, TSingleton<ItemManager>.Instance.RoleId2ItemId(buyroleid));
                    }
                    // UpdateCurrencyCount is called after CostCurrency, so the menu reads the
                    // balance after any pending purchase has been paid.
                    publicMenuPanel.UpdateCurrencyCount();
                }
                tools_Panel = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    CurrencyBuyPanel_2 panel = tools_Panel.GetComponent<CurrencyBuyPanel_2>();
                    Time.timeScale = 1;
                    panel.Invoke("OnClose", 0.8F);
                    panel.EffectShowLogic(true);
                }
                tools_Panel = UIManager.instance.GetPanel("Pet_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<Pet_Panel>().UpdateCoinNum();
                }
                
                tools_Panel = UIManager.instance.GetPanel("Panel_Lottery");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<LotteryUI>().Flush();
                }
                break;
            case ChargeID.Diamond_300:
                tools_Panel = UIManager.instance.GetPanel("Tools_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    ToolsRelatePanel toolsRelatePanel = tools_Panel.GetComponent<ToolsRelatePanel>();
                    toolsRelatePanel.UpdateCurrencyCount();
                    toolsRelatePanel.BuyCallBack(true);
                }
                tools_Panel = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    CurrencyBuyPanel_2 panel = tools_Panel.GetComponent<CurrencyBuyPanel_2>();
                    Time.timeScale = 1;
                    panel.Invoke("OnClose", 0.8F);
                    panel.EffectShowLogic(false);
                }
                tools_Panel = UIManager.instance.GetPanel("Pet_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<Pet_Panel>().UpdateCoinNum();
                }
                
                tools_Panel = UIManager.instance.GetPanel("Panel_Lottery");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<LotteryUI>().Flush();
                }
                break;
            case ChargeID.Diamond_200:
                tools_Panel = UIManager.instance.GetPanel("Tools_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    ToolsRelatePanel toolsRelatePanel = tools_Panel.GetComponent<ToolsRelatePanel>();
                    toolsRelatePanel.UpdateCurrencyCount();
                    toolsRelatePanel.BuyCallBack(true);
                }

                tools_Panel = UIManager.instance.GetPanel("PublicMenuPanel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    PublicMenuPanel publicMenuPanel = tools_Panel.GetComponent<PublicMenuPanel>();
                    if (RoleRelatePanel.self.winNeedCost)
                    {
                        int buyroleid = GameRecordUtil.GetInt("RoleID");
                        RoleRelatePanel.self.winNeedCost = false;
                        // The diamond packs pay the pending role purchase in diamonds, while the
                        // coin pack at the same step pays in coins.
                        GameRecordUtil.CostCurrency(UICurrencyType.Diamond, RoleRelatePanel.self.buycost);
                        GameRecordUtil.AddRoleLevel(buyroleid, 1);
                        RoleRelatePanel.self.OnPaymentResult();
                        TSingleton<LogSender>.Instance.sendCurrencyCostLog(UICurrencyType.Diamond, RoleRelatePanel.self.buycost, TSingleton<ItemManager>.Instance.RoleId2ItemId(buyroleid));
                    }
                    publicMenuPanel.UpdateCurrencyCount();
                }
                
                tools_Panel = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    CurrencyBuyPanel_2 panel = tools_Panel.GetComponent<CurrencyBuyPanel_2>();
                    Time.timeScale = 1;
                    panel.Invoke("OnClose", 0.8F);
                    panel.EffectShowLogic(false);
                }
                tools_Panel = UIManager.instance.GetPanel("Pet_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<Pet_Panel>().UpdateCoinNum();
                }

               
                tools_Panel = UIManager.instance.GetPanel("Panel_Lottery");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<LotteryUI>().Flush();
                }
                break;
            case ChargeID.Diamond_120:
                tools_Panel = UIManager.instance.GetPanel("Tools_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    ToolsRelatePanel toolsRelatePanel = tools_Panel.GetComponent<ToolsRelatePanel>();
                    toolsRelatePanel.UpdateCurrencyCount();
                    toolsRelatePanel.BuyCallBack(true);
                }

                tools_Panel = UIManager.instance.GetPanel("PublicMenuPanel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    PublicMenuPanel publicMenuPanel = tools_Panel.GetComponent<PublicMenuPanel>();
                    if (RoleRelatePanel.self.winNeedCost)
                    {
                        int buyroleid = GameRecordUtil.GetInt("RoleID");
                        RoleRelatePanel.self.winNeedCost = false;
                        GameRecordUtil.CostCurrency(UICurrencyType.Diamond, RoleRelatePanel.self.buycost);
                        GameRecordUtil.AddRoleLevel(buyroleid, 1);
                        RoleRelatePanel.self.OnPaymentResult();
                        TSingleton<LogSender>.Instance.sendCurrencyCostLog(UICurrencyType.Diamond, RoleRelatePanel.self.buycost, TSingleton<ItemManager>.Instance.RoleId2ItemId(buyroleid));
                    }
                    publicMenuPanel.UpdateCurrencyCount();
                }

                // Only the 120-diamond pack also updates CurrencyBuyPanel, which is separate from
                // CurrencyBuyPanel_2.
                tools_Panel = UIManager.instance.GetPanel("CurrencyBuyPanel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    CurrencyBuyPanel panel = tools_Panel.GetComponent<CurrencyBuyPanel>();
                    panel.UpdateCount();
                }
                tools_Panel = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    CurrencyBuyPanel_2 panel = tools_Panel.GetComponent<CurrencyBuyPanel_2>();
                    Time.timeScale = 1;
                    panel.Invoke("OnClose", 0.8F);
                    panel.EffectShowLogic(false);
                }
                tools_Panel = UIManager.instance.GetPanel("Pet_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<Pet_Panel>().UpdateCoinNum();
                }

                tools_Panel = UIManager.instance.GetPanel("Panel_Lottery");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<LotteryUI>().Flush();
                }
                break;
            case ChargeID.Diamond_50:
                tools_Panel = UIManager.instance.GetPanel("Tools_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    ToolsRelatePanel toolsRelatePanel = tools_Panel.GetComponent<ToolsRelatePanel>();
                    toolsRelatePanel.UpdateCurrencyCount();
                    toolsRelatePanel.BuyCallBack(true);
                }
                tools_Panel = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    CurrencyBuyPanel_2 panel = tools_Panel.GetComponent<CurrencyBuyPanel_2>();
                    Time.timeScale = 1;
                    panel.Invoke("OnClose", 0.8F);
                    panel.EffectShowLogic(false);
                }
                tools_Panel = UIManager.instance.GetPanel("Pet_Panel");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<Pet_Panel>().UpdateCoinNum();
                }

                tools_Panel = UIManager.instance.GetPanel("Panel_Lottery");
                if (tools_Panel != null && tools_Panel.activeSelf)
                {
                    tools_Panel.GetComponent<LotteryUI>().Flush();
                }
                break;
                
            case ChargeID.LevelUnLock:
                // A level unlock writes no record in the first switch;
                // UnlockPanel.self.payCallBack handles it, so that instance must exist.
                UnlockPanel.self.payCallBack();
                break;
            case ChargeID.RoleRevive:
                // A successful revive hides DieOverPanel and then resurrects through
                // PlayerControl.self, which must exist at that point.
                UIManager.instance.HidePanel("DieOverPanel");
                PlayerControl.self.Resurrect();
                break;
            case ChargeID.Role_XD_SX:
            case ChargeID.Role_XE_JJ:
            case ChargeID.Role_XD_FBI:
            case ChargeID.Role_GTQ_TZB:
            case ChargeID.Role_GTQ:
                // Role purchases refresh the role panel with OnPaymentResult and an UpdateAll
                // message, and refresh StrongerChoosePanel2's data if that panel is active.
                GameObject role = UIManager.instance.GetPanel("Role_Panel");
                if (role != null && role.activeSelf)
                {
                    RoleRelatePanel roleRelatePanel = role.GetComponent<RoleRelatePanel>();
                    roleRelatePanel.OnPaymentResult();
                    // SendMessage reaches UpdateAll by name on the panel's GameObject, so renaming
                    // that method breaks this call only at run time.
                    roleRelatePanel.SendMessage("UpdateAll");
                }
                role = UIManager.instance.GetPanel("StrongerChoosePanel2");
                if (role != null && role.activeSelf)
                {
                    role.GetComponent<StrongerChoosePanel>().UpdateAllDatas();
                }
                break;

            case ChargeID.Gift_XD_SX:
            case ChargeID.Gift_XE_JJ:
            case ChargeID.RoleAdd2_3:
            case ChargeID.RoleAdd3_4:
            case ChargeID.RoleAdd4_5:
            case ChargeID.RoleAdd_Max:
                if (chargeId.Equals(ChargeID.RoleAdd_Max))
                {
                    GameRecordUtil.SetRoleLevel(GameRecordUtil.GetInt("RoleID"), ConfigManager.Instance.RoleMaxLevel);
                }
                else if (chargeId.Equals(ChargeID.RoleAdd2_3) || chargeId.Equals(ChargeID.RoleAdd3_4) || chargeId.Equals(ChargeID.RoleAdd4_5) || chargeId.Equals(ChargeID.RoleAdd_Max))
                {
                    GameObject obj = UIManager.instance.GetPanel("StrongerChoosePanel2");
                    if (obj != null && obj.activeSelf)
                    {
                        obj.GetComponent<StrongerChoosePanel>().OnPayHeroCallBack(true);
                    }
                    else
                    {
                        GameRecordUtil.AddRoleLevel(GameRecordUtil.GetInt("RoleID"), 1);
                    }
                }
                // All these charges then share one refresh chain over the role, tools,
                // stronger-choose, role-stronger, role-up and pet panels, and the gift charges go
                // straight to it.
                role = UIManager.instance.GetPanel("Role_Panel");
                if (role != null && role.activeSelf)
                {
                    RoleRelatePanel roleRelatePanel = role.GetComponent<RoleRelatePanel>();

                    roleRelatePanel.SendMessage("UpdateAll");
                }
                role = UIManager.instance.GetPanel("Tools_Panel");
                if (role != null && role.activeSelf)
                {
                    // ShopCreator.Instance.curFocus must be set whenever Tools_Panel is active,
                    // because OnCallBack is called on it without a check.
                    ShopCreator.Instance.curFocus.OnCallBack();
                }
                role = UIManager.instance.GetPanel("StrongerChoosePanel2");
                if (role != null && role.activeSelf)
                {
                    role.GetComponent<StrongerChoosePanel>().UpdateAllDatas();
                }
                role = UIManager.instance.GetPanel("RoleStrongerPanel");
                if (role != null && role.activeSelf)
                {
                    role.GetComponent<roleStrongerPanel>().UpdateShows();
                }
                role = UIManager.instance.GetPanel("RoleupPanel");
                if (role != null && role.activeSelf)
                {
                    // RoleupPanel receives the current role ID and its stored level minus one, so
                    // a role now at level 4 is passed 3.
                    role.GetComponent<DieUpdatePanel>().UpdateChangeData(GameRecordUtil.GetInt("RoleID"), GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) - 1);
                }
                role = UIManager.instance.GetPanel("Pet_Panel");
                // Pet_Panel is refreshed whenever it exists, active or not, through its static
                // self and not through the object that was found.
                if (role != null)
                {
                    Pet_Panel.self.UpdateAllPet();
                }
                break;
            case ChargeID.AllRoleUnlock:
                // When the tools panel is active it alone handles the unlock; otherwise the
                // mission panel and the all-unlock panel are each checked, and each active one is
                // notified.
                role = UIManager.instance.GetPanel("Tools_Panel");
                if (role != null && role.activeSelf)
                {
                    ToolsRelatePanel highscorePanel = role.GetComponent<ToolsRelatePanel>();
                    highscorePanel.AllRolesBuyCallback(true);
                    ShopCreator.Instance.curFocus.OnCallBack();
                }
                else
                {
                    role = UIManager.instance.GetPanel("Panel_MISSION_New");
                    if (role != null && role.activeSelf)
                    {
    
                        MissionPanel missionpanel = role.GetComponent<MissionPanel>();
                        missionpanel.AllRolesBuyCallback();
                    }
                    
                        role = UIManager.instance.GetPanel("RoleAllUnlockPanel");
                    if (role != null && role.activeSelf)
                    {
                        RoleAllUnLockPanel missionpanel = role.GetComponent<RoleAllUnLockPanel>();
                        missionpanel.AllRolesBuyCallback(true);
                    }
                }
                break;
            case ChargeID.Gift_Pet:
                // The pet gift refreshes the shop focus if the tools panel is open, and refreshes
                // the pet list whenever the pet panel exists.
                role = UIManager.instance.GetPanel("Tools_Panel");
                if (role != null && role.activeSelf)
                {
                    ShopCreator.Instance.curFocus.OnCallBack();
                }
                role = UIManager.instance.GetPanel("Pet_Panel");
                if (role != null)
                {
                    Pet_Panel.self.UpdateAllPet();
                }
                break;
        }
    }
}
