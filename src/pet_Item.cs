/*
 * One pet slot in the pet panel, identified by petIndex. Its progress lives in PlayerPrefs and
 * DataUtil keys suffixed with that index. Hatch and search each keep a started flag and a
 * start-time string, and setReward stores a rolled reward type and amount that getReward later
 * grants. Every tenth frame, Update reloads the config row when the pet or its level has changed;
 * otherwise it rebuilds button visibility, countdowns and the experience bar from those keys.
 * Hatching spends fruit and adds experience through Pet_Manager.PetLevelUP, and diamonds cut a
 * countdown short.
 */
using System;
using UnityEngine;
using ZPStudio;

public class pet_Item : MonoBehaviour {
    public int petIndex;

    public GameObject buttonSearch;
    public GameObject buttonHatch;
    public GameObject skillInronduce;
    public GameObject buttonCall;
    public GameObject buttonCallSprite;
    public GameObject searchBg;
    public GameObject searchEffect;
    public GameObject buttonsearchSpeed;

    public UILabel EXPRate;
    public UISlider EXP;
    public UILabel searchCD;
    public UILabel skillText;
    public UILabel levelLabel;
    public UILabel hatchCD;
    public UILabel searchLabel;
    public UILabel hatchLabel;
    public UISprite hatchSprite;
    private PetXmlData petData;
    private static string petAni;
    private static string petSkill;

    private int countDownStrated;
    private int hatchCDStarted;

    /// <summary>
    /// A search lasts six hours (21600 s) and a hatch one hour (3600 s); both are compared with the
    /// seconds elapsed since the stored start time.
    /// </summary>
    private int totalSearchSeconds = 3600 * 6;
    private int totalHatchSeconds = 60 * 60 * 1;
    public int leaveSeconds;
    public int hatchSeconds;

    private System.DateTime lastHatchTime = new DateTime();
    private System.DateTime lastSearchTime = new DateTime();

    private PetReward reward;
    private int curExp;
    private int needExp;
    private int rewardNum;
    private int rewardType;
    private float expvalue;
    private bool isRewardSeted = false;

    public GameObject effect1;
    public GameObject effect2;
    public GameObject hatchEffect1;
    public GameObject hatchEffect2;
    public GameObject petEffect;

    public GameObject getRewardButton;
    public GameObject rewardContent;
    public UISprite rewardSprite;
    public UILabel rewardNumLabel;

    public UIAtlas iconAtlas;
    public UIAtlas normalAtlas;

    private TweenScale tsReward;

    // Use this for initialization
    void Awake () {
        // The reward pop tween sits on the parent of rewardSprite.
        tsReward = rewardSprite.gameObject.transform.parent.gameObject.GetComponent<TweenScale>();
        Pet_Manager.ReadRewardXml();
        // Loads the config row and experience before the first Update runs.
        UpdatePetData();
    }

    void Start () {
    }

    private void OnEnable()
    {
        // All level-up and hatch effects start hidden each time the slot is shown.
        effect1.SetActive(false);
        effect2.SetActive(false);
        hatchEffect1.SetActive(false);
        hatchEffect2.SetActive(false);
    }

