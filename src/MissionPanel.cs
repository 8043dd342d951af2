/*
 * Drives the paged level-selection screen. It is a horizontally scrolled panel in which each page
 * is one group of missions, with arrows, indicator dots, per-page glow effects, diamond eggs and a
 * pop-up offering to unlock every role. Pages move by changing the target of a SpringPanel, and
 * the page index levelID is recomputed from that target divided by the clip width. Each frame
 * Update shows or hides eggs by their on-screen x and, once the scroll stops, adopts the settled
 * page. On enable, a group's full-star state is compared with the snapshot taken at the last
 * disable; if the group has just been completed, its egg opens so the diamonds can be claimed.
 */
using System;
using UnityEngine;
using ZPStudio;
/// <summary>
/// 关卡面板
/// </summary>
public class MissionPanel : MonoBehaviour
{
    public UISprite Physical;               //体力UI

    [HideInInspector]
    public string[] levelManage;                       //配置

    [HideInInspector]
    public int[] DiamontCount;                          //礼品显示蛋中钻石数量

    /// <summary>
    /// One glow object per page; when levelID changes, the old one is switched off and the new one
    /// on.
    /// </summary>
    public GameObject[] LevelEffects;                   //每张图片对应的特效光圈

    /// <summary>
    /// Set in Awake so other code can reach the panel through MissionPanel.self.
    /// </summary>
    public static MissionPanel self;

    public GameObject missionStarPrefab;
    public GameObject missionLockPrefab;

    public UILabel starLabel;
    private GameObject PrePanel;

    public UIScrollView levelScroll;

    [HideInInspector]
    public GameObject[] eggs;
    [HideInInspector]
    public GameObject[] PetOpen;
    [HideInInspector]
    public Vector3[] eggsP;
    /// <summary>
    /// Each egg's x in scroll-parent space, summed in Start from its own, its parent's and its
    /// grandparent's local x; adding the scroll's current x gives its on-screen x.
    /// </summary>
    private float[] eggsPos;
    public float EggMoveTime = 1f;

    public UISprite[] PointShow;

    /// <summary>
    /// Visible x range, computed in Start as the scroll's starting x plus or minus half the clip
    /// width; with x 0 and width 1280 it is -640 to 640.
    /// </summary>
    private float ShowMindis;
    private float ShowMaxdis;
    private float Viewwidth;

    /// <summary>
    /// Two scroll x samples written alternately each frame; equal values mean the scroll did not
    /// move. The unequal start values keep the first frames from counting as settled.
    /// </summary>
    private float[] viewpos = new float[2] { 0.1f, 0 };

    [HideInInspector]
    public MissionItem[] LevelList;
    [HideInInspector]
    public MissionStar curStar;

    TweenPosition TP;
    AnimationCurve animCurv;

    /// <summary>
    /// Index into LevelList whose PlayEffect was last switched on, so it can be switched off when
    /// the unlock point changes or the scroll moves.
    /// </summary>
    private int preMax;



    public AppearShow_Miss AppearEff;
    public AppearControl_Miss AppearConEff;

    public int showEggTimes = 0;
    public int eggStartIndex;
    public int eggEndIndex;

    int getEggID;

    /// <summary>
    /// Snapshot of updateThroughGift(levelID), refreshed on page changes and in OnDisable; OnEnable
    /// compares against it to detect a newly completed group.
    /// </summary>
    public bool isBigLevelComp;//大关卡完成，及拥有神兽
    /// <summary>
    /// Invoked with no arguments on every enable, after the egg check and before the entry tweens.
    /// </summary>
    public event Action curlevelItem;
    public GameObject EffOPenBg;                //开蛋领取礼包特效背景
    public UILabel EffOPenGiftCount;            //特效中获取蛋蛋处

    public GameObject EffOPenGetbtn;

    public int levelID;
    /// <summary>
    /// Frame counter that chooses which viewpos slot receives the new sample.
    /// </summary>
    int tempcount;
    bool isLastEqu = false;
    /// <summary>
    /// Spring that pans levelScroll; its target x is the page position (0, -width, -2*width, ...)
    /// that every paging method reads and writes.
    /// </summary>
    private SpringPanel sp;

