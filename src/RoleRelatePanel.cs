/*
 * Drives the role-selection main panel and an upgrade popup. The saved RoleID record is 1-based,
 * while the field roleIndex is the 0-based slot into the parallel arrays animators, comeinFirst,
 * toStand and RoleName. RoleTo and the left/right clicks keep the two in step, and
 * UpdateChangeData then fills the level, life and bullet labels and switches between the buy,
 * upgrade and full-level buttons. Each time the panel is shown, OnEnable may swap the displayed
 * role, saves the choice, and starts an intro of tweens. Tween finish callbacks chain ComeOutEnd1,
 * ComeOutEnd2, ComeOutEnd3_1 and ComeOutEnd3_e, and OnDisable rewinds the tweened objects with
 * ObjInit.
 */
using UnityEngine;
using ZPStudio;
using System;
using System.Collections.Generic;
/// <summary>
/// control main UI object 
/// </summary>
public class RoleRelatePanel : MonoBehaviour
{
    /// <summary>
    /// Static handle to the live instance, assigned in Awake; OnPaymentResult reaches the weapon
    /// effect through it.
    /// </summary>
    public static RoleRelatePanel self;
    /// <summary>
    /// light show when come in
    /// </summary>
    public GameObject ComeINLight;
    /// <summary>
    /// light show when stay
    /// </summary>
    public GameObject StayLight;

    public UISprite bulletBg;
    //cost icon fo buy/up
    public UISprite CostIcon;
    /// <summary>
    /// character level
    /// </summary>
    public UILabel levelshow;
    /// <summary>
    /// character attribute
    /// </summary>
    public UILabel curLevel;
    public UILabel curLife;
    public UILabel curBullet;
    /// <summary>
    /// buy/up button lable
    /// </summary>
    public PayPoint paybtns;
    /// <summary>
    /// Shows how many levels remain, computed as RoleMaxLevel minus the current level.
    /// </summary>
    public UILabel Morelevel;
    /// <summary>
    /// chest effect
    /// </summary>
    public GameObject ToBox;

    /// <summary>
    /// superGift effect
    /// </summary>
    public GameObject ToSuperGift;
    /// <summary>
    /// UI animation info
    /// </summary>
    public AppearShow AppearEff;
    /// <summary>
    /// UI animation controller
    /// </summary>
    public AppearControl AppearConEff;
    /// <summary>
    /// weapon effect
    /// </summary>
    public GameObject weaponEff;

    /// <summary>
    /// character prefabs
    /// </summary>
    public GameObject[] Roles;
    /// <summary>
    /// character names
    /// </summary>
    [HideInInspector]
    public string[] RoleName;
    /// <summary>
    /// character name showing
    /// </summary>
    public UILabel RoleNameLabel;
    private Vector3 roleInitPos;
    private float showOffset = 0f;
    /// <summary>
    /// notice to booster
    /// </summary>
    public GameObject Guide;
    /// <summary>
    /// label showing on start button
    /// </summary>
    public UILabel startLabel;
    /// <summary>
    /// in main scene
    /// </summary>
    [HideInInspector]
    public int[] comeinFirst;
    /// <summary>
    /// stand main action
    /// </summary>
    [HideInInspector]
    public int[] toStand;
    /// <summary>
    /// main scene is loaded
    /// </summary>
    private bool isStart = false;

    /// <summary>
    /// These flags live only as long as this component, so each unlock popup is shown at most once
    /// per component instance.
    /// </summary>
    private bool isBuyXD_SX = false;//购买像冻和，章鱼的界面只弹出一次
    private bool isBuyXE_JJ = false;//购买X和恶魔二最只弹出一次
    private int updateTime = 0;
    /// <summary>
    /// character shown last time
    /// </summary>
    private bool islastEquil = false;
    private bool isChangeColor;
    /// <summary>
    /// mouse position when be clicked
    /// </summary>
    private float mouseInX = 0;
    private int roleIndex = 0;
    private int WeaponIndex = 0;

    /// <summary>
    /// cost number for role upgrade
    /// </summary>
    [HideInInspector]
    public int buycost = 0;
    /// <summary>
    /// is need diamond to buy role after fail
    /// </summary>
    public bool winNeedCost = false;
    /// <summary>
    /// role animation 
    /// </summary>
    [HideInInspector]
    public Animator[] animators;
    /// <summary>
    /// characters viewposition
    /// </summary>
    private float[] ViewposX = new float[2] { -10f, -10f };
    /// <summary>
    /// role run change time
    /// </summary>
    public float runtime = 0.7f;
    /// <summary>
    /// role turn time
    /// </summary>
    public float turntime = .2f;