    // Update is called once per frame
    void Update () {

        // Refreshing every tenth frame means UI changes can lag by up to nine frames.
        if (Time.frameCount % 10 == 0)                                  
        {
            // petData is reloaded when petIndex or the pet's level changes after Awake, so the
            // config always matches the slot's current pet.
            if (petData == null || petData.petId != petIndex || petData.level != Pet_Manager.GetPetLevel(petIndex))
            {
                UpdatePetData();
            }
            else if (Pet_Manager.GetPetLevel(petIndex) != 0)
            {
                setButtonVisible(true);
                // Level 3 is the top, so the hatch button and its countdown are hidden there.
                buttonHatch.SetActive((Pet_Manager.GetPetLevel(petIndex) != 3) ? true : false);
                hatchCD.gameObject.SetActive((Pet_Manager.GetPetLevel(petIndex) != 3) ? true : false);
                levelLabel.text = "LV." + Pet_Manager.GetPetLevel(petIndex).ToString();
                // haveReward_ marks a rolled reward still waiting to be collected.
                if (DataUtil.GetBool("haveReward_" + petIndex))
                {
                    searchLabel.text = "get";
                }
                else
                {
                    searchLabel.text = "Treasure hunt";
                }
                // A search runs while its flag is 1 and the six hours have not passed; the
                // countdown shows the remainder, e.g. 3600 s elapsed shows 05:00:00.
                if (PlayerPrefs.GetInt("isSearchStartd" + petIndex.ToString()) == 1 && !isSearchEnd())
                {
                    getRewardButton.SetActive(false);
                    searchLabel.text = "get";
                    isRewardSeted = true;
                    buttonSearch.SetActive(false);
                    buttonsearchSpeed.SetActive(true);
                    searchCD.gameObject.SetActive(true);
                    leaveSeconds = totalSearchSeconds - returnTimeSub(PlayerPrefs.GetString("isSearchTime" + petIndex.ToString()));
                    searchCD.text = formatTime(leaveSeconds);
                    if (returnTimeSub(lastSearchTime) > 1)
                    {
                        lastSearchTime = DateTime.Now;
                    }
                }
                else
                {
                    buttonsearchSpeed.SetActive(false);
                    searchCD.gameObject.SetActive(false);
                    buttonSearch.SetActive((Pet_Manager.GetPetLevel(petIndex) != 0 && searchLabel.text == "Treasure" && !buttonsearchSpeed.activeSelf));
                    getRewardButton.SetActive((Pet_Manager.GetPetLevel(petIndex) != 0 && !buttonsearchSpeed.activeSelf  && !buttonSearch.activeSelf));
                }
                // Once the time is up, or no start time is stored, the label follows the stored
                // reward and the countdown goes back to its full length.
                if (isSearchEnd())
                {
                    if (DataUtil.GetBool("haveReward_" + petIndex))
                    {
                        searchLabel.text = "get";
                    }
                    else
                    {
                        searchLabel.text = "Treasure hunt";
                    }
                    
                    searchCD.gameObject.SetActive(false);
                    buttonSearch.SetActive((Pet_Manager.GetPetLevel(petIndex) == 0) ? false : true);
                    buttonsearchSpeed.SetActive(false);
                    leaveSeconds = totalSearchSeconds;
                    isRewardSeted = false;
                }

                // The hatch countdown works the same way on one hour, e.g. 1800 s since hatching
                // shows 00:30:00.
                if ((PlayerPrefs.GetInt("isHatchStartd" + petIndex.ToString()) == 1) && !isHatchEnd())
                {
                    hatchLabel.text = "accelerate";
                    hatchSprite.gameObject.SetActive(true);
                    hatchSeconds = totalHatchSeconds - returnTimeSub(PlayerPrefs.GetString("isHatchTime" + petIndex.ToString()));
                    Debug.Log("start hatch cd" + petIndex.ToString());
                    hatchCD.text = formatTime(hatchSeconds);
                    if (returnTimeSub(lastHatchTime) > 1)
                    {
                        lastHatchTime = DateTime.Now;
                    }
                }
                // Clearing the started flag lets the next Feeding click open the hatch panel
                // instead of offering the speed-up.
                if (isHatchEnd())
                {
                    hatchLabel.text = "Feeding";
                    hatchSprite.gameObject.SetActive(false);
                    hatchCD.gameObject.SetActive(false);
                    PlayerPrefs.SetInt("isHatchStartd" + petIndex.ToString(), 0);
                    hatchSeconds = totalHatchSeconds;
                }

                int prefLevel = Pet_Manager.GetPetLevel(petIndex);
                skillText.text = petData.skill;

                // Experience is read again here so changes from PetLevelUP show without reloading
                // petData.
                curExp = PlayerPrefs.GetInt(((PetLevel)petIndex).ToString());
                needExp = petData.needExp;
                // Below level 3 the bar is curExp/needExp, e.g. 30 of 100 gives 0.3; at level 3 it
                // is full and reads MAX level.
                if (Pet_Manager.GetPetLevel(petIndex) < 3)
                {
                    EXP.value = (float)curExp / (float)needExp;
                    EXPRate.text = curExp.ToString() + "/" + needExp.ToString();
                }
                else
                {
                    EXP.value = 1;
                    EXPRate.text = "MAX level";
                }

                searchBg.SetActive(Pet_Manager.GetPetLevel(petIndex) == 0 ? false : true);
                buttonCall.SetActive(Pet_Manager.GetPetLevel(petIndex) == 0 ? false : true);
                // The call button sprite shows whether this slot is the current pet.
                if (petIndex == Pet_Manager.GetCurPet())
                {
                    buttonCallSprite.GetComponent<UISprite>().spriteName = "yizhaohuan";
                }
                else
                {
                    buttonCallSprite.GetComponent<UISprite>().spriteName = "zhaohuan";
                }

                // When both the reward and search buttons end up visible, the countdown and
                // speed-up are hidden.
                if (getRewardButton.activeSelf && buttonSearch.activeSelf)
                {
                    searchCD.gameObject.SetActive(false);
                    buttonsearchSpeed.SetActive(false);
                }
            }
            else
            {
                // Level 0 means the pet is locked, so every action is hidden and only the skill
                // description stays.
                setButtonVisible(false);
                buttonSearch.SetActive(false);
                getRewardButton.SetActive(false);
                buttonsearchSpeed.SetActive(false);
                searchCD.gameObject.SetActive(false);
                skillInronduce.SetActive(true);

                skillText.text = petData.skill;
            }
        }
    }

