/*
 * Runs the death panel that offers a paid revive or a way to get stronger. Awake caches the
 * slide-in tween of the "all" child, and OnEnable uses it to replay the slide each time the panel
 * opens. OnEnable also picks the revive price, the label text, the hero animation and guide
 * visibility from saved records. The button handlers then spend currency, open purchase or upgrade
 * panels, or return to the main UI. Setting deadCostCoin in OnEnable must happen before OnRePlay
 * can charge the right amount.
 */
using UnityEngine;
public class DieOverPanel2 : MonoBehaviour 
{
    GameObject all;
    AnimationCurve curves;
    Vector3 prePos;
    Vector3 toPos;
    /// <summary>
    /// Revive prices indexed by the relive count of the current run; counts past the end reuse the
    /// last price.
    /// </summary>
    private int[] deadCostNum = new int[] { 500, 1000, 2000,2000,2000,2000, };
    public UILabel reSurver;
    // For a fresh guide
    public GameObject guideObj;
    public GameObject updateTip;
    public GameObject RelifeTip;
    public UILabel updateLab;
    /// <summary>
    /// 购买礼包
    /// </summary>
    public GameObject SuperGift;
    public GameObject[] RolesAnim;
    private int deadCostCoin = 0;
    public float comeTime = 1f;
    /// <summary>
    /// Caches the tween's from, to and curve before any OnEnable, so every opening replays the same
    /// slide.
    /// </summary>
    void Awake() 
    {
        all = transform.Find("all").gameObject;
        TweenPosition tw = all.GetComponent<TweenPosition>();
        curves = tw.animationCurve;
        prePos = tw.from;
        toPos = tw.to;
    }
	// Use this for initialization
	void Start () {
    }
    void OnEnable() 
    {
        // The same test is used in OnSuperGift: a recorded value of 100 hides the gift button and
        // blocks opening it.
        if (GameRecordUtil.GetInt("FirstPayGift") != 100) {
            SuperGift.SetActive(true);
        } else {
            SuperGift.SetActive(false);
        }
        if (GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) >= ConfigManager.Instance.RoleMaxLevel)
        {
            updateLab.text = "Stronger";
        }
        else
        {
            updateLab.text = "level up";
            if (!updateTip.activeSelf)
                updateTip.SetActive(true);
        }
        int count = TmpRecordMgr.Instance.ReliveCount;
        // The count is clamped to the last index: a ReliveCount of 0 gives 500, 1 gives 1000, and
        // 7 is clamped to index 5, which gives 2000.
        if (count + 1 > deadCostNum.Length)
        {
            count = deadCostNum.Length - 1;
        }
        deadCostCoin = deadCostNum[count];
        reSurver.text = "x" + deadCostCoin;
        // When coins can't cover the price, the label shows "x10" and the parent sprite is
        // swapped, matching the 10-diamond fallback in OnRePlay.
        if (GameRecordUtil.GetCurrency(UICurrencyType.Coin) < deadCostCoin)
        {
            reSurver.text = "x10";
            reSurver.transform.parent.GetComponent<UISprite>().spriteName = "zuanshi";
        }
        else
        {
            reSurver.transform.parent.GetComponent<UISprite>().spriteName = "jinbi";
        }
        Debug.Log("costCOin2" + deadCostCoin);
        // The panel is moved back to the start position before the tween begins, so a reopened
        // panel slides in again instead of staying where it ended.
        all.transform.localPosition = prePos;
        TweenPosition tp = TweenPosition.Begin(all, comeTime, toPos);
        tp.ResetToBeginning();
        tp.animationCurve = curves;
        tp.PlayForward();