    public UISprite petSprite;

    public GameObject petGuideContent;

    public UILabel petlabel;
    void Awake()
    {
        self = this;
        // RoleID is stored 1-based, so subtracting one gives the index into the role arrays.
        roleIndex = GameRecordUtil.GetInt(GameRecordKey.RoleID)-1;
        Debug.Log("Init roleID:" + roleIndex);
        // GetRoleLevel takes the 1-based id, and UpdateChangeData expects a 0-based level, so for
        // example a recorded level 3 is passed as 2.
        UpdateChangeData(roleIndex, GameRecordUtil.GetRoleLevel(roleIndex+1) - 1);
    }

    // Use this for initialization
    void Start()
    {
        // On first activation, OnEnable has already run before this line with isStart false, so
        // this Start body sets up the initial role and intro instead.
        isStart = true;
        // Guards against roleIndex being past the end of animators or pointing at an empty slot.
        if (animators.Length > roleIndex && animators[roleIndex] != null)
        {
            RoleToAnother1();
            PanelComeOutLogic();
        }
    }
    public void OnAdjustBoxPos()
    {
        // The gift entry stays visible while the FirstPayGift record is anything other than 100;
        // OnSuperGift uses the same test to refuse opening the panel.
        if (GameRecordUtil.GetInt(GameRecordKey.FirstPayGift) != 100)
        {
            if (!ToSuperGift.activeSelf)
            {
                ToSuperGift.SetActive(true);
            }
        }
        else
        {

            if (ToSuperGift.activeSelf)
            {
                ToSuperGift.SetActive(false);
            }
        }
    }
    void OnLightStay()
    {
        ComeINLight.SetActive(false);
        StayLight.SetActive(true);
    }
    /// <summary>
    /// Shows the entrance light, raises the current role's come-in flag, and after half a second
    /// swaps to the stay light through OnLightStay.
    /// </summary>
    public void OnLightComin()
    {
        ComeINLight.SetActive(true);
        if (animators[roleIndex] != null)
        {
            animators[roleIndex].SetBool(comeinFirst[roleIndex], true);
        }
        // Invoke looks the method up by name, so renaming OnLightStay would silently stop the
        // swap.
        Invoke("OnLightStay", .5f);
    }
    public void OnLightClose()
    {
        StayLight.SetActive(false);
        ComeINLight.SetActive(false);
    }
    /// <summary>
    /// Refreshes the start label and the chest and gift entries, then, on every showing after
    /// Start, may switch the displayed role before replaying the intro.
    /// </summary>
    void OnEnable()
    {
        if (startLabel != null)
        {
            startLabel.text = TmpRecordMgr.Instance.isOverNext ? "Next" : "star";
        }
        isChangeColor = true;
        int chestCount = GameRecordUtil.GetInt(GameRecordKey.ChestNum);
        OnAdjustBoxPos();
        // The chest entry shows only while at least one chest is recorded; zero or negative counts
        // hide it.
        if (chestCount <= 0)
        {
            ToBox.SetActive(false);
        }
        else
        {
            ToBox.SetActive(true);
        }

        int roleid = roleIndex;
        // isStart is false during the very first OnEnable, because Start has not yet run, so the
        // role switching below is skipped that time.
        if (isStart)
        {
            if (animators != null && animators[roleIndex] != null)
            {
                // IsRoleOpen takes a 1-based id while roleid is 0-based, so role id 4 becomes
                // index 3; the newly opened role is shown once, and this branch takes priority
                // over the next two.
                if (!isBuyXD_SX && GameRecordUtil.IsRoleOpen(4))
                {
                    roleid = 3;
                    isBuyXD_SX = true;

                }
                else if (!isBuyXE_JJ && GameRecordUtil.IsRoleOpen(8))
                {
                    roleid = 7;
                    isBuyXE_JJ = true;

                }else if (GameRecordUtil.GetTotalMissionStar() > 4)
                {
                    List<int> isnotbuyIndexs = new List<int>();
                    // The list holds 0-based indexes of locked roles (ID index+1), from index 1,
                    // since the first role is always open. Without a pick the current role stays.
                    for (int i = 1; i < ConfigManager.Instance.RoleCount; i++)
                    {
                        if (!GameRecordUtil.IsRoleOpen(i + 1))
                        {
                            isnotbuyIndexs.Add(i);
                        }
                    }
                    // Random.Range with ints excludes the upper bound, so values 0 to 50 pass,
                    // which gives 51 chances in 100 of showing a locked role; the roll is skipped
                    // while the guide is visible.
                    if (isnotbuyIndexs.Count > 0 && !Guide.activeSelf && UnityEngine.Random.Range(0, 100) <= 50)
                    {
                        roleid = isnotbuyIndexs[UnityEngine.Random.Range(0, isnotbuyIndexs.Count)];
                    }
                }
                else
                {
                    roleid = roleIndex;
                }
                // An active guide overrides every earlier choice and forces the first role.
                if (Guide.activeSelf)
                {
                    roleid = 0;
                }
                // Saves the chosen role as 1-based; RoleToAnother1 reads this record back to set
                // roleIndex, so this write must come before that call.
                GameRecordUtil.SetInt(GameRecordKey.RoleID, roleid + 1);
                PanelComeOutLogic();
                RoleToAnother1();
            }
        }
        musicManager.self.onChoseRole();
    }
    /// <summary>
    /// initial GUI animation
    /// </summary>
    void ObjInit()
    {
        if (AppearConEff.bottom != null)
        {
            (AppearConEff.bottom).transform.localPosition = AppearEff.bottom.from;
        }
        if (AppearConEff.left != null)
        {
            (AppearConEff.left).transform.localPosition = AppearEff.left.from;

        }
        if (AppearConEff.right != null)
        {
            (AppearConEff.right).transform.localPosition = AppearEff.right.from;
        }
        if (AppearConEff.Title != null)
        {
            (AppearConEff.Title).transform.localRotation = Quaternion.Euler(AppearEff.Title.from);
            TweenRotation ComRot = (AppearConEff.Title).GetComponent<TweenRotation>();
            if (ComRot != null)
            {
                ComRot.enabled = false;
            }
        }
    }
    /// <summary>
    /// All GUI come out logic
    /// </summary>
    void PanelComeOutLogic()
    {

        // Each part is tweened only when its start and end differ. After Begin, the tween is reset
        // and from/to are set explicitly, so it always starts at the configured position rather
        // than wherever the object currently sits.
        if (AppearConEff.bottom != null && AppearEff.bottom.from != AppearEff.bottom.to)
        {
            TweenPosition tempCom = TweenPosition.Begin(AppearConEff.bottom, AppearEff.outTime1, AppearEff.bottom.to);
            tempCom.ResetToBeginning();
            tempCom.from = AppearEff.bottom.from;
            tempCom.to = AppearEff.bottom.to;
            tempCom.PlayForward();
        }
        if (AppearConEff.left != null && AppearEff.left.from != AppearEff.left.to)
        {
            TweenPosition tempCom = TweenPosition.Begin(AppearConEff.left, AppearEff.outTime1, AppearEff.left.to);
            tempCom.ResetToBeginning();
            tempCom.from = AppearEff.left.from;
            tempCom.to = AppearEff.left.to;
            tempCom.PlayForward();
        }
        // Only the right-side tween registers a finish callback, so the rest of the intro chain
        // depends on this part existing and actually moving.
        if (AppearConEff.right != null && AppearEff.right.from != AppearEff.right.to)
        {
            TweenPosition tempCom = TweenPosition.Begin(AppearConEff.right, AppearEff.outTime1, AppearEff.right.to);
            tempCom.ResetToBeginning();
            tempCom.from = AppearEff.right.from;
            tempCom.to = AppearEff.right.to;
            tempCom.PlayForward();
            tempCom.eventReceiver = this.gameObject;
            tempCom.callWhenFinished = "ComeOutEnd1";
        }

    }
    /// <summary>
    /// first GUI animation is done
    /// </summary>
    public void ComeOutEnd1()
    {
        if (AppearConEff.Title != null && AppearEff.Title.from != AppearEff.Title.to)
        {
            // The title rotates over outTime2 and then triggers ComeOutEnd2.
            TweenRotation tempRote = TweenRotation.Begin(AppearConEff.Title, AppearEff.outTime2, Quaternion.Euler(AppearEff.Title.to));
            tempRote.ResetToBeginning();
            tempRote.from = AppearEff.Title.from;
            tempRote.to = AppearEff.Title.to;
            tempRote.PlayForward();
            tempRote.eventReceiver = this.gameObject;
            tempRote.callWhenFinished = "ComeOutEnd2";
        }
    }
    /// <summary>
    /// second GUI animation is done
    /// </summary>
    public void ComeOutEnd2()
    {
        if (AppearConEff.Rotate != null && AppearEff.Rotate.from != AppearEff.Rotate.to)
        {
            // Uses the saved 1-based RoleID, which OnEnable or RoleTo has already written before
            // this callback runs.
            bool isOpen = GameRecordUtil.IsRoleOpen(GameRecordUtil.GetInt(GameRecordKey.RoleID));
            GameObject obt;
            // An open role uses Rotate[1] and continues to ComeOutEnd3_1; a locked role uses
            // Rotate[0] and ends the chain at ComeOutEnd3_e.
            if (isOpen)
            {
                obt = AppearConEff.Rotate[1];
            }
            else
            {
                obt = AppearConEff.Rotate[0];
            }
            if (obt != null)
            {
                obt.SetActive(true);
                TweenRotation tempRote = TweenRotation.Begin(obt, AppearEff.outTime3, Quaternion.Euler(AppearEff.Rotate.to));
                tempRote.ResetToBeginning();
                tempRote.from = AppearEff.Rotate.from;
                tempRote.to = AppearEff.Rotate.to;
                // Setting duration after Begin replaces the outTime3 passed to Begin, so this
                // stage actually runs for outTime2.
                tempRote.duration = AppearEff.outTime2;
                tempRote.PlayForward();
                tempRote.eventReceiver = this.gameObject;
                if (isOpen)
                {
                    tempRote.callWhenFinished = "ComeOutEnd3_1";
                }
                else {
                    tempRote.callWhenFinished = "ComeOutEnd3_e";
                }
            }


        }


    }
    /// <summary>
    /// cur role show animation
    /// </summary>
    public void ComeOutEnd3_1()
    {
        if (AppearConEff.Rotate != null && AppearEff.Rotate.from != AppearEff.Rotate.to)
        {
            // Only open roles reach this stage, which spins a third object, Rotate[2], with the
            // same angles before the chain ends.
            AppearConEff.Rotate[2].SetActive(true);
            TweenRotation tempRote1 = TweenRotation.Begin(AppearConEff.Rotate[2], AppearEff.outTime3, Quaternion.Euler(AppearEff.Rotate.to));
            tempRote1.ResetToBeginning();
            tempRote1.from = AppearEff.Rotate.from;
            tempRote1.to = AppearEff.Rotate.to;
            tempRote1.PlayForward();
            tempRote1.eventReceiver = this.gameObject;
            tempRote1.callWhenFinished = "ComeOutEnd3_e";
        }
    }
    /// <summary>
    /// all of the come out animation is done
    /// </summary>
    public void ComeOutEnd3_e()
    {

    }
    /// <summary>
    /// rest role show
    /// </summary>
    void reSetRoleShow()
    {
        // Puts every role model back at x = 0 with no rotation, keeping its y and z.
        if (animators != null)
        {
            for (int i = 0; i < Roles.Length; i++)
            {
                Vector3 tmppos = Roles[i].transform.localPosition;
                tmppos.x = 0;
                Roles[i].transform.localPosition = tmppos;
                Roles[i].transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
    }
    void OnDisable()
    {
        // Rewinding on disable means the intro replays from its start the next time the panel is
        // shown.
        ObjInit();
    }
    // Update is called once per frame
    void Update()
    {
        // Escape is ignored while any of the six overlay panels is active, so those panels handle
        // Escape themselves; otherwise the shared menu goes back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject lotteryPanel = UIManager.instance.GetPanel("Panel_Lottery");
            GameObject boxOpenPanel = UIManager.instance.GetPanel("BoxOpenPanel");
            GameObject currencyBuyPanel = UIManager.instance.GetPanel("CurrencyBuyPanel");
            GameObject roleupPanel = UIManager.instance.GetPanel("RoleupPanel");
            GameObject currencyBuyPanel2 = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
            GameObject superGiftPanel = UIManager.instance.GetPanel("Panel_SuperGift");
            if ((lotteryPanel != null) && (lotteryPanel.activeSelf))
            {
                return;
            }
            if ((boxOpenPanel != null) && (boxOpenPanel.activeSelf))
            {
                return;
            }
            if ((currencyBuyPanel != null) && (currencyBuyPanel.activeSelf))
            {
                return;
            }
            if ((roleupPanel != null) && (roleupPanel.activeSelf))
            {
                return;
            }
            if ((currencyBuyPanel2 != null) && (currencyBuyPanel2.activeSelf))
            {
                return;
            }
            if ((superGiftPanel != null) && (superGiftPanel.activeSelf))
            {
                return;
            }
            PublicMenuPanel.self.OnBack();
            return;
        }
        // On a frame where Escape was pressed, these two lines are skipped because of the early
        // return.
        updateTime++;
        CheckRunInRunOut();
    }
    public void OnSuperGift()
    {
        if (GameRecordUtil.GetInt(GameRecordKey.FirstPayGift) == 100)
        {
            return;
        }
        UIManager.instance.ShowPanel("Panel_SuperGift", 1100);
    }
    /// <summary>
    /// Jumps to role id 1 and refreshes the labels for it.
    /// </summary>
    public void setToXiongda()
    {
        setToRole(1);
        UpdateAll();
    }
    /// <summary>
    /// Takes a 1-based id: it clears that role's come-in flag, saves the id, syncs roleIndex, and
    /// places the model through RoleCreator.
    /// </summary>
    private void setToRole(int nextid)
    {
        if (animators[nextid - 1] != null)
        {
            animators[nextid - 1].SetBool(comeinFirst[nextid - 1], false);
        }
        GameRecordUtil.SetInt(GameRecordKey.RoleID, nextid);
        roleIndex = nextid - 1;

        RoleCreator.Instance.OnStayPos(nextid);
    }
    void UpdateAll()
    {
        // Reads the level for the saved role id and converts it to 0-based for UpdateChangeData.
        UpdateChangeData(roleIndex, GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt(GameRecordKey.RoleID)) - 1);
    }
    public void OnlevelUp()
    {

        musicManager.self.onClickBtn();
        // Stops at the configured maximum with a tip; otherwise it opens the upgrade popup, which
        // is roleStrongerPanel below.
        if (GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt(GameRecordKey.RoleID)) >= ConfigManager.Instance.RoleMaxLevel)
        {
            UITipsShow.self.showAlertTip("max level");
            return;
        }
        UIManager.instance.ShowPanel("RoleupPanel", 1000);
    }
    public void OnlevelOver()
    {
        musicManager.self.onClickBtn();
        if (GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt(GameRecordKey.RoleID)) >= ConfigManager.Instance.RoleMaxLevel)
        {
            UITipsShow.self.showAlertTip("The current character is full!");
            return;
        }
        // Starts a single payment that raises the role straight to full level; the result arrives
        // later through OnPaymentResult.
        PaymentManager.Instance.StartPayment(ChargeID.RoleAdd_Max, null, null);
    }
    public void OnRoleBuy()
    {
        musicManager.self.onClickBtn();
        winNeedCost = false;
        HeroData heroConfig = ConfigManager.Instance.GetHeroConfig(roleIndex + 1);
        // An RMB role uses payID as the charge id, while diamond or coin roles use payID as the
        // price.
        if (heroConfig.payType == (int)UICurrencyType.RMB) {
            PaymentManager.Instance.StartPayment((ChargeID)heroConfig.payID, null, null);
        }
        else if (GameRecordUtil.CostCurrency((UICurrencyType)heroConfig.payType, heroConfig.payID, UICurrencyType.None))
        {
            // A successful currency spend raises the recorded level by one, then refreshes the
            // currency display and this panel before logging the cost.
            GameRecordUtil.AddRoleLevel(roleIndex + 1, 1);
            PublicMenuPanel.self.UpdateCurrencyCount();
            OnPaymentResult();
            LogSender.Instance.sendCurrencyCostLog((UICurrencyType)heroConfig.payType, heroConfig.payID, ItemManager.Instance.RoleId2ItemId(roleIndex + 1));
        }
        else
        {
            buycost = heroConfig.payID;
            winNeedCost = true;
            if (heroConfig.payType == (int)UICurrencyType.Diamond)
            {
                int curcost = GameRecordUtil.GetCurrency(UICurrencyType.Diamond);
                // Chooses a currency pack. For example, with 50 diamonds and a price of 200, 170
                // is less than 200, so the 200 pack is offered; with 100 diamonds, 220 is at least
                // 200, so the 120 pack is offered.
                if (curcost + 120 < heroConfig.payID)
                {
                    GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 200, true, true);
                }
                else {
                    GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
                }
                
            }
            else
            {
                // Coin shortfalls always offer the 10000 coin pack, whatever the price.
                GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, true);
            }
        }
    }
    /// <summary>
    /// Payment complete need update view
    /// </summary>
    public void OnPaymentResult()
    {
        int level = GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt(GameRecordKey.RoleID));
        Debug.Log("level:" + level);
        UpdateChangeData(roleIndex, level - 1);
        // Turning the effect off and on again restarts it even if it was already active.
        self.weaponEff.SetActive(false);
        self.weaponEff.SetActive(true);
    }
    /// <summary>
    /// after view character changed need update UI show data
    /// </summary>
    /// <param name="roleID"></param>
    /// <param name="level"></param>
    public void UpdateChangeData(int roleID, int level)
    {
        // level is 0-based and the config is keyed by 1-based level. For example, with
        // RoleMaxLevel 5 and level 2, config level 3 is read, the upgrade branch runs, and
        // Morelevel shows 2.
        HeroLevelConfig currentRole = ConfigManager.Instance.GetHeroLevelConfig(level+1);
        if (RoleName != null && RoleName.Length > roleID)
        {
            RoleNameLabel.text = RoleName[roleID];
        }
        if (currentRole != null)
        {
            // The full-level branch is tested before the open check and uses the parameter, while
            // the open check below reads the saved RoleID instead.
            if ((level+1) >= ConfigManager.Instance.RoleMaxLevel)
            {
                Morelevel.transform.parent.gameObject.SetActive(false);
                paybtns.LevelAdd.transform.parent.GetComponent<TweenScale>().enabled = false;
                paybtns.LevelAdd.transform.parent.localScale = Vector3.one;
                levelshow.text = "Lv" + currentRole.level;
                level = ConfigManager.Instance.RoleMaxLevel - 1;
                paybtns.BuyRole.gameObject.SetActive(false);
                curLevel.text = "x" + currentRole.level;
                curLife.text = "x" + currentRole.life;
                curBullet.text = "x" + currentRole.bulletSize;
                if (!paybtns.LevelAdd.gameObject.activeSelf)
                {
                    paybtns.LevelAdd.gameObject.SetActive(true);
                }
                // LevelAdd is reused here as a disabled-looking "Full level" button, with its
                // pulse tween stopped and its scale reset.
                paybtns.LevelAdd.transform.Find("Label").GetComponent<UILabel>().text = "Full level";
            }
            else if (GameRecordUtil.IsRoleOpen(GameRecordUtil.GetInt(GameRecordKey.RoleID)))
            {
                levelshow.text = "Lv" + currentRole.level;
                if (!Morelevel.transform.parent.gameObject.activeSelf)
                {
                    Morelevel.transform.parent.gameObject.SetActive(true);
                    paybtns.LevelAdd.transform.parent.GetComponent<TweenScale>().enabled = true;
                }
                paybtns.LevelAdd.transform.Find("Label").GetComponent<UILabel>().text = "upgrade";
                Morelevel.text = string.Empty + (ConfigManager.Instance.RoleMaxLevel - currentRole.level);
                curLevel.text = "x" + currentRole.level;
                curLife.text = "x" + currentRole.life;
                curBullet.text = "x" + currentRole.bulletSize;
                if (!paybtns.LevelAdd.gameObject.activeSelf)
                {
                    paybtns.LevelAdd.gameObject.SetActive(true);
                }
                paybtns.LevelAdd.enabled = true;
                paybtns.LevelFull.gameObject.SetActive(true);
                if (paybtns.BuyRole.gameObject.activeSelf)
                {
                    paybtns.BuyRole.gameObject.SetActive(false);
                }

            }
            else
            {
                CurrentRoleUnLockLogic();
            }
        }
        else if (level < 0)
        {
            // When no config exists and level is negative, the role is shown as locked; when no
            // config exists and level is zero or more, nothing on the panel changes.
            CurrentRoleUnLockLogic();
        }
    }
    /// <summary>
    /// Fills the locked view for roleIndex, not for any parameter, showing level-1 stats and the
    /// purchase price.
    /// </summary>
    private void CurrentRoleUnLockLogic()
    {
        levelshow.text = "Not unlocked";
        Morelevel.transform.parent.gameObject.SetActive(false);
        curLevel.text = "x" + 1;
        curLife.text = "x" + 1;
        // The bullet count shown for a locked role is taken from the level-1 config.
        curBullet.text = "x" + ConfigManager.Instance.GetHeroLevelConfig(1).bulletSize;
        HeroData currentRole = ConfigManager.Instance.GetHeroConfig(roleIndex + 1);
        // The price text is left empty for RMB roles; for a pay type that is none of the three,
        // the text and icon keep their previous values.
        if (currentRole.payType == (int)UICurrencyType.RMB)
        {
            paybtns.buyCost.text = string.Empty;
        }
        else if (currentRole.payType == (int)UICurrencyType.Diamond)
        {
            paybtns.buyCost.text = "  " + currentRole.payID;
        }
        else if (currentRole.payType == (int)UICurrencyType.Coin)
        {
            paybtns.buyCost.text = "  " + currentRole.payID;
        }
        // Hides both upgrade buttons and shows only the buy button.
        if (paybtns.LevelAdd.gameObject.activeSelf)
        {
            paybtns.LevelAdd.gameObject.SetActive(false);
        }
        if (paybtns.LevelFull.gameObject.activeSelf)
        {
            paybtns.LevelFull.gameObject.SetActive(false);
        }
        if (!paybtns.BuyRole.gameObject.activeSelf)
        {
            paybtns.BuyRole.gameObject.SetActive(true);
        }
        CostIcon.gameObject.SetActive(true);
        if (currentRole.payType == (int)UICurrencyType.Diamond)
        {
            CostIcon.spriteName = "zuanshi";
        }
        else if (currentRole.payType == (int)UICurrencyType.Coin)
        {
            CostIcon.spriteName = "jinbi";
        }else
        if (currentRole.payType == (int)UICurrencyType.RMB)
        {
            CostIcon.gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Runs every frame and clears the come-in and stand flags once the animator has entered those
    /// states, so each flag plays its state once instead of holding it.
    /// </summary>
    public void CheckRunInRunOut()
    {
        for(int i = 0; i < animators.Length; i++)
        {
            // Each slot of animators is read here, so this loop needs every entry to be set.
            UnityEngine.AnimatorStateInfo info = animators[i].GetCurrentAnimatorStateInfo(0);
            if (info.IsName("comeIn"))
            {
                animators[i].SetBool(comeinFirst[i], false);
            }
            if (info.IsName("stand"))
            {
                animators[i].SetBool(toStand[i], false);
            }
        }
    }
    public void RoleToAnother1()
    {
        RoleTo();
    }
    /// <summary>
    /// Re-applies the saved RoleID through setToRole, then refreshes the labels.
    /// </summary>
    public void RoleTo()
    {
        setToRole(GameRecordUtil.GetInt(GameRecordKey.RoleID));
        UpdateAll();
    }

    public void alltoOneBtn()
    {
    }
    
    public void updateHeroCloth(int id)
    {
    }
    public void petGuide()
    {
        // Puts the pet label's depth (12) above the sprite's (11) before showing the guide
        // content.
        petSprite.depth = 11;
        petlabel.depth = 12;

        petGuideContent.SetActive(true);
    }
   
    public void OnBoxOpen()
    {
        Debug.Log("开宝箱！！！");
        UIManager.instance.ShowPanel("BoxOpenPanel", 800);
        musicManager.self.onClickBtn();
    }
    /// <summary>
    /// Steps to the next id and wraps from the last back to 1. For example, with 8 roles, id 8 goes
    /// to 1.
    /// </summary>
    public void OnLeftClick()
    {
        if (animators[roleIndex] != null)
        {
            animators[roleIndex].SetBool(comeinFirst[roleIndex], false);
        }
        int next = GameRecordUtil.GetInt(GameRecordKey.RoleID);
        next++;
        // The wrap uses RoleCreator's role count, not the length of animators.
        if ((next) > RoleCreator.Instance.Roles.Count)
        {
            next = 1;
        }
        GameRecordUtil.SetInt(GameRecordKey.RoleID, next);
        roleIndex = next- 1;
        RoleCreator.Instance.updateRolePos(false);
        UpdateAll();
        musicManager.self.onChoseRole();
    }
    /// <summary>
    /// Steps to the previous id and wraps from 1 to the last; it passes true to updateRolePos where
    /// OnLeftClick passes false.
    /// </summary>
    public void OnRightClick()
    {
        if (animators[roleIndex] != null)
        {
            animators[roleIndex].SetBool(comeinFirst[roleIndex], false);
        }
        int next = GameRecordUtil.GetInt(GameRecordKey.RoleID);
        next--;
        if ((next) < 1)
        {
            next = RoleCreator.Instance.Roles.Count;
        }
        GameRecordUtil.SetInt(GameRecordKey.RoleID, next);
        roleIndex = next - 1;
        RoleCreator.Instance.updateRolePos(true);
        UpdateAll();
        // The selection sound is skipped while the logo or loading panel is active; OnLeftClick
        // has no such check.
        if (UIManager.instance.IsPanelActive("LogoMAIN") || UIManager.instance.IsPanelActive("Panel_LOADING"))
        {
            return;
        }
        musicManager.self.onChoseRole();
    }
}

/// <summary>
/// Upgrade popup: it scales in when enabled, shows current and next life, and either grants the
/// step from level 1 for free or starts a payment for later steps.
/// </summary>
public class roleStrongerPanel : MonoBehaviour
{
    /// <summary>
    /// cur props
    /// </summary>
    public RoleProperty curLife;
    /// <summary>
    /// up role props
    /// </summary>
    public RoleProperty nextLife;

    private GameObject all;
    /// <summary>
    /// Show update info
    /// </summary>
    public UILabel update;
    public UILabel updatefill;
    void Awake()
    {
        // The child named "all" must exist, because OnEnable scales it at once.
        all = transform.Find("all").gameObject;
    }
    void OnEnable()
    {
        // Starts from 10% scale and tweens to full size in a quarter second each time the popup
        // opens.
        all.transform.localScale = 0.1f * Vector3.one;
        TweenScale.Begin(all, 0.25f, Vector3.one);
        UpdateShows();
    }
    void Update()
    {
        // Escape closes the popup unless the second currency-buy panel is open on top of it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject currencyBuyPanel = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
            if ((currencyBuyPanel != null) && (currencyBuyPanel.activeSelf))
            {
                return;
            }
                OnClose();
            return;
        }
    }
    /// <summary>
    /// data and info show
    /// </summary>
    public void UpdateShows()
    {
        int curLevel = GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt(GameRecordKey.RoleID));
        ComFunction.self.ChangeImgName(curLife.lives, curLevel,"aixin","aixin01", false);
        // The next level is capped at the maximum. For example, with maximum 5, level 3 shows 4,
        // and level 5 shows 5 with the "max level" texts.
        bool isMax = ((curLevel + 1) > ConfigManager.Instance.RoleMaxLevel);
        int showLevel = isMax ? ConfigManager.Instance.RoleMaxLevel : (curLevel + 1);
        ComFunction.self.ChangeImgName(nextLife.lives, showLevel, "aixin", "aixin01", false);
        if (isMax)
        {
            update.text = "max level";
            updatefill.text = "Full level";
        }
        else
        {
            update.text = "level up";
            updatefill.text = "Full level of character";
        }
    }
    /// <summary>
    /// role upgrade
    /// </summary>
    public void OnUpdate()
    {
        musicManager.self.onClickBtn();
        int roleid = GameRecordUtil.GetInt(GameRecordKey.RoleID);
        int currentlevel = GameRecordUtil.GetRoleLevel(roleid);
        // Stops with a tip at the maximum, before any free step or payment.
        if (currentlevel >= ConfigManager.Instance.RoleMaxLevel)
        {
            UITipsShow.self.showAlertTip("max level");
            return;
        }
        // Going from level 1 to level 2 is free and refreshes the popup immediately.
        if (currentlevel == 1)
        {
            GameRecordUtil.AddRoleLevel(roleid, 1);
            UpdateShows();
            return;
        }
        // The charge id is derived from the level: level 2 gives 9 and level 3 gives 10, and the
        // new level arrives through the payment flow.
        PaymentManager.Instance.StartPayment((ChargeID)(9 + (currentlevel - 2)), null, null);
    }
    /// <summary>
    /// buy max role level
    /// </summary>
    public void OnAllUpdate()
    {
        musicManager.self.onClickBtn();
        if (GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt(GameRecordKey.RoleID))
                            >= ConfigManager.Instance.RoleMaxLevel)
        {
            UITipsShow.self.showAlertTip("The current character is full!");
            return;
        }
        // Buys all remaining levels in one payment.
        PaymentManager.Instance.StartPayment(ChargeID.RoleAdd_Max, null, null);
    }
    /// <summary>
    /// close goods
    /// </summary>
    public void OnClose()
    {
        // StrongerChoosePanel2 must exist and carry a StrongerChoosePanel, whose data is refreshed
        // before this popup hides.
        UIManager.instance.GetPanel("StrongerChoosePanel2").GetComponent<StrongerChoosePanel>().UpdateAllDatas();
        base.gameObject.SetActive(false);
    }
}