    public int BuyRoleShowCount = 2;
    public GameObject RolesBuyObj;
    /// <summary>
    /// Times the role pop-up has been shown; it is reset only in Awake, so the BuyRoleShowCount cap
    /// holds for this object's lifetime.
    /// </summary>
    private int BuyShowAlready = 0;
    public GameObject RolesBtn;
    /// <summary>
    /// Stays true unless BuyRolesLogic finds a locked role; PayAllHerosLevelUp then shows a tip
    /// instead of starting a payment.
    /// </summary>
    bool isAllRoleBuy = true;
    public GameObject[] leftOrRight;
    bool isOK = true;

    void Awake()
    {
        showEggTimes = 0;
        BuyShowAlready = 0;
        self = this;
        leftOrRight[0].SetActive(false);
        leftOrRight[1].SetActive(true);
        // The curve of the center's tween is kept and reused for the center slide in MoveEnd1.
        TP = AppearConEff.center.GetComponent<TweenPosition>();
        animCurv = TP.animationCurve;

        for (int i = 0; i < eggs.Length; i++)
        {
            UILabel lable = eggs[i].GetComponentInChildren<UILabel>();
            if (lable != null)
            {
                lable.text = "X" + DiamontCount[i];
            }

        }

        // A SpringPanel added here starts out targeting the current position, so sp.target matches
        // where the scroll already is before any page move.
        sp = levelScroll.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = levelScroll.gameObject.AddComponent<SpringPanel>();
            sp.target = levelScroll.transform.localPosition;
        }
    }
    /// <summary>
    /// BuyRolesLogic and EnableUpdate both read isBigLevelComp as OnDisable left it, so they must
    /// run before anything refreshes it.
    /// </summary>
    void OnEnable()
    {
        BuyRolesLogic();
        starLabel.text = "" + GameRecordUtil.GetTotalMissionStar();

        // Resetting the settle detector keeps samples from before the disable from counting as a
        // still scroll.
        tempcount = 0;
        isLastEqu = false;
        EnableUpdate();

        if (curlevelItem != null)
        {
            curlevelItem();
        }
        PanelComeoutLogic();
        updateMaxLevel(true);

    }

    /// <summary>
    /// Keeps the play effect on the item of the highest unlocked mission. With isShow false, it
    /// only hides the effect at preMax, which happens while scrolling. With true, it moves the
    /// effect to the current unlock point and records it in preMax.
    /// </summary>
    public void updateMaxLevel(bool isShow = true)
    {
        if (isShow == false)
        {
            if (LevelList != null && LevelList.Length > preMax)
            {
                if (LevelList[preMax] != null)
                {
                    if (LevelList[preMax].PlayEffect != null && LevelList[preMax].PlayEffect.activeSelf)
                    {
                        LevelList[preMax].PlayEffect.SetActive(false);
                    }
                }
            }
        }
        else
        {
            int unlokedMaxLevel = ItemManager.GetMaxUnLockLevel();
            // The unlock level is 1-based and LevelList is 0-based, so a maximum level of 5 maps
            // to LevelList[4].
            unlokedMaxLevel -= 1;
            if (preMax != unlokedMaxLevel)
            {
                if (LevelList != null && LevelList.Length > preMax)
                {
                    if (LevelList[preMax] != null)
                    {
                        if (LevelList[preMax].PlayEffect != null && LevelList[preMax].PlayEffect.activeSelf)
                        {
                            LevelList[preMax].PlayEffect.SetActive(false);
                        }
                    }
                }
                if (LevelList != null && LevelList.Length > unlokedMaxLevel)
                {
                    if (LevelList[unlokedMaxLevel] != null)
                    {
                        if (LevelList[unlokedMaxLevel].PlayEffect != null && !LevelList[unlokedMaxLevel].PlayEffect.activeSelf)
                        {
                            // Clearing before activation restarts the particles from empty instead
                            // of resuming old ones.
                            LevelList[unlokedMaxLevel].PlayEffect.GetComponent<ParticleSystem>().Clear();
                            LevelList[unlokedMaxLevel].PlayEffect.SetActive(true);
                        }
                    }
                }

            }
            else
            {
                // The unlock point is unchanged: switch its effect back on after a scroll hid it.
                if (LevelList != null && LevelList.Length > unlokedMaxLevel)
                {
                    if (LevelList[unlokedMaxLevel] != null)
                    {
                        if (LevelList[unlokedMaxLevel].PlayEffect != null && !LevelList[unlokedMaxLevel].PlayEffect.activeSelf)
                        {
                            LevelList[unlokedMaxLevel].PlayEffect.GetComponent<ParticleSystem>().Clear();
                            LevelList[unlokedMaxLevel].PlayEffect.SetActive(true);
                        }
                    }
                }

            }
            preMax = unlokedMaxLevel;
        }
    }
    /// <summary>
    /// Puts the animated parts at their tween start so the entry animation replays from the
    /// beginning on every enable.
    /// </summary>
    private void ObjInit()
    {
        if (AppearConEff.top != null)
            AppearConEff.top.transform.localPosition = AppearEff.top.from;

        if (AppearConEff.left != null)
            AppearConEff.left.transform.localPosition = AppearEff.left.from;

        if (AppearConEff.title != null)
            AppearConEff.title.transform.localRotation = Quaternion.Euler(AppearEff.title.from);
    }
    /// <summary>
    /// The left, title and top tweens start together over outTime1, and the center waits for the
    /// top tween via MoveEnd1. A tween whose from and to are equal is skipped.
    /// </summary>
    void PanelComeoutLogic()
    {
        ObjInit();

        if (AppearConEff.left != null && AppearEff.left.from != AppearEff.left.to)
        {
            TweenPosition tween = TweenPosition.Begin(AppearConEff.left, AppearEff.outTime1, AppearEff.left.to);
            tween.from = AppearEff.left.from;
            tween.to = AppearEff.left.to;
            tween.PlayForward();
        }
        if (AppearConEff.title != null && AppearEff.title.from != AppearEff.title.to)
        {
            TweenRotation tween = TweenRotation.Begin(AppearConEff.title, AppearEff.outTime1, Quaternion.Euler(AppearEff.title.to));
            tween.from = AppearEff.title.from;
            tween.to = AppearEff.title.to;
            tween.PlayForward();
        }
        if (AppearConEff.top != null && AppearEff.top.from != AppearEff.top.to)
        {
            TweenPosition tween = TweenPosition.Begin(AppearConEff.top, AppearEff.outTime1, AppearEff.top.to);
            tween.from = AppearEff.top.from;
            tween.to = AppearEff.top.to;
            tween.PlayForward();
            // The top tween calls MoveEnd1 when it ends; without it, MoveEnd1 runs at once.
            tween.callWhenFinished = "MoveEnd1";
            // The callback is found by method name on this object, so renaming MoveEnd1, MoveEnd_e
            // or OpenEggsEff breaks the chain without a compile error.
            tween.eventReceiver = gameObject;
        }
        else
        {
            MoveEnd1();
        }
    }

    /// <summary>
    /// Second stage: slides the center from its start using the curve kept in Awake, over outTime2.
    /// Scrolling is disabled while it runs so a drag cannot fight the tween; MoveEnd_e turns it
    /// back on.
    /// </summary>
    public void MoveEnd1()
    {
        if (AppearConEff.center != null && AppearEff.center.from != AppearEff.center.to)
        {
            AppearConEff.center.transform.localPosition = AppearEff.center.from;
            TweenPosition tween = TweenPosition.Begin(AppearConEff.center, AppearEff.outTime2, AppearEff.center.to);
            tween.animationCurve = animCurv;
            tween.from = AppearEff.center.from;
            tween.to = AppearEff.center.to;
            tween.PlayForward();
            levelScroll.enabled = false;
            tween.callWhenFinished = "MoveEnd_e";
            tween.eventReceiver = gameObject;
        }
    }

    public void MoveEnd_e()
    {
        levelScroll.enabled = true;

    }
    /// <summary>
    /// Hides a page's pet marker only when its group is full-star and the pet was recorded as
    /// shown; every other marker is shown. It then closes the egg-open overlay, and it needs a
    /// PetOpen entry for every configured group.
    /// </summary>
    public void getPetShow()
    {
        int count = ConfigManager.Instance.GetGameLevelsConfig().Count;

        for (int i = 0; i < count; i++)
        {
            if (updateThroughGift(i) && GameRecordUtil.GetPetShow(i))
            {
                PetOpen[i].SetActive(false);
            }
            else
            {
                PetOpen[i].SetActive(true);
            }

        }
        EffOPenBg.SetActive(false);
        EffOPenGiftCount.transform.parent.gameObject.SetActive(false);
        EffOPenGetbtn.SetActive(false);


    }

    /// <summary>
    /// Opens the current page's egg when three things hold: its group was incomplete at the last
    /// disable, its pet marker is still shown, and the group is now full-star.
    /// </summary>
    private void EnableUpdate()
    {
        if (PetOpen != null && PetOpen.Length > levelID && PetOpen[levelID].gameObject.activeSelf == true && isBigLevelComp == false
             && updateThroughGift(levelID))
        {
            EffOPenGiftCount.text = "" + DiamontCount[levelID];
            EffOPenGiftCount.transform.parent.gameObject.SetActive(true);
            eggs[levelID].SetActive(false);//每6关出现一个蛋，开出现后，关闭该蛋。
            PetOpen[levelID].SetActive(false); //关闭宠物，下次进来如果GameRecordUtil.GetPetShow（y）则，PetOpen[y].setactive(false);
            TweenScale ts = EffOPenGiftCount.transform.parent.GetComponent<TweenScale>();//播放开蛋动画，一个被动画完成，才可领取钻石
            ts.ResetToBeginning();
            ts.duration = EggMoveTime;
            ts.PlayForward();
            ts.callWhenFinished = "OpenEggsEff";
            ts.eventReceiver = this.gameObject;
            EffOPenBg.SetActive(true);
            EffOPenGetbtn.SetActive(false);
            GameRecordUtil.SetPetShow(levelID);//保存宠物已开启状态（存一个整数，代表宠物编号，若宠物刚解锁，但未开蛋，则退出该界面。则已开启宠物设置为编号7，下次进来若是编号7则设置PetOpen[6].(false);关闭宠物）

            if (levelID == 7 && PetOpen[6].activeSelf == false)
            {
                getEggID = 7;
            }
            else
            {
                getEggID = levelID;
            }
            // Scrolls to the page whose egg is opening.
            self.NextPage(self.levelID);
        }
        curStar = null;
    }
    public void OnClickGetEggs()//Btnget事件
    {
        // The label holds the bare number written by EnableUpdate, so parsing it credits that
        // page's DiamontCount value.
        GameRecordUtil.AddCurrency(UICurrencyType.Diamond, int.Parse(EffOPenGiftCount.text));
        // Restores the egg to the position captured in Start and to its tween's end scale.
        eggs[levelID].transform.localPosition = eggsP[levelID];
        eggs[levelID].transform.localScale = eggs[levelID].GetComponent<TweenScale>().to;
        eggs[getEggID].SetActive(false);
        PetOpen[getEggID].SetActive(false);
        EffOPenBg.SetActive(false);
        EffOPenGiftCount.transform.parent.gameObject.SetActive(false);
        EffOPenGetbtn.SetActive(false);
        // Then moves one page right, unless levelID is 7 or more.
        if (levelID < 7)
        {
            self.NextPage(levelID + 1);
        }

    }

    void OnDisable()
    {
        // Snapshot for the next OnEnable: if the group becomes full-star in between, EnableUpdate
        // opens its egg.
        isBigLevelComp = updateThroughGift(levelID);
        petGuide = false;
        // Snaps the scroll onto its spring target. NGUI scrolls by moving the panel and offsetting
        // its clip the opposite way, so clipOffset.x becomes -target.x; a target of -1280 gives an
        // offset of 1280.
        if (sp.target != levelScroll.transform.localPosition)
        {
            levelScroll.transform.localPosition = sp.target;
            UIPanel up = levelScroll.GetComponent<UIPanel>();
            Vector2 temp = up.clipOffset;
            temp.x = (-sp.target.x);
            up.clipOffset = temp;
        }
    }

    /// <summary>
    /// Returns the group index whose range start+1..start+count holds missionId; with "6-0","6-6",
    /// mission 7 gives 1. Unmatched ids and a missing config both give 0.
    /// </summary>
    public int GetWordID(int missionId)
    {
        for (int i = 0; levelManage != null && i < levelManage.Length; i++)
        {
            string[] s = levelManage[i].Split('-');
            int start = int.Parse(s[1]);
            int end = start + int.Parse(s[0]);

            if (missionId > start && missionId <= end)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// True when every mission in group leveld has at least its configured star count, and false
    /// for an index past the config. Missions are 1-based, so "6-6" checks 7 through 12. A count of
    /// 0 yields true.
    /// </summary>
    public bool updateThroughGift(int leveld)
    {
        bool isOK = true;
        if (levelManage == null || levelManage.Length <= leveld)
        {
            return false;
        }
        string[] s = levelManage[leveld].Split('-');
        int count = int.Parse(s[0]);
        int start = int.Parse(s[1]);
        int end = start + count;
        for (int i = start; i < end; i++)
        {
            if (GameRecordUtil.GetMissionStar(i + 1) < ConfigManager.Instance.GetLevelConfig(i + 1).star)
            {
                isOK = false;
                break;
            }
        }
        return isOK;
    }

    /// <summary>
    /// Called by name when the egg's scale tween ends; the reward cannot be claimed until then.
    /// </summary>
    private void OpenEggsEff()//动画结束后用以标志蛋在打开
    {
        EffOPenGetbtn.SetActive(true);
    }

    void Start()
    {
        ShowMindis = levelScroll.transform.localPosition.x - levelScroll.panel.baseClipRegion.z / 2;
        ShowMaxdis = levelScroll.transform.localPosition.x + levelScroll.panel.baseClipRegion.z / 2;
        Viewwidth = levelScroll.panel.baseClipRegion.z;
        Debug.Log("minDis:" + ShowMindis + "   MaxDIs:" + ShowMaxdis);
        eggsPos = new float[eggs.Length];
        eggsP = new Vector3[eggs.Length];
        for (int i = 0; i < eggs.Length; i++)
        {
            // eggsP keeps the original local position for OnClickGetEggs to restore.
            eggsP[i] = eggs[i].transform.localPosition;
            eggsPos[i] = eggs[i].transform.localPosition.x + eggs[i].transform.parent.localPosition.x +
                eggs[i].transform.parent.parent.localPosition.x;
        }
        updateMaxLevel(true);
    }
    void Update()
    {
        // Escape does nothing here while any of the panels checked below is active.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject panel = UIManager.instance.GetPanel("StrongerChoosePanel2");
            if (panel != null && panel.activeSelf)
            {
                return;
            }
            panel = UIManager.instance.GetPanel("StrongerTipsPanel2");
            if (panel != null && panel.activeSelf)
            {
                return;
            }

            panel = UIManager.instance.GetPanel("RoleupPanel");
            if (panel != null && panel.activeSelf)
            {
                return;
            }

            panel = UIManager.instance.GetPanel("RoleAllUnlockPanel");
            if (panel != null && panel.activeSelf)
            {
                return;
            }
            panel = UIManager.instance.GetPanel("PetBuyPanel");
            if (panel != null && panel.activeSelf)
            {
                return;
            }

            panel = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
            if (panel != null && panel.activeSelf)
            {
                return;
            }

            GameObject unlockPanel = UIManager.instance.GetPanel("Panel_UNLOCK");
            GameObject Currency = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
            // With the unlock or currency panel open, Escape is ignored but this frame's updates
            // still run.
            if ((unlockPanel != null && unlockPanel.activeSelf) || (Currency != null && Currency.activeSelf))
            {

            }
            else
            {
                // Escape closes the role pop-up first, then claims an opened egg, and otherwise
                // leaves the panel; the return skips this frame's updates.
                if (RolesBuyObj.activeSelf)
                {
                    RolesBuyObj.SetActive(false);
                }
                else if (EffOPenGetbtn.activeSelf)
                {
                    OnClickGetEggs();
                }
                else
                {
                    OnBack();
                }
                return;
            }

        }

        updateAllEggsShow();

        // The left arrow is hidden on the first page and the right arrow on the last, with the
        // page count taken as eggs.Length.
        if (levelID == 0)
        {
            if (leftOrRight[0].activeSelf)
            {
                leftOrRight[0].SetActive(false);
            }
        }
        else
        {
            if (!leftOrRight[0].activeSelf)
            {
                leftOrRight[0].SetActive(true);
            }
        }

        if (levelID == (eggs.Length - 1))
        {
            if (leftOrRight[1].activeSelf)
            {
                leftOrRight[1].SetActive(false);
            }
        }
        else
        {
            if (!leftOrRight[1].activeSelf)
            {
                leftOrRight[1].SetActive(true);
            }
        }

        updateAllPoint(levelID);
    }


    /// <summary>
    /// Overwrites both samples used by the settle test in updateAllEggsShow.
    /// </summary>
    public void setviewpos(float x1, float x2)
    {
        viewpos[0] = x1;
        viewpos[1] = x2;
    }
    private void updateAllEggsShow()
    {
        // Frozen while the egg-open overlay is up. Otherwise an egg is shown only inside the
        // visible range and only while its pet marker is active.
        if (EffOPenBg.activeSelf)
        {
            return;
        }
        tempcount++;
        for (int i = 0; i < eggs.Length; i++)
        {
            float dis = eggsPos[i] + levelScroll.transform.localPosition.x;

            if (dis < ShowMaxdis && dis > ShowMindis)
            {
                if (!eggs[i].activeSelf && PetOpen[i].activeSelf)
                {
                    eggs[i].SetActive(true);
                }
            }
            else
            {
                if (eggs[i].activeSelf)
                {
                    eggs[i].SetActive(false);
                }
            }
        }
        // The page the spring is heading to; truncation toward zero means a target of -1900 with
        // width 1280 gives page 1.
        int tempid = Mathf.Abs((int)(sp.target.x / Viewwidth));
        // isLastEqu ends up false only when the previous two samples matched. The page is adopted
        // when that held and the new sample matches as well, meaning the scroll stayed still
        // across three frames.
        isLastEqu = true;
        if (viewpos[0] == viewpos[1])//上次移动结束
        {
            isLastEqu = false;
        }

        viewpos[tempcount % 2] = levelScroll.transform.localPosition.x;
        if (!isLastEqu && (viewpos[0] == viewpos[1]) && levelID != tempid)
        {
            Debug.Log("cur" + tempid + "        pre" + levelID);
            LevelEffects[levelID].SetActive(false);
            levelID = tempid;
            LevelEffects[levelID].SetActive(true);
            isBigLevelComp = updateThroughGift(levelID);

            if (levelID == 0)
            {
                if (leftOrRight[0].activeSelf)
                {
                    leftOrRight[0].SetActive(false);
                }
            }
            else
            {
                if (!leftOrRight[0].activeSelf)
                {
                    leftOrRight[0].SetActive(true);
                }
            }

            if (levelID == (eggs.Length - 1))
            {
                if (leftOrRight[1].activeSelf)
                {
                    leftOrRight[1].SetActive(false);
                }
            }
            else
            {
                if (!leftOrRight[1].activeSelf)
                {
                    leftOrRight[1].SetActive(true);
                }
            }
        }
        // While the scroll moves the unlock effect is hidden, and once it is still the effect is
        // shown again.
        if ((viewpos[0] == viewpos[1]))
        {
            updateMaxLevel(true);
        }
        else
        {
            updateMaxLevel(false);
        }

    }


    /// <summary>
    /// Gives dot id one sprite and every other dot the other, resizing a dot only when its sprite
    /// actually changes.
    /// </summary>
    private void updateAllPoint(int id)
    {
        for (int i = 0; i < PointShow.Length; i++)
        {
            if (i == id)
            {
                if (!PointShow[i].spriteName.Equals("lvsediandian"))
                {
                    PointShow[i].spriteName = "lvsediandian";
                    PointShow[i].MakePixelPerfect();
                }
                continue;
            }

            if (!PointShow[i].spriteName.Equals("kongdiandian"))
            {
                PointShow[i].spriteName = "kongdiandian";
                PointShow[i].MakePixelPerfect();
            }
        }

    }

    public void BuyRolesLogic()
    {
        // Skips the pop-up when the current group has just become full-star, the same case in
        // which EnableUpdate opens an egg.
        if (!isBigLevelComp && updateThroughGift(levelID))
        {
            return;
        }
        // Shown at most BuyRoleShowCount times, and only while the SDK allows gifts and the shared
        // CanPopBuyRoleUI flag is set; showing it clears that flag.
        if (AldeniaSDK.Instance.IsCanShowGift() == true && TmpRecordMgr.Instance.CanPopBuyRoleUI == true && BuyShowAlready < BuyRoleShowCount)
        {
            isAllRoleBuy = true;
            // Roles are checked by 1-based id. The first locked one opens the pop-up, whose parent
            // grows from 0.15 to full scale over 0.5 seconds.
            for (int i = 0; i < ConfigManager.Instance.RoleCount; i++)
            {
                if (!GameRecordUtil.IsRoleOpen(i + 1))
                {
                    isAllRoleBuy = false;
                    BuyShowAlready++;
                    RolesBuyObj.SetActive(true);
                    RolesBuyObj.transform.parent.localScale = 0.15f * Vector3.one;
                    TweenScale.Begin(RolesBuyObj.transform.parent.gameObject, 0.5f, Vector3.one);
                    TmpRecordMgr.Instance.CanPopBuyRoleUI = false;
                    break;
                }
            }
        }
    }

    public void RolesBuyCancle()
    {
        musicManager.self.onClickBtn();
        RolesBuyObj.SetActive(false);
    }

    public void PayAllHerosLevelUp()
    {
        musicManager.self.onClickBtn();
        if (isAllRoleBuy)
        {
            UITipsShow.self.showAlertTip("All characters are unlocked!");
            return;
        }
        PaymentManager.Instance.StartPayment(ChargeID.AllRoleUnlock, null, null);
    }

    /// <summary>
    /// Marks every role as bought so a repeat press only shows the tip, then closes the pop-up.
    /// </summary>
    public void AllRolesBuyCallback()
    {
        isAllRoleBuy = true;
        RolesBuyCancle();

    }

    public void SetPrePanel(GameObject obj)
    {
        PrePanel = obj;
    }

    /// <summary>
    /// Moves one page by the clip width in the direction given by the pressed object's name.
    /// levelID is then recomputed from the new target at once, without waiting for the scroll to
    /// settle.
    /// </summary>
    public void OnleftOrRight(GameObject obj)
    {
        musicManager.self.onClickBtn();
        float width = levelScroll.panel.baseClipRegion.z;
        switch (obj.name)
        {
            case "onLeft":
                if (levelID == 0)
                {
                    Debug.Log("Current minimum!");
                    return;
                }
                Vector3 leftTarget = sp.target;
                // Target 0 is the first page. A move from -width lands there, so the left arrow is
                // hidden.
                if (leftTarget.x >= 0)
                {
                    Debug.Log("当前已到最小！");
                    leftOrRight[0].SetActive(false);
                    return;
                }
                if (leftTarget.x == -width)
                {
                    leftOrRight[0].SetActive(false);
                }
                leftTarget.x += width;
                sp.target = leftTarget;
                sp.enabled = true;
                if (!leftOrRight[1].activeSelf)
                {
                    leftOrRight[1].SetActive(true);
                }
                isOK = true;
                break;
            case "onRight":
                int count = ConfigManager.Instance.GetGameLevelsConfig().Count;
                if (levelID == count - 1)
                {
                    Debug.Log("当前已到最大！");
                    return;
                }
                Vector3 rightTarget = sp.target;
                // The last page sits at -(count-1)*width; with 8 groups and width 1280 that is
                // -8960, and a move from -7680 reaches it and hides the right arrow.
                if (rightTarget.x <= -(count - 1) * width)
                {
                    Debug.Log("当前已到最大！");
                    leftOrRight[1].SetActive(false);
                    return;
                }
                if (rightTarget.x == -(count - 2) * width)
                {
                    leftOrRight[1].SetActive(false);
                }
                rightTarget.x -= width;
                sp.target = rightTarget;
                sp.enabled = true;
                if (!leftOrRight[0].activeSelf)
                {
                    leftOrRight[0].SetActive(true);
                }
                isOK = true;
                break;
            default:
                isOK = true;
                break;
        }
        LevelEffects[levelID].SetActive(false);
        levelID = Mathf.Abs((int)(sp.target.x / Viewwidth));
        LevelEffects[levelID].SetActive(true);
        isBigLevelComp = updateThroughGift(levelID);
        Debug.Log("LevelID:" + levelID);
        for (int i = 0; i < PointShow.Length; i++)
        {
            if (i == levelID)
            {
                if (!PointShow[i].spriteName.Equals("lvsediandian"))
                {
                    PointShow[i].spriteName = "lvsediandian";
                    PointShow[i].MakePixelPerfect();
                }
                continue;
            }

            if (!PointShow[i].spriteName.Equals("kongdiandian"))
            {
                PointShow[i].spriteName = "kongdiandian";
                PointShow[i].MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// Jumps to page id by shifting the spring target by (id - current page) widths; from a target
    /// of -1280 (page 1), id 3 shifts two pages to -3840.
    /// </summary>
    public void NextPage(int id)
    {
        int pageOffset;
        SpringPanel sp = levelScroll.GetComponent<SpringPanel>();

        // Returns without moving if the scroll has no SpringPanel.
        if (sp == null)
        {
            return;
        }
        LevelEffects[levelID].SetActive(false);
        levelID = Mathf.Abs((int)(sp.target.x / Viewwidth));
        LevelEffects[levelID].SetActive(true);
        pageOffset = id - levelID;
        float width = levelScroll.panel.baseClipRegion.z;
        Vector3 target = levelScroll.GetComponent<SpringPanel>().target;
        target.x -= width * pageOffset;
        sp.target = target;
        sp.enabled = true;
        LevelEffects[levelID].SetActive(false);
        levelID = Mathf.Abs((int)(levelScroll.GetComponent<SpringPanel>().target.x / Viewwidth));
        LevelEffects[levelID].SetActive(true);
        for (int i = 0; i < PointShow.Length; i++)
        {
            if (i == levelID)
            {
                if (!PointShow[i].spriteName.Equals("lvsediandian"))
                {
                    PointShow[i].spriteName = "lvsediandian";
                    PointShow[i].MakePixelPerfect();
                }
                continue;
            }

            if (!PointShow[i].spriteName.Equals("kongdiandian"))
            {
                PointShow[i].spriteName = "kongdiandian";
                PointShow[i].MakePixelPerfect();
            }
        }



        // These arrow bounds count pages by levelScroll's children; on the last page the method
        // returns before the left-arrow update.
        if (target.x <= -(levelScroll.transform.childCount - 1) * width)
        {
            leftOrRight[1].SetActive(false);
            return;
        }
        else if (target.x == -(levelScroll.transform.childCount - 2) * width)
        {
            leftOrRight[1].SetActive(false);
        }

        if (!leftOrRight[0].activeSelf)
        {
            leftOrRight[0].SetActive(true);
        }

        return;
    }
    /// <summary>
    /// Returns to the role screen and menu, hides this panel and hides the guide overlay.
    /// </summary>
    public void OnBack()
    {
        musicManager.self.onClickBtn();
        UIManager.instance.ShowPanel("Role_Panel", 0);
        UIManager.instance.ShowPanel("PublicMenuPanel", 0);
        UIManager.instance.HidePanel("Panel_MISSION_New", false);

        guideContent.SetActive(false);
    }

    public void ClickBuyPhysi()
    {
        UIManager.instance.ShowPanel("CurrencyBuyPanel", 300);
    }
    /// <summary>
    /// Editor context-menu helper. It fills each MissionStar's sprites from children named 1, 2,
    /// ... and numbers the stars by their order among this object's children. It then links each
    /// MissionItem to the MissionStar at the same index, so there must be no more items than stars.
    /// </summary>
    [ContextMenu("initConfig")]
    public void initConfig()
    {
        MissionStar[] stars = transform.GetComponentsInChildren<MissionStar>(true);
        for (int i = 0; i < stars.Length; i++)
        {
            int count = stars[i].transform.childCount;
            stars[i].stars = new UISprite[count];
            for (int j = 0; j < count; j++)
            {
                GameObject obj = stars[i].transform.Find("" + (j + 1)).gameObject;
                stars[i].stars[j] = obj.GetComponent<UISprite>();
                stars[i].levelID = i;
            }
        }

        MissionItem[] items = transform.GetComponentsInChildren<MissionItem>(true);
        for (int i = 0; i < items.Length; i++)
        {
            items[i].star = stars[i].gameObject;
        }
    }

    public GameObject guideContent;
    public bool petGuide = false;
    /// <summary>
    /// Shows the guide overlay and asks the role panel to run its pet guide; OnBack hides the
    /// overlay again.
    /// </summary>
    public void doGuide()
    {
        guideContent.SetActive(true);
        UIManager.instance.GetPanel("Role_Panel").GetComponent<RoleRelatePanel>().petGuide();
    }
}