        int roleid = GameRecordUtil.GetInt("RoleID");
        HeroKind hero = (HeroKind)roleid;
        // Hero kinds are grouped into animation slots 0, 1 and 2; any other kind keeps its raw id,
        // and if that id is past the end of RolesAnim, no animation is shown.
        if (hero == HeroKind.XiongDa || hero == HeroKind.XD_FBI || hero == HeroKind.XD_SX)
        {
            roleid = 0;
        }
        else if (hero == HeroKind.GTQ_TZB || hero == HeroKind.GuangTou)
        {
            roleid = 1;
        }
        else if (hero == HeroKind.XiongEr || hero == HeroKind.XE_JC || hero == HeroKind.XE_JJ)
        {
            roleid = 2;
        }
        for (int i = 0; i < RolesAnim.Length; i++)
        {
            if (i == roleid)
            {
                if (!RolesAnim[i].activeSelf)
                    RolesAnim[i].SetActive(true);
            }
            else
            {
                if (RolesAnim[i].activeSelf)
                    RolesAnim[i].SetActive(false);
            }
        }
        if (GameRecordUtil.IsHasRoleLevelMoreThan2())
        {
            guideObj.SetActive(false);
        }
        else
        {
            guideObj.SetActive(true);
        }

    }

	// Update is called once per frame
    void Update()
    {
        // Escape is ignored while the currency buy panel or the super gift panel is active, so
        // Back only closes this panel when it is on top.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject gomall = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
            if (gomall!= null&&gomall.activeSelf)
            {
                return;
            }
            gomall = UIManager.instance.GetPanel("Panel_SuperGift");
            if (gomall != null && gomall.activeSelf)
            {
                return;
            }
            OnClose();
        }
    }
    public void OnRePlay() 
    {
        musicManager.self.onClickBtn();
        // Coins are tried first, then 10 diamonds; if neither can be paid, a 120-diamond purchase
        // is opened and the panel stays up. RelifeTip is hidden in every case.
        if (GameRecordUtil.CostCurrency(UICurrencyType.Coin, deadCostCoin, UICurrencyType.DeadRelive))
        {
            // The panel is deactivated before Resurrect so play resumes without it.
            this.gameObject.SetActive(false);
            PlayerControl.self.Resurrect();
            PlayPanel.self.UpdateUI();
        }
        else if (GameRecordUtil.CostCurrency(UICurrencyType.Diamond, 10, UICurrencyType.DeadRelive))
        {
            this.gameObject.SetActive(false);
            PlayerControl.self.Resurrect();
            PlayPanel.self.UpdateUI();
        }
        else
        {
            GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
        }
        RelifeTip.SetActive(false);
    }
    /// <summary>
    /// 去变强
    /// </summary>
    public void GoStrong()
    {
        guideObj.SetActive(false);
        this.gameObject.SetActive(false);
        UpdateOrStrong();
    }
    public void UpdateOrStrong()
    {
        if (updateLab.text.Contains("upgrade"))
        {
            GameObject goGrade = UIManager.instance.ShowPanel("RoleupPanel", 600);
            goGrade.GetComponent<DieUpdatePanel>().preWindow = this.gameObject;
        }
        else
        {
            // Roles below the max level go to the upgrade panel; only maxed roles go on to the pet
            // or unlock offers.
            int roleid = GameRecordUtil.GetInt("RoleID");
            if (GameRecordUtil.GetRoleLevel(roleid) < ConfigManager.Instance.RoleMaxLevel)
            {
                GameObject goGrade = UIManager.instance.ShowPanel("RoleupPanel", 500);
                goGrade.GetComponent<DieUpdatePanel>().preWindow = this.gameObject;
                return;
            }

            int petsCount = Pet_Manager.GetPetUnlockNum();
            if (AldeniaSDK.Instance.IsCanShowGift())
            {
                if (!GameRecordUtil.IsRoleOpen(3) || !GameRecordUtil.IsRoleOpen(2))
                {
                    // With 8 or more pets unlocked, the unlock-all panel is always shown;
                    // otherwise it is a coin flip between that panel and the pet shop.
                    if ( (petsCount >= 8) || UnityEngine.Random.Range(0, 100) < 50)
                    {
                        GameObject go = UIManager.instance.ShowPanel("RoleAllUnlockPanel", 500);
                        go.GetComponent<RoleAllUnLockPanel>().preWindow = this.gameObject;
                    }
                    else
                    {
                        GameObject go = UIManager.instance.ShowPanel("PetBuyPanel", 600);
                        go.GetComponent<petupdatepanel>().preWindow = this.gameObject;
                    }
                    return;
                }
            }
            if (petsCount < 8)
            {
                GameObject go = UIManager.instance.ShowPanel("PetBuyPanel", 600);
                go.GetComponent<petupdatepanel>().preWindow = this.gameObject;
            }
            else
            {
                GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
                // The buy panel is looked up after BuyCurrency so it can be given this panel as
                // its preWindow; if the panel isn't found, this step is skipped.
                GameObject goBuy = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
                if (goBuy != null)
                {
                    goBuy.GetComponent<CurrencyBuyPanel_2>().preWindow = this.gameObject;
                }
            }
        }
    }
    public void OnSuperGift() {
        if (GameRecordUtil.GetInt("FirstPayGift") == 100) {
            return;
        } 
        SuperGift.SetActive(false);
        UIManager.instance.ShowPanel("Panel_SuperGift", 1100);
    }

    public void OnContinue() 
    {
        musicManager.self.onClickBtn();
        if (GameDefine.DeadContinue == PayMethod.Ad) {
            PaymentManager.Instance.StartPayment(ChargeID.RoleRevive, null, null);
        } else {
            if (GameRecordUtil.CostCurrency(UICurrencyType.Diamond, GameDefine.DeadCost, UICurrencyType.DeadRelive)) {
                PlayerControl.self.Resurrect();
            } else {
                int diamond = GameRecordUtil.GetCurrency(UICurrencyType.Diamond);
                // Picks the diamond pack: with 30 diamonds and a DeadCost of 200, 30 + 120 = 150
                // is still short, so the 200 pack is charged.
                if (diamond + 120 < GameDefine.DeadCost) {
                    PaymentManager.Instance.StartPayment(ChargeID.Diamond_200, null, null);
                } else {
                    PaymentManager.Instance.StartPayment(ChargeID.Diamond_120, null, null);
                }
            }
        }
    
    }
    public void OnClose() 
    {
        // About 60% of closes, when the SDK allows gifts, the suggestion panel is shown first and
        // ExecuteClose is registered as its hide callback, so leaving for the main UI waits until
        // that panel is dismissed.
        if (Random.value < 0.6f && AldeniaSDK.Instance.IsCanShowGift())
        {
            UIManager.instance.HidePanel("DieOver3Panel", false);
            UIManager.instance.ShowPanel("SuggestPanel", 0);
            SuggestsPanel.Instance.SetHideCall(ExecuteClose);
        }
        else
        {
            ExecuteClose();
        }
    }

    public void ExecuteClose()
    {
        musicManager.self.onClickBtn();
        UIManager.instance.Back2MainUI("Panel_MISSION_New"); // 游戏失败 退回大厅
        LogSender.Instance.sendDieLog(0);
    }
}
