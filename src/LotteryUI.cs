/*
 * Runs a prize wheel. InitConfig loads one of three reward tables when the tier changes; OnStart
 * charges the tier price unless the button still reads "START"; StartLottery draws a prize index
 * by weighted roll. Update turns the needle along a BigWheelAngle curve in whole-slot steps and
 * calls GetAward when it stops. GetAward credits the prize or, after a pet skill roll, spawns a
 * pet animation whose end in Update credits twice the count. startRot and pet block new spins and
 * closing while a payout is pending. On enable the opening tweens chain through ComeOutEnd to
 * OnStart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZPStudio;

public class LotteryUI : MonoBehaviour {
    /// <summary>
    /// The tier selects both the reward table and the price. NUll is curType's starting value, so
    /// the first InitConfig call with a real tier always loads.
    /// </summary>
    public enum LotteryType
    {
        NUll = 0,
        Junior = 1,
        Secondary = 2,
        Senior = 3
    }
    public const string Name = "LotteryPanel";
    public GameObject needle;
    public GameObject awardBlock;
    public GameObject[] awardObjects;
    public UILabel coinLabel;
    public UILabel diamontLabel;
    public UILabel costLabel;
    public UISprite costIcon;
    public UILabel startLabel;

    /// <summary>
    /// Needle angle curve for the current spin; built in StartLottery and read only while startRot
    /// is true.
    /// </summary>
    private BigWheelAngle mBWA;
    /// <summary>
    /// Seconds since the spin began; Update advances it and passes it to mBWA.
    /// </summary>
    private float rotTime;
    /// <summary>
    /// True while the needle turns; OnStart and OnClose do nothing while it is set.
    /// </summary>
    private bool startRot;
    private List<LotteryAward> mLotteryAwardList = new List<LotteryAward>();
    /// <summary>
    /// Index into mLotteryAwardList picked by the last StartLottery; read again when the pet double
    /// finishes.
    /// </summary>
    private int mAwardIndex;
    /// <summary>
    /// Price set by OnStart for the current tier; ContinueLottery shows it on the button.
    /// </summary>
    private UICurrencyType costtype;
    private int costCount;

    public PetChooseGrid preGrid;
    public GameObject petContent;
    /// <summary>
    /// Non-null while the double-reward animation plays; Update destroys it and pays out when the
    /// animation stops.
    /// </summary>
    public GameObject pet;
    public  PetStruct zhuFbx;
    public GameObject doubleSprite;
    private LotteryType curType = LotteryType.NUll;
    
    public AppearShow_Lot AppearEff;
    public AppearControl_Lot AppearConEff;

    private bool isClose;

    /// <summary>
    /// Puts the center scale and rotation back at their tween start values and hides the spin
    /// button, so each opening starts from the same pose.
    /// </summary>
    private void ObjInit()
    {
        if (AppearConEff.centerS != null)
        {
            AppearConEff.centerS.transform.localScale = AppearEff.centerS.from;
        }
        if (AppearConEff.centerR != null)
        {
            AppearConEff.centerR.transform.localRotation = Quaternion.Euler(AppearEff.centerR.from);
        }
        if (AppearConEff.rotateBtn != null)
        {
            AppearConEff.rotateBtn.SetActive(false);
        }
    }
	
	/// <summary>
	/// All three center tweens depend on centerA being set, and each plays only when its from and
	/// to differ. The explicit from and to replace whatever Begin assigned. ComeOutEnd is hooked
	/// only to the rotation tween, so the spin button appears only when centerR's from and to
	/// differ.
	/// </summary>
	private void PanelComeOutLogic()
    {
        ObjInit();
        if (AppearConEff.centerA != null)
        {
            if (AppearEff.centerA.from != AppearEff.centerA.to)
            {
                TweenAlpha ta = TweenAlpha.Begin(AppearConEff.centerA, AppearEff.outTime1, AppearEff.centerA.to);
                ta.ResetToBeginning();
                ta.from = AppearEff.centerA.from; ta.to = AppearEff.centerA.to;
                ta.PlayForward();
            }
            if (AppearEff.centerS.from != AppearEff.centerS.to)
            {
                TweenScale ta = TweenScale.Begin(AppearConEff.centerS, AppearEff.outTime1, AppearEff.centerS.to);
                ta.ResetToBeginning();
                ta.from = AppearEff.centerS.from; ta.to = AppearEff.centerS.to;
                ta.PlayForward();
            }

            if (AppearEff.centerR.from != AppearEff.centerR.to)
            {
                TweenRotation ta = TweenRotation.Begin(AppearConEff.centerR, AppearEff.outTime1, Quaternion.Euler(AppearEff.centerR.to));
                ta.ResetToBeginning();
                ta.from = AppearEff.centerR.from; ta.to = AppearEff.centerR.to;
                ta.PlayForward();
                ta.callWhenFinished = "ComeOutEnd";
                ta.eventReceiver = this.gameObject;
            }
        }

    }

	/// <summary>
	/// Shows the spin button and scales it in. The tween's finish callback calls OnStart, so the
	/// opening ends by starting a spin, which is free while the label reads "START".
	/// </summary>
	private void ComeOutEnd()
    {
        if (AppearConEff.rotateBtn != null)
        {
            if (AppearEff.rotateBtn.from != AppearEff.rotateBtn.to)
            {
                TweenScale ta = TweenScale.Begin(AppearConEff.rotateBtn, AppearEff.outTime2, AppearEff.rotateBtn.to);
                AppearConEff.rotateBtn.SetActive(true);
                ta.ResetToBeginning();
                ta.from = AppearEff.rotateBtn.from; ta.to = AppearEff.rotateBtn.to;
                ta.PlayForward();
                ta.callWhenFinished = "OnStart";
                ta.eventReceiver = this.gameObject;
            }
        }
    }


    /// <summary>
    /// An unchanged tier skips the rebuild, so the slots keep their setup. A value the switch does
    /// not name leaves the award list empty.
    /// </summary>
    public void InitConfig(LotteryType type = LotteryType.Junior)
    {
        if (curType == type)
            return;
        curType = type;

        mLotteryAwardList.Clear();

        List<LotteryData> seriesList = new List<LotteryData>();
        switch (type)
        {
            case LotteryType.Junior:
                seriesList = ConfigManager.Instance.Juniorlottery;
                break;
            case LotteryType.Secondary:
                seriesList = ConfigManager.Instance.Secondarylottery;
                break;
            case LotteryType.Senior:
                seriesList = ConfigManager.Instance.Seniorlottery;
                break;
        }
        for (int i = 0; i < seriesList.Count; i++)
            mLotteryAwardList.Add(new LotteryAward(seriesList[i].currencyType, seriesList[i].count, seriesList[i].probability));
        initData();
    }

    /// <summary>
    /// Every opening clears the spin flag, resets the button to the free START state and refreshes
    /// balances before the tweens. A spin left running when the panel was disabled is dropped
    /// without GetAward.
    /// </summary>
    void OnEnable()
    {
        startRot = false;
        ContinueLottery(false);
        Flush();
        PanelComeOutLogic();
    }

    void Update()
    {
        if (startRot)
        {
            rotTime += Time.deltaTime;
            float cur = mBWA.GetAngleAtTime(rotTime);
            // The needle snaps to slot boundaries. With 8 awards a slot is 45 degrees, so a curve
            // angle of 100 shows as 45 * (int)(100 / 45) = 90.
            float angel = 360f / mLotteryAwardList.Count;
            needle.transform.localRotation = Quaternion.Euler(0, 0, angel * (int)(cur / angel));
            // At the end of the curve, startRot goes false so this branch runs once, the prize is
            // awarded and balances are refreshed.
            if (mBWA.IsTurnOver(rotTime))
            {
                startRot = false;
                GetAward();
                Flush();
            }
        }

        if (pet!=null)
		{
			// The double animation is over: twice the stored prize count is credited, for example
			// 100 for a prize of 50, and the double marker is hidden.
			if(!pet.GetComponent<Animation>().isPlaying)
			{
				GameObject.Destroy(pet);
				
				LotteryAward aw = mLotteryAwardList[mAwardIndex];
                LTItem item = TSingleton<ItemManager>.Instance.GetItem(aw.itemId);
                item.AddCount(aw.count * 2);
                UITipsShow.self.showAlertTip("Congratulations"+item.name + "x" + aw.count * 2);
				doubleSprite.SetActive(false);
                Flush();
			}
		}

        // Escape closes the panel unless the currency purchase panel is open on top of it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject go = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
            if (null != go && go.activeSelf == true)
                return;

            OnClose();
        }
    }

    public void OnStart()
    {
        musicManager.self.onClickBtn();

        // Price by tier: 200 coins for Junior, 5 diamonds for Secondary, 10 diamonds for Senior.
        // These values are also what ContinueLottery shows afterwards.
        costCount = 200;
        costtype = UICurrencyType.Coin;
        if (curType == LotteryType.Secondary)
        {
            costtype = UICurrencyType.Diamond;
            costCount = 5;
        }
        else if (curType == LotteryType.Senior)
        {
            costtype = UICurrencyType.Diamond;
            costCount = 10;
        }

        // No new spin while one turns or a pet double still holds the last prize.
        if (!startRot && pet == null)
        {
            // The first spin, labelled "START" with the price hidden, is free; "carry on" goes
            // through CostCurrency.
            if (startLabel.text == "START")
            {
                StartLottery();
                Flush();
            }
            else
            {
                // CostCurrency decides the charge. On false no spin starts, a tip appears, and
                // BuyCurrency is called with 10000 coins for Junior or 120 diamonds otherwise.
                if (GameRecordUtil.CostCurrency(costtype, costCount, UICurrencyType.LotteryRaffle))
                {
                    StartLottery();
                    Flush();
                }
                else
                {
                    if (curType == LotteryType.Junior)
                    {
                        UITipsShow.self.showAlertTip("Gold inadequate!");
                        GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, true);
                    }
                    else
                    {
                        UITipsShow.self.showAlertTip("Insufficient diamond!");
                        GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// true switches the button to the paid "carry on" state showing the tier price and its icon.
    /// false hides the price and restores "START", which OnStart treats as free.
    /// </summary>
    private void ContinueLottery(bool flag)
    {
        if (flag)
        {
            costIcon.spriteName = costtype == UICurrencyType.Coin ? "jinbi" : "zuanshi";
            costLabel.text = string.Empty + costCount;
            startLabel.text = "carry on";
            costIcon.gameObject.SetActive(true);
            costLabel.gameObject.SetActive(true);
        }
        else
        {
            costIcon.gameObject.SetActive(false);
            costLabel.gameObject.SetActive(false);
            startLabel.text = "START";
        }
    }

    private void StartLottery()
    {
        // Stops the needle blinking left over from the last CircleFlash, then shows the needle
        // steadily.
        StopAllCoroutines();
        needle.SetActive(true);

        rotTime = 0;
        startRot = true;
        // Weighted pick: ran is 0..99, and the rates are summed in list order until the sum
        // exceeds ran. With rates 50, 30, 20, a roll of 65 passes 50, stops at 80 and picks index
        // 1. If the rates never exceed ran, the index stays 0.
        int ran = UnityEngine.Random.Range(0, 100);
        float tmp = 0;
        mAwardIndex = 0;
        for (int i = 0; i < mLotteryAwardList.Count; i++)
        {
            tmp += mLotteryAwardList[i].rate;
            if (ran < tmp)
            {
                mAwardIndex = i;
                break;
            }
        }

        mAwardIndex = Mathf.Clamp(mAwardIndex, 0, mLotteryAwardList.Count - 1);
		
		ZPStudio.Log.Info("Lottery, awardIndex = {0}", mAwardIndex);
        mBWA = new BigWheelAngle(18, mLotteryAwardList.Count, mAwardIndex, needle.transform.localRotation.eulerAngles.z);
    }

    private void initData()
    {
        // Fills min(award count, awardObjects.Length) slots; each slot needs children named
        // "count" and "Img".
        for (int i = 0; i < mLotteryAwardList.Count && i < awardObjects.Length; i++)
        {
            Transform trans = awardObjects[i].transform;
            LotteryAward aw = mLotteryAwardList[i];
            LTItem item = TSingleton<ItemManager>.Instance.GetItem(aw.itemId);
            trans.Find("count").GetComponent<UILabel>().text = "x" + aw.count;
            UISprite sprite = trans.Find("Img").GetComponent<UISprite>();
            sprite.spriteName = item.spriteName;
            sprite.MakePixelPerfect();

            // After MakePixelPerfect, item 1 shrinks by 1.5 and item 2 by about 1.67, so a sprite
            // 90 wide becomes 60 or 54. Every other item gets a fixed 66 by 80.
            if (item.itemId == 1)
            {
                sprite.width = (int)(sprite.width / 1.5f);
                sprite.height = (int)(sprite.height / 1.5f);
            }
            else if (item.itemId == 2)
            {
                sprite.width = (int)(sprite.width / 1.6666666f);
                sprite.height = (int)(sprite.height / 1.6666666f);
            }
            else
            {
                sprite.SetDimensions(66, 80);
            }
        }
    }

    public void Flush()
    {
        // Rereads coin and diamond balances from the record; called after spins, payouts and
        // purchases.
        coinLabel.text = string.Empty + GameRecordUtil.GetCurrency(UICurrencyType.Coin);
        diamontLabel.text = string.Empty + GameRecordUtil.GetCurrency(UICurrencyType.Diamond);
    }

    private void GetAward()
    {
        LotteryAward aw = mLotteryAwardList[mAwardIndex];
        LTItem item = TSingleton<ItemManager>.Instance.GetItem(aw.itemId);
        // Blinking and the paid button state start before the double check, so both also happen
        // when the pet double takes over and returns early.
        StartCoroutine(CircleFlash());
        ContinueLottery(true);
        if (InitDouble())
            return;
        item.AddCount(aw.count);
        UITipsShow.self.showAlertTip("Congratulations" + item.name + "x" + aw.count);
        if (null != PublicMenuPanel.self && PublicMenuPanel.self.gameObject.activeSelf)
            PublicMenuPanel.self.UpdateCurrencyCount();


        // Refreshes an open tools panel: item 4 updates its item list, any other item its currency
        // count.
        GameObject tPanel = UIManager.instance.GetPanel("Tools_Panel");
        if (tPanel != null && tPanel.activeSelf == true)
        {
            ToolsRelatePanel tr = tPanel.GetComponent <ToolsRelatePanel>();
			if(aw.itemId == 4)
			{
				tr.UpdateItemsData ();
			}
			else
			{
            	tr.UpdateCurrencyCount ();
			}
        }
        
    }

    /// <summary>
    /// Blinks the needle every half second until the next StartLottery stops all coroutines or the
    /// panel is deactivated.
    /// </summary>
    private IEnumerator CircleFlash()
    {
        while (true)
        {
            needle.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            needle.SetActive(false);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void OnClose()
    {
        musicManager.self.onClickBtn();
        // Ignored while a spin or pet double is pending, so deactivating the panel cannot cut off
        // the payout that Update still owes.
        if (!startRot && pet == null)
        {
            isClose = true;
            if (preGrid!=null)
                preGrid.OnSetNormal ();
            UIManager.instance.ShowPanel ("Pet_Panel");

            if (UIManager.instance.GetPanel("Pet_Panel").activeSelf)
            {
                Pet_Panel.self.UpdateUIButton();
            }
            gameObject.SetActive (false);
        }
    }

    private bool InitDouble()
    {
        // Only current pet 5 can double. Its skill value is scaled by 100 and compared with a
        // 0..99 roll, so a value of 0.25 doubles on rolls 0 to 24, a 25% chance.
        if (Pet_Manager.GetCurPet() == 5)
        {
            float skillValue = Pet_Manager.GetCurPetSkillValue();
			skillValue *= 100;
            if (UnityEngine.Random.Range(0, 100) < skillValue)
            {
				AddPetModel();
            	return true;
            }
            return false;
        }
        return false;
    }
	
	void AddPetModel()
	{
		doubleSprite.SetActive(true);
        int level = Pet_Manager.GetPetLevel(Pet_Manager.GetCurPet());
        // Levels 0 and 1 share the first model, level 2 uses the second, and any higher level the
        // third. Update watches the "skill" animation for its end.
        if (level == 1 || level == 0)
        {
            pet = NGUITools.AddChild(petContent, zhuFbx.level1);
        }
        else if (level == 2)
        {
            pet = NGUITools.AddChild(petContent, zhuFbx.level2);
        }
        else
        {
            pet = NGUITools.AddChild(petContent, zhuFbx.level3);
        }

        pet.SetActive(true);
        pet.GetComponent<Animation>().Play("skill");
	}

    private void OnShowShop() 
    {
    }

    public void TweenActionOver()
    {
        if (isClose)
        {
            isClose = false;
        }
    }

    public void ClickBuyCurrency(GameObject obj)
    {
        // The button's parent name picks the currency; any other name only refreshes the labels.
        string tag = obj.transform.parent.name;

        if (tag.Equals("money"))
        {
            GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, true);
        }
        else if (tag.Equals("diamond"))
        {
            int tDiamond = GameRecordUtil.GetCurrency(UICurrencyType.Diamond);
            // If DeadCost were 300 and 150 diamonds were held, 150 + 120 = 270 falls short, so 200
            // are bought instead of 120.
            if (tDiamond + 120 < GameDefine.DeadCost)//如果买了120个也不能复活
                GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 200, true, true);
            else
                GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
        }
        Flush();
    }
}