    void FixedUpdate()
    {
        
    }

    void UpdatePetData()
    {
        // The row is chosen by petIndex and stored level; Update compares it with both to decide
        // when to call this again.
        petData = ConfigManager.Instance.GetPetConfig(petIndex, Pet_Manager.GetPetLevel(petIndex));
        countDownStrated = PlayerPrefs.GetInt("isSearchStartd" + petIndex.ToString());
        hatchCDStarted = PlayerPrefs.GetInt("isHatchStartd" + petIndex.ToString());
        curExp = PlayerPrefs.GetInt(((PetLevel)petIndex).ToString());
        needExp = petData.needExp;
        EXP.value = (float)curExp / (float)needExp;
    }

    public void Search()
    {
        // While a reward waits (label get) nothing happens; otherwise the reward row for the pet's
        // level is kept for setReward to roll from.
        if (searchLabel.text == "get")
        {
            return;
        }
        reward = Pet_Manager.findRewardInfo(petIndex);
    }

    public void getPetReward()
    {
        getReward();
        // Clears the flag Update reads, so the slot goes back to Treasure hunt.
        DataUtil.SetBool("haveReward_" + petIndex, false);

    }

    public void petUpdate()
    {
        // The label doubles as state: accelerate means a hatch countdown is running and can be
        // ended for 5 diamonds; any other label opens the hatch panel for this slot.
        if (hatchLabel.text == "accelerate")
        {
            if (GameRecordUtil.GetCurrency(UICurrencyType.Diamond) >= 5)
            {
                GameRecordUtil.AddCurrency(UICurrencyType.Diamond, -5, UICurrencyType.PetWeiYangJiaSu);
                PlayerPrefs.SetInt("isHatchStartd" + petIndex.ToString(), 0);
                hatchCD.gameObject.SetActive(false);
                hatchSprite.gameObject.SetActive(false);
                hatchLabel.text = "Feeding";
                hatchCD.text = string.Empty;
            }
            else
            {
                // Without enough diamonds, the diamond purchase flow opens instead.
                GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
            }
        }
        else
        {
            // pet_BuyApple.close clears this flag again.
            Pet_Panel.self.isApplePay = true;
            PetHatchPanel.setPetIndex(petIndex, this);
            UIManager.instance.ShowPanel("PetHatchPanel", 300);
        }
    }

    public void searchSpeed()
    {
        // Clearing the started flag takes Update out of the countdown branch even though the start
        // time is still stored.
        if (GameRecordUtil.GetCurrency(UICurrencyType.Diamond) >= 5)
        {
            GameRecordUtil.AddCurrency(UICurrencyType.Diamond, -5, UICurrencyType.PetXunBaoJiaSu);
            PlayerPrefs.SetInt("isSearchStartd" + petIndex.ToString(), 0);
            buttonsearchSpeed.SetActive(false);
            searchCD.gameObject.SetActive(false);
            searchLabel.text = "get";
            searchCD.gameObject.SetActive(false);
            getRewardButton.SetActive(true);
        }
        else
        {
            GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
        }
    }

    public bool isSearchEnd()
    {
        // No stored start time counts as ended; elapsed time must exceed 21600 s, so exactly six
        // hours still counts as running.
        if(PlayerPrefs.GetString("isSearchTime" + petIndex.ToString()) == string.Empty) return true;
        System.DateTime searchStartTime = System.DateTime.Parse(PlayerPrefs.GetString("isSearchTime" + petIndex.ToString()));
        double elapsedSeconds = System.DateTime.Now.Subtract(searchStartTime).TotalSeconds;
        return ((int)elapsedSeconds > totalSearchSeconds);
    }

    public bool isHatchEnd()
    {
        // Same test against one hour, on the start time written by petHatch.
        if (PlayerPrefs.GetString("isHatchTime" + petIndex.ToString()) == string.Empty) return true;
        System.DateTime hatchStartTime = System.DateTime.Parse(PlayerPrefs.GetString("isHatchTime" + petIndex.ToString()));
        double elapsedSeconds = System.DateTime.Now.Subtract(hatchStartTime).TotalSeconds;
        return ((int)elapsedSeconds > totalHatchSeconds); 
    }

    void DoHatchCD()
    {
        while (hatchSeconds >= 0)
        {
            hatchSeconds--;
            Debug.Log(hatchSeconds);
        }
    }

    public void setReward()
    {
        // The defaults make a row without chances always take the first entry. A roll in 0..99
        // below first picks entry 0, below first+second entry 1, otherwise entry 2; e.g. chances
        // 60;30 and roll 75 give entry 1.
        int first = 100;
        int second = 0;
        try
        {
            first = Convert.ToInt32(reward.chance[0]);
        }
        catch { }
        try
        {
            second = Convert.ToInt32(reward.chance[1]);
        }
        catch { }
        rewardType = 0;
        rewardNum = 0;
        System.Random ran = new System.Random();
        int randKey = ran.Next(0, 100); //随机得到key
        if (randKey >= 0 && randKey < first)
        {
            // A missing or non-numeric entry leaves type and amount at 0.
            try
            {
                rewardType = Convert.ToInt32(reward.rewardType[0]);
                rewardNum = Convert.ToInt32(reward.num[0]);
            }
            catch { }
        }
        else if (randKey >= first && randKey < first + second)
        {
            try
            {
                rewardType = Convert.ToInt32(reward.rewardType[1]);
                rewardNum = Convert.ToInt32(reward.num[1]);
            }
            catch { }
        }
        else
        {
            try
            {
                rewardType = Convert.ToInt32(reward.rewardType[2]);
                rewardNum = Convert.ToInt32(reward.num[2]);
            }
            catch { }
        }
        // The rolled reward is stored so it survives until getReward grants it.
        DataUtil.SetBool("haveReward_" + petIndex, true);
        DataUtil.SetInt("petRewardType_" + petIndex, rewardType);
        DataUtil.SetInt("petRewardNum_" + petIndex, rewardNum);
    }

    public void getReward()
    {
        int type = DataUtil.GetInt("petRewardType_" + petIndex);
        int num = DataUtil.GetInt("petRewardNum_" + petIndex);
        string spriteName = string.Empty;
        // Coins use iconAtlas; every other type uses normalAtlas. Types other than 1 to 4 grant nothing
        // and show an empty sprite.
        rewardSprite.atlas = type == 1 ? iconAtlas : normalAtlas;
        // Type 1 grants coins, 2 diamonds, 3 magnets and 4 apples, each by the stored amount.
        if (type == 1)
        {
            spriteName = "8";
            GameRecordUtil.AddCurrency(UICurrencyType.Coin, num); 
        }
        else if (type == 2)
        {
            spriteName = "zuanshi";
            GameRecordUtil.AddCurrency(UICurrencyType.Diamond, num);
        }
        else if(type == 3)
        {
            spriteName = "citie-icon";
            GameRecordUtil.AddCurrency(UICurrencyType.Tools2_Magnet, num);
        }
        else if (type == 4)
        {
            spriteName = "pingguo";
            GameRecordUtil.AddCurrency(UICurrencyType.Tools1_Apple, num);
        }
        rewardSprite.spriteName = spriteName;
        // MakePixelPerfect sizes the sprite to its source, after which the coin icon is forced to
        // 144 by 120.
        rewardSprite.MakePixelPerfect();
        if(spriteName == "8")
        {
            rewardSprite.SetDimensions(144, 120);
        }
        rewardNumLabel.text = "x" + num;
        rewardContent.SetActive(true);
        // The reward pop restarts from the beginning on every claim.
        tsReward.ResetToBeginning();
        tsReward.PlayForward();
        DataUtil.SetBool("haveReward" + petIndex.ToString(), false);
        // Puts the slot back into a state where a new search can begin.
        searchLabel.text = "Treasure hunt";
        getRewardButton.SetActive(false);
        buttonSearch.SetActive(true);
    }

    public void setCurPet()
    {
        // Choosing the current pet again dismisses it by storing 0; otherwise this slot becomes
        // current.
        if (Pet_Manager.GetCurPet() == petIndex)
        {
            Pet_Manager.SetCurPet(0);
        }
        else
        {
            Pet_Manager.SetCurPet(petIndex);
        }
    }

    string formatTime(int second)
    {
        // Splits seconds into hh:mm:ss, e.g. 3725 gives 01:02:05; hours are not capped at 24.
        int hour = second / 3600;
        int minute = (second - hour * 3600) / 60;
        second = second - hour * 3600 - minute * 60;
        return getTwoLength(hour) + ":" + getTwoLength(minute) + ":" + getTwoLength(second);
    }

    static string getTwoLength(int data)
    {
        // Pads with one leading zero only; values of 100 or more print in full.
        if (data < 10)
        {
            return "0" + data;
        }
        else
        {
            return "" + data;
        }
    }

    public int returnTimeSub(string time)
    {
        // Whole seconds since the given time, truncated toward zero; it parses strings like those
        // petHatch writes with DateTime.Now.ToString().
        System.DateTime searchtime = System.DateTime.Parse(time);
        double elapsedSeconds = System.DateTime.Now.Subtract(searchtime).TotalSeconds;
        return (int)elapsedSeconds;
    }

    public int returnTimeSub(System.DateTime time)
    {
        double elapsedSeconds = System.DateTime.Now.Subtract(time).TotalSeconds;
        return (int)elapsedSeconds;
    }

    public void setButtonVisible(bool flag)
    {
        // Shows or hides the controls that only apply to an unlocked pet.
        buttonHatch.SetActive(flag);
        buttonCall.SetActive(flag);
        EXP.gameObject.SetActive(flag);
        levelLabel.gameObject.SetActive(flag);
        hatchCD.gameObject.SetActive(flag);
        skillInronduce.SetActive(flag);
    }

    public void petHatch(int addExp)
    {
        int level = Pet_Manager.GetPetLevel(petIndex);
        int needApple = Pet_Manager.GetPetNeedApple(petIndex);
        // addExp is both the fruit code and the experience gained, and the level must be below 3;
        // e.g. addExp 2 spends needApple oranges and adds 2 experience.
        if (JuageNum(addExp, needApple) && level < 3)
        {
            SubItem(addExp, needApple);
            bool levelUp = Pet_Manager.PetLevelUP(petIndex, addExp); 
            curExp = Pet_Manager.expValue.cupEXP;
            needExp = Pet_Manager.expValue.needEXP;
            // Each hatch starts a one-hour countdown from now, stored as a string for isHatchEnd
            // to parse.
            PlayerPrefs.SetInt("isHatchStartd" + petIndex.ToString(), 1);
            PlayerPrefs.SetString("isHatchTime" + petIndex.ToString(), System.DateTime.Now.ToString());
            hatchCD.gameObject.SetActive(true);
            lastHatchTime = System.DateTime.Now;
            if (levelUp)
            {
                // Even and odd slots use different effect sets; a level-up replays effect1 or
                // effect2 by switching it off and on, otherwise a hatch effect plays.
                if (petIndex % 2 == 0)
                {
                    hideEffect();
                    petEffect.SetActive(true);
                    effect2.SetActive(false);
                    effect2.SetActive(true);
                }
                else
                {
                    hideEffect();
                    petEffect.SetActive(true);
                    effect1.SetActive(false);
                    effect1.SetActive(true);
                }
            }
            else
            {
                if (petIndex % 2 == 0)
                {
                    hideEffect();
                    petEffect.SetActive(true);
                    hatchEffect2.SetActive(true);
                }
                else
                {
                    hideEffect();
                    petEffect.SetActive(true);
                    hatchEffect1.SetActive(true);
                }
            }
            hatchLabel.text = "accelerate";
        }
    }

    public void hideEffect()
    {
        effect1.SetActive(false);
        effect2.SetActive(false);
        hatchEffect1.SetActive(false);
        hatchEffect2.SetActive(false);
    }

    public bool JuageNum(int i, int need)
    {
        switch (i)
        {
            case 1:
                return GameRecordUtil.GetCurrency(UICurrencyType.Tools1_Apple) >= need;
            case 2:
                return GameRecordUtil.GetCurrency(UICurrencyType.Tools5_Orange) >= need;
            case 3:
                return GameRecordUtil.GetCurrency(UICurrencyType.Tools6_Banana) >= need;
            case 10:
                return GameRecordUtil.GetCurrency(UICurrencyType.Tools7_Watermelon) >= need;
        }
        return false;
    }

    public void SubItem(int i, int need)
    {
        // Uses the same codes as JuageNum, so it subtracts what JuageNum just checked; other codes
        // subtract nothing.
        switch (i)
        {
            case 1:
                GameRecordUtil.AddCurrency(UICurrencyType.Tools1_Apple, -need);
                break;
            case 2:
                GameRecordUtil.AddCurrency(UICurrencyType.Tools5_Orange, -need);
                break;
            case 3:
                GameRecordUtil.AddCurrency(UICurrencyType.Tools6_Banana, -need);
                break;
            case 10:
                GameRecordUtil.AddCurrency(UICurrencyType.Tools7_Watermelon, -need);
                break;
        }
    }

    public void closeReward()
    {
        // Hides the reward pop shown by getReward.
        rewardContent.SetActive(false);
    }
}
