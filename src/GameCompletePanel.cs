/*
 * Runs the end-of-level results screen. On enable it slides the center block in, scales the run's
 * coins and score, credits fruit, diamonds, coins and task rewards, and marks the mission passed.
 * It then starts ExeCompletion, which reveals the stars and result rows on timers. That coroutine
 * ends in the pet animation, in the coin count, or directly in UpdateUI. Update sees when the
 * pet's animation stops and starts the coin count, which ends in UpdateUI as well. UpdateUI opens
 * one follow-up panel or the buttons, whose handlers load the next level, restart, or return to
 * the main UI.
 */
using UnityEngine;
using System.Collections;
using ZPStudio;
using System.Collections.Generic;

public class GameCompletePanel : MonoBehaviour {

	/// <summary>
	/// Set in Awake; each new instance overwrites it.
	/// </summary>
	public static GameCompletePanel self;
	public UILabel scoreLabel;
	public UILabel timeLabel;
	public UILabel coinLabel;
	public UILabel enemyLabel;
    public UISprite enemySprite;
    /// <summary>
    /// Shown only on a first clear, with the level's config reward in DiamoidLabel.
    /// </summary>
    public GameObject Diamoid; //奖杯星
    public UILabel DiamoidLabel;
    public GameObject scoreArea;
	public GameObject timeArea;
	public GameObject coinArea;
	public GameObject enemyArea;

    public UILabel moreLevel;

    /// <summary>
    /// Seconds between revealing successive result rows, and before the pet or UpdateUI step.
    /// </summary>
    public float areaShowInterval = 0.5f;
    /// <summary>
    /// Duration in seconds of the center slide-in tween started in OnEnable.
    /// </summary>
    public float comeTime = 1.0f;
    /// <summary>
    /// NGUI color prefixes put before the task reward count in enemyLabel.
    /// </summary>
    private string m_COLOR_COIN = "[F1FF00]";
    private string m_COLOR_DIAMOND = "[00F4FF]";
    /// <summary>
    /// Sprite names chosen for enemySprite by the task reward type.
    /// </summary>
    private string m_NAME_SPRITE_COIN = "jinbi";
    private string m_NAME_SPRITE_DIAMOND = "zuanshi";

    /// <summary>
    /// Run coins times the pet coin multiplier, truncated; it drives both the credit in
    /// ExeCompletion and the count in StartCoinEffect.
    /// </summary>
    private int coin = 0;
	private float score = 0;

	/// <summary>
	/// Cleared in OnEnable, set at the end of UpdateUI.
	/// </summary>
	public bool addedExp = false;

	public GameObject[] stars;

	public GameObject buttons;

	public GameObject center;

    /// <summary>
    /// Copies of the center tween's curve and endpoints, so each OnEnable replays the same slide.
    /// </summary>
    private AnimationCurve curves;
    private Vector3 prePos;
    private Vector3 toPos;

	public AudioClip starAudio1;
	public AudioClip starAudio2;
	public AudioClip starAudio3;
	public AudioClip panelAudio;

	public UILabel updateButtonLabel;

	public GameObject guideContent;

	/// <summary>
	/// Shake steps per second: a new random offset is applied once more than 1/fps seconds have
	/// built up.
	/// </summary>
	private float fps = 30.0f;
    /// <summary>
    /// Each axis offset is shakeDelta*(2r-1) for a random r in [0,1], so with 0.01 it lies between
    /// -0.01 and 0.01.
    /// </summary>
    public float shakeDelta = 0.01f;
    public GameObject superGrift;
    public GameObject petContent;
    /// <summary>
    /// Spawned by initPet; Update destroys it once its animation stops and then starts the coin
    /// count.
    /// </summary>
    private GameObject pet;
	/// <summary>
	/// Remaining seconds of a non-looping shake, counted down in Update.
	/// </summary>
	private float fullScreenShakeTime;
	private float frameTime;
	private bool  isLoopShake = false;
	/// <summary>
	/// While true, PlayFullScreenShake ignores new requests; StopFullScreenShake clears it.
	/// </summary>
	public bool isfullScrrenShake = false;
	/// <summary>
	/// The tween values are read once here, before OnEnable's TweenPosition.Begin sets new ones on
	/// the same object.
	/// </summary>
	void Awake()
    {
        self = this;
        TweenPosition pos = center.GetComponent<TweenPosition>();
        curves = pos.animationCurve;
        prePos = pos.from;
        toPos = pos.to;
	}

	/// <summary>
	/// Runs on every showing of the panel, so all crediting below happens once per enable.
	/// </summary>
	void OnEnable()
    {
		updateButtonLabel.text = PlayerControl.self.GetMaxHp() < 5 ? "level up" : "Stronger";
        buttons.SetActive(false);
		addedExp = false;
		// Placing center at the stored start before Begin makes the slide start there;
		// ResetToBeginning and the saved curve then replay it identically.
		center.transform.localPosition = prePos;
        TweenPosition tp = TweenPosition.Begin (center, comeTime, toPos);
        tp.ResetToBeginning();
        tp.animationCurve = curves;
        tp.PlayForward();
        Debug.Log("level end time " + Time.time);
		// Example: 41 coins with a coinIncrease of 1.5 gives 61.5, stored as 61.
		coin = (int)((TmpRecordMgr.Instance.playerStat.Coin) * PetControl.instance.coinIncrease);
		score = (TmpRecordMgr.Instance.playerStat.Score) * TmpRecordMgr.Instance.playerStat.pointIncrease;
		// All three stars start hidden; ExeCompletion turns them on one at a time.
		for (int i = 0; i < 3; i++)
        {
			stars[i].SetActive(false);
		}
		StartCoroutine(ExeCompletion());
        LevelData curLevel = ConfigManager.Instance.GetLevelConfig(TmpRecordMgr.Instance.CurrentMission);
        string []cLevels = {"guanka04","stage1-6boss","stage2-5boss","stage3-5boss","stage4-5boss","stage5-5boss","stage6-5boss","stage7-5boss"};
        // A scene name found at position i in cLevels marks world i passed, bumps the mission
        // panel's showEggTimes and blocks the buy-role popup; any other level allows that popup.
        int world = -1;
        for(int i=0;i<cLevels.Length;i++)
        {
            if(cLevels[i] == curLevel.scname)
            {
                world = i;
                break;
            }
        }
        if(world != -1)
        {
            GameRecordUtil.SetPassWorld(world);
			MissionPanel.self.showEggTimes++;
            TmpRecordMgr.Instance.CanPopBuyRoleUI = false;
        }
        else
        {
            TmpRecordMgr.Instance.CanPopBuyRoleUI = true;
        }
		GameRecordUtil.AddCurrency(UICurrencyType.Tools1_Apple, TmpRecordMgr.Instance.playerStat.Apple);
        GameRecordUtil.AddCurrency(UICurrencyType.Tools5_Orange, TmpRecordMgr.Instance.playerStat.Orange);
        GameRecordUtil.AddCurrency(UICurrencyType.Tools6_Banana, TmpRecordMgr.Instance.playerStat.Banana);
        GameRecordUtil.AddCurrency(UICurrencyType.Tools7_Watermelon, TmpRecordMgr.Instance.playerStat.WaterMelon);
		OnRefreshData();

        // The gift button is hidden only when the stored FirstPayGift value is exactly 100.
        superGrift.SetActive(GameRecordUtil.GetInt("FirstPayGift") == 100?false:true);
	}

    /// <summary>
    /// Applies the same FirstPayGift check as OnEnable, so the button follows a later change to
    /// that value.
    /// </summary>
    public void HideSuperGift()
    {
        superGrift.SetActive(GameRecordUtil.GetInt("FirstPayGift") == 100?false:true);
    }

	/// <summary>
	/// Credits and fills every result before the first wait, then plays the timed reveal; closing
	/// the panel midway loses no reward.
	/// </summary>
	IEnumerator ExeCompletion()
    {
		// Pass state is read before SetMissionPass writes it, so the diamond reward is paid only
		// on the first clear.
		bool isOldPass = GameRecordUtil.IsMissionPass (TmpRecordMgr.Instance.CurrentMission);
		GameRecordUtil.SetMissionPass(TmpRecordMgr.Instance.CurrentMission, TmpRecordMgr.Instance.Star);
		scoreLabel.text = ((int)score) + "";
		// Seconds since the run's GameTime, shown as hh:mm:ss by TimeFormat.
		timeLabel.text = TimeFormat((int)(Time.time - TmpRecordMgr.Instance.playerStat.GameTime));
		if (isOldPass == false)
        {
			int reward = ConfigManager.Instance.GetLevelConfig (TmpRecordMgr.Instance.CurrentMission).reward;
			Diamoid.SetActive (true);
			DiamoidLabel.text = "" + reward;
			GameRecordUtil.AddCurrency (UICurrencyType.Diamond, reward);
		} else {
			Diamoid.SetActive(false);
		}

        // Both branches set the same text; the coin bonus is shown later by StartCoinEffect. It is
        // paid here, so leaving the panel before the count ends does not lose it.
        if (coin > 0)
        {
            coinLabel.text = "" + TmpRecordMgr.Instance.playerStat.coin;
        }
        else
        {
            coinLabel.text = "" + TmpRecordMgr.Instance.playerStat.coin;
        }
		GameRecordUtil.AddCurrency (UICurrencyType.Coin, coin);
        // Task reward: type 1 pays diamonds, any other type pays coins, with the matching color
        // prefix and sprite.
        if (TmpRecordMgr.Instance.isTaskComplete())
        {
            enemySprite.gameObject.SetActive(true);
			
			TaskConfig task = ConfigManager.Instance.GetTaskConfig (TmpRecordMgr.Instance.CurrentMission);
			enemyLabel.text = task.rewardType == 1 ? m_COLOR_DIAMOND + task.rewardCount : m_COLOR_COIN + task.rewardCount;
			enemySprite.spriteName = task.rewardType == 1 ? m_NAME_SPRITE_DIAMOND : m_NAME_SPRITE_COIN;
			GameRecordUtil.AddCurrency (task.rewardType == 1 ? UICurrencyType.Diamond : UICurrencyType.Coin, task.rewardCount);
		}
        else
        {
            enemySprite.gameObject.SetActive(false);
            enemyLabel.text = "0";
        }
		// The rows start hidden and are shown one by one after the stars.
		scoreArea.SetActive (false);
		timeArea.SetActive (false);
		coinArea.SetActive (false);
		enemyArea.SetActive (false);
		// Runs alongside: it waits as many seconds as stars earned, then plays the panel sound.
		StartCoroutine (playAudio ());
		// Example with 2 stars: star 0 shows at once; at 1.2 s the first shake and sound play and
		// star 1 shows; at 2.0 s the second ones play and star 2 stays off. With 3 stars the last
		// sound comes 1.7 s later.
		if(TmpRecordMgr.Instance.Star != 0)
        {
			stars[0].SetActive(1 <= TmpRecordMgr.Instance.Star);
            if (1 <= TmpRecordMgr.Instance.Star)
            {
                yield return new WaitForSeconds(1.2f);
                // A 0.4 s one-off shake; dropped if one is still running.
                PlayFullScreenShake(false, 0.4f);
				NGUITools.PlaySound (starAudio1, GameRecordUtil.EffectVolumn);
                stars[1].SetActive(2 <= TmpRecordMgr.Instance.Star);
            }
            if (2 <= TmpRecordMgr.Instance.Star)
            {
                yield return new WaitForSeconds(0.8f);
                PlayFullScreenShake(false, 0.4f);
				NGUITools.PlaySound (starAudio2, GameRecordUtil.EffectVolumn);
                stars[2].SetActive(3 <= TmpRecordMgr.Instance.Star);
            }
            if (3 <= TmpRecordMgr.Instance.Star)
            {
                yield return new WaitForSeconds(1.7f);
                PlayFullScreenShake(false, 0.4f);
				NGUITools.PlaySound (starAudio3, GameRecordUtil.EffectVolumn);
            }
        }

        // Five waits: with 0.5 s the four rows appear 0.5 s apart and the next step follows 2.5 s
        // after the stars.
        yield return new WaitForSeconds (areaShowInterval);
		scoreArea.SetActive (true);
		yield return new WaitForSeconds (areaShowInterval);
		timeArea.SetActive (true);
		yield return new WaitForSeconds (areaShowInterval);
		coinArea.SetActive (true);
		yield return new WaitForSeconds (areaShowInterval);
		enemyArea.SetActive (true);
		yield return new WaitForSeconds (areaShowInterval);
		// With a coin bonus the pet, or the coin count directly, plays first; without one UpdateUI
		// runs at once.
		if (coin > 0) {

			initPet();

		} else {
			UpdateUI();
		}

        //logger
        LogSender.Instance.sendDieLog(1);
	}


	void initPet(){

		// Without a pet the coin count starts at once.
		if (PetControl.instance.GetPetPrefeb() == null) {
			StartCoroutine(StartCoinEffect());
			return;
		}
		if(Pet_Manager.GetCurPet() == 7){
			petContent.transform.localScale = new Vector3(600f,600f,600f);
		}else{
			petContent.transform.localScale = new Vector3(60000,60000,60000);
		}


		// The pet plays its "skill" clip; Update waits for that clip to stop before destroying the
		// pet and counting coins.
		pet = NGUITools.AddChild (petContent,PetControl.instance.GetPetPrefeb());
		pet.SetActive (true);

		pet.GetComponent<Animation> ().Play ("skill");
		GameObject petEffct = GameObject.FindGameObjectWithTag ("PetEffect");
		// Turning the object tagged PetEffect off and on again re-runs its OnEnable.
		if (petEffct != null) {
			petEffct.SetActive(false);
			petEffct.SetActive(true);
		}
	}

	/// <summary>
	/// Counts the bonus up one per frame from 0 to coin, so large amounts take as many frames; the
	/// coins were already added by ExeCompletion.
	/// </summary>
	IEnumerator StartCoinEffect(){

		// Example: coin 3 shows +0, +1, +2, +3 over four frames.
		for (int i = 0; i <= coin; i++) {
			
			coinLabel.text = ""+TmpRecordMgr.Instance.playerStat.coin +"(+"+i+")";
			yield return new WaitForEndOfFrame ();
		}

		// A half-second pause after the count before UpdateUI.
		yield return new WaitForSeconds (0.5f);
		UpdateUI ();

	}

	IEnumerator playAudio(){
		yield return new WaitForSeconds(TmpRecordMgr.Instance.Star);
		NGUITools.PlaySound (panelAudio, GameRecordUtil.EffectVolumn);
	}

	/// <summary>
	/// Adds one to the saved PlayerExp. It opens the pet tip on level id 2 while pet 2 is level 0;
	/// otherwise the box panel if chests were found; otherwise the level-up panel when PlayerUpdate
	/// allows. Only the last case shows the buttons here.
	/// </summary>
	void UpdateUI(){
		
		int roleid = GameRecordUtil.GetInt("RoleID");
		LevelData data = ConfigManager.Instance.GetLevelConfig(TmpRecordMgr.Instance.CurrentMission);
		int PlayerExp = GameRecordUtil.GetInt ("PlayerExp");
		PlayerExp++;
		GameRecordUtil.SetInt ("PlayerExp", PlayerExp);
		if (data.id == 2 && Pet_Manager.GetPetLevel (2) == 0) {
			UIManager.instance.ShowPanel("pet_tips");
			PopPetTips.self.ShowPanel(PopPetTips.TipsType.DialogFinish);
		}
		else if(TmpRecordMgr.Instance.playerStat.Chest > 0)
		{
			UIManager.instance.ShowPanel("game_BoxOpen",400);
			GameObject panel = UIManager.instance.GetPanel("game_BoxOpen");
			panel.GetComponent<GameBoxOpen>().setBoxNum(TmpRecordMgr.Instance.playerStat.Chest);
		}
		else if(PlayerUpdate.IsPlayerUpdate(GameRecordUtil.GetInt("PlayerLevel")))
		{
			GameRecordUtil.AddPlayLevel();
			UIManager.instance.ShowPanel("game_update");
		}
		else
		{
			showButton();
		}

		
			
		addedExp = true;
	}

	IEnumerator FillValue(){

		int ct = 0;
		while(ct < coin)
        {
			ct++;
			coinLabel.text = ct + "";
			yield return 1;
        }
		ct = 0;
		while(ct < TmpRecordMgr.Instance.playerStat.Enemy)
        {
			ct++;
			enemyLabel.text = ct + "";
			yield return 1;
		}
	}
	
	/// <summary>
	/// Does nothing until the rows and buttons are visible, so the reveal can't be skipped this
	/// way.
	/// </summary>
	public void Back()
    {
		if(timeArea.activeSelf && buttons.activeSelf)
        {
			UIManager.instance.Back2MainUI("Role_Panel");
		}
	}

	public void OnNext()
    {
		string currentLevelName = ConfigManager.Instance.GetLevelConfig (TmpRecordMgr.Instance.CurrentMission).scname;
        int nextMissionIndex = TmpRecordMgr.Instance.CurrentMission + 1;

        // Returns to mission selection when updateThroughGift is true and isBigLevelComp is false.
        bool bigLevelGift = MissionPanel.self.updateThroughGift(MissionPanel.self.levelID);
        if (MissionPanel.self.isBigLevelComp == false && bigLevelGift)
        {
            UIManager.instance.Back2MainUI("Panel_MISSION_New");
            return;
        }
        // The stage7-5boss level always returns to mission selection.
        if (currentLevelName == "stage7-5boss")
        {
            UIManager.instance.Back2MainUI("Panel_MISSION_New");
            return;
        }

        // The next mission is playable if already open or if the total stars reach its unlockStar.
        if (GameRecordUtil.IsMissionOpen(nextMissionIndex) ||
            GameRecordUtil.GetTotalMissionStar() >= ConfigManager.Instance.GetLevelConfig(nextMissionIndex).unlockStar
            )
        {
            UIManager.instance.HidePanel("game_COMPLETE", false);
            TmpRecordMgr.Instance.Reset(nextMissionIndex);
            // After these boss levels the mission panel pages forward instead of loading the next
            // scene.
            if (currentLevelName == "game04-1" || currentLevelName == "stage1-6boss" 
                || currentLevelName == "stage2-5boss" 
                || currentLevelName == "stage3-5boss" 
                || currentLevelName == "stage4-5boss" 
                || currentLevelName == "stage5-5boss" 
                || currentLevelName == "stage6-5boss" )
            {
                MissionPanel.self.NextPage(MissionPanel.self.levelID + 1);
                SpringPanel springPanel = MissionPanel.self.levelScroll.GetComponent<SpringPanel>();
                Vector3 vt = MissionPanel.self.levelScroll.transform.localPosition;
                // Copying the SpringPanel target x into the scroll position and setting
                // clipOffset.x to its negative jumps the view to the new page at once, keeping the
                // clip area on the moved content.
                vt.x = springPanel.target.x;
                MissionPanel.self.levelScroll.transform.localPosition = vt;
                Vector2 clipOffset = MissionPanel.self.levelScroll.panel.clipOffset;
                clipOffset.x = -vt.x;
                MissionPanel.self.levelScroll.panel.clipOffset = clipOffset;
                UIManager.instance.ShowPanel("Panel_MISSION_New");
            }
            else
            {
                UIManager.instance.HidePanel("Panel_MISSION_New", false);
                // Stores the gift result, so the next OnNext check sees it.
                MissionPanel.self.isBigLevelComp = bigLevelGift;
                LevelData config = ConfigManager.Instance.GetLevelConfig(nextMissionIndex);
                AsyncOperation async = Application.LoadLevelAsync(config.scname);
                GameObject loadPanel = UIManager.instance.ShowPanel("Panel_LOADING", 500);
                // The loading panel opens game_START once the scene has loaded.
                loadPanel.GetComponent<LoadingPanel>().setNextPanel(async, "game_START");
            }
        }else
        {
            UIManager.instance.Back2MainUI("Panel_MISSION_New");
            // The next mission is locked: back to selection, still paging forward after boss
            // levels.
            if (currentLevelName == "game04-1" || currentLevelName == "stage1-6boss"
                || currentLevelName == "stage7-5boss"
                || currentLevelName == "stage2-5boss"
                || currentLevelName == "stage3-5boss"
                || currentLevelName == "stage4-5boss"
                || currentLevelName == "stage5-5boss"
                || currentLevelName == "stage6-5boss" )
            {
                MissionPanel.self.NextPage(MissionPanel.self.levelID + 1);
            }
        }
	}

	/// <summary>
	/// The checks run in order, and every gift branch needs IsCanShowGift. Mission 3 with role 4 at
	/// level 0, or mission 5 with role 8 at level 0, opens the matching role gift. Otherwise a 30%
	/// roll opens SuggestPanel, which calls ExecuteNext when hidden. Failing all of these,
	/// ExecuteNext runs now.
	/// </summary>
	public void Next()
    {
		if (timeArea.activeSelf) {
            if (AldeniaSDK.Instance.IsCanShowGift() && TmpRecordMgr.Instance.CurrentMission == 3 && GameRecordUtil.GetRoleLevel(4) == 0)
            {
                RoleGiftPanel.Create(ConfigManager.Instance.GetSuggestsConfig(33));
            }
            else if (AldeniaSDK.Instance.IsCanShowGift() && TmpRecordMgr.Instance.CurrentMission == 5 && GameRecordUtil.GetRoleLevel(8) == 0)
            {
                RoleGiftPanel.Create(ConfigManager.Instance.GetSuggestsConfig(34));
            }
            else if (AldeniaSDK.Instance.IsCanShowGift() && UnityEngine.Random.value < 0.3f)
            {
                UIManager.instance.HidePanel("game_COMPLETE", false);
				UIManager.instance.ShowPanel("SuggestPanel");
				SuggestsPanel.Instance.SetHideCall(ExecuteNext);
            }
            else
            {
                ExecuteNext();
            }
		}
	}

	public void ExecuteNext()
    {
		if(timeArea.activeSelf)
        {
            // Set here, but cleared again below when the current mission equals LevelSize.
            TmpRecordMgr.Instance.isOverNext = true;
			if(DataUtil.GetBool("GetPet_0") && !DataUtil.GetBool("PetGuide") &&  GameRecordUtil.IsMissionPass(3) && GameRecordUtil.IsMissionPass(4))
            {
                RoleRelatePanel.self.petGuide();
            }
			UIManager.instance.Back2MainUI("Role_Panel");
            if (TmpRecordMgr.Instance.CurrentMission == ConfigManager.Instance.LevelSize)
            {
                TmpRecordMgr.Instance.isOverNext = false;
            }

		}
	}
	public void OnSuperGrift()
    {
        if(GameRecordUtil.GetInt("FirstPayGift")==100)
            return;
        UIManager.instance.ShowPanel("Panel_SuperGift",1100);
    }

	public void OnRestart()
    {
		//重新加载游戏
		LevelData config = ConfigManager.Instance.GetLevelConfig(TmpRecordMgr.Instance.CurrentMission);
		AsyncOperation async = Application.LoadLevelAsync(config.scname);
		GameObject loadPanel = UIManager.instance.ShowPanel("Panel_LOADING", 500);
		loadPanel.GetComponent<LoadingPanel>().setNextPanel(async, "game_START");

        // LoadingPanel may set timeScale to 0 while waiting; it is set back to 1 here before the
        // reload.
        Time.timeScale = 1.0f;
        UIManager.instance.HidePanel("game_COMPLETE", false);//重新体验要把本关关掉，不然最后会有一关对错数据统计不出来。
        // Reset with the same mission index starts the same level's stats over.
        TmpRecordMgr.Instance.Reset(TmpRecordMgr.Instance.CurrentMission);


    }

	public void OnRefreshData()
    {
		// Mission 39 refreshes item 0 and any other mission N refreshes item N+1; then the current
		// mission's item is refreshed.
		int index = (TmpRecordMgr.Instance.CurrentMission == 39 ? 0 : TmpRecordMgr.Instance.CurrentMission + 1);
		for (int i = 0; i < MissionItem.missionItem.Count; i++)
        {
			if(MissionItem.missionItem[i].GetComponent<MissionItem>().missionIndex == index)
            {
				MissionItem.missionItem[i].GetComponent<MissionItem>().UpdateUI();
				break;
			}
		}
		for (int i = 0; i < MissionItem.missionItem.Count; i++)
        {
			if(MissionItem.missionItem[i].GetComponent<MissionItem>().missionIndex == TmpRecordMgr.Instance.CurrentMission)
            {
				MissionItem.missionItem[i].GetComponent<MissionItem>().UpdateUI();
				break;
			}
		}
	}
	/// <summary>
	/// A request while a shake runs is dropped, not queued or extended.
	/// </summary>
	public void PlayFullScreenShake(bool isLoop,float duration=1.0f)
    {
		if(isfullScrrenShake == true){
			return;
		}
		isfullScrrenShake = true;
		fullScreenShakeTime = duration;
		isLoopShake = isLoop;
	}
	

	void Update() {

		updateButtonLabel.text = PlayerControl.self.GetMaxHp() < 5 ? "level up" : "Stronger";
		if(GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) < 5){
			moreLevel.transform.parent.gameObject.SetActive(true);
			// Example: role level 3 shows 2 more levels needed.
			int level = 5 - GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID"));
			moreLevel.text = "" + level;
		}else{
			moreLevel.transform.parent.gameObject.SetActive(false);
		}

		if(pet!=null&&pet.GetComponent<Animation>()!=null&&!pet.GetComponent<Animation>().isPlaying){
			Destroy(pet);
			StartCoroutine(StartCoinEffect());
		}

		if(isfullScrrenShake)
		{
			fullScreenShakeTime -= Time.deltaTime;
			// A looping shake runs until StopFullScreenShake; otherwise it stops once the time
			// reaches 0. The offset is set on this object with z fixed at 1.
			if(isLoopShake||fullScreenShakeTime>0){
				frameTime += Time.deltaTime;
				// At 30 fps a new offset comes about every 33 ms; frameTime resets to 0, dropping
				// any leftover time.
				if(frameTime>1.0/fps){
					frameTime = 0;

					float rd1 = UnityEngine.Random.value;
					float rd2 = UnityEngine.Random.value;
					this.gameObject.transform.localPosition = new Vector3(shakeDelta*(-1.0f+2.0f*rd1),shakeDelta*(-1.0f+2.0f*rd2),1.0f);
					
				}
			}else{
				StopFullScreenShake();
			}
		}
	}
	/// <summary>
	/// Clears all shake state so the next request is accepted, and sets the current UI camera's
	/// viewport to the full screen.
	/// </summary>
	public void StopFullScreenShake()
    {
		isfullScrrenShake = false;
		fullScreenShakeTime = 0.0f;
		frameTime = 0.0f;
		isLoopShake = false;
		UICamera.currentCamera.rect = new Rect(0,0,1,1);
	}
	/// <summary>
	/// Acts only once the rows are shown. Under 5 max HP it opens RoleupPanel. With gifts allowed
	/// and role 3 or role 2 closed, it opens RoleAllUnlockPanel on 8+ unlocked pets or a 50% roll,
	/// else PetBuyPanel. Otherwise it opens PetBuyPanel under 8 pets, or buys diamonds.
	/// </summary>
	public void OnUpDate()
    {

		if (timeArea.activeSelf) {
			guideContent.SetActive(false);
			if(PlayerControl.self.GetMaxHp() < 5)
            {
				GameObject panel = UIManager.instance.ShowPanel("RoleupPanel", 600);
            }
            else
            {
                int unlock_num = Pet_Manager.GetPetUnlockNum();
                if(AldeniaSDK.Instance.IsCanShowGift())
                {
                    if(!GameRecordUtil.IsRoleOpen(3)||!GameRecordUtil.IsRoleOpen(2)){
                        if(unlock_num >= 8 || UnityEngine.Random.Range(0,100)<50){
                            GameObject RoleAllUnLockPanel_Obj = UIManager.instance.ShowPanel("RoleAllUnlockPanel", 500);
                            RoleAllUnLockPanel_Obj.GetComponent<RoleAllUnLockPanel>().preWindow = gameObject;
                        }else{
                            GameObject petGrift = UIManager.instance.ShowPanel ("PetBuyPanel", 600);
                            petGrift.GetComponent<petupdatepanel> ().preWindow = gameObject;
                        }
                        return;
                    }
                }
                if(unlock_num < 8){
                    
                    GameObject petGrift = UIManager.instance.ShowPanel ("PetBuyPanel", 600);
                    petGrift.GetComponent<petupdatepanel> ().preWindow = gameObject;
                    return;
                }
                // The currency panel gets this object as preWindow only if it exists after
                // BuyCurrency.
                GameRecordUtil.BuyCurrency (UICurrencyType.Diamond, 120, true, true);
                GameObject coinBuyPanel = UIManager.instance.GetPanel ("CurrencyBuyPanel_2");
                if (coinBuyPanel != null) {

                    coinBuyPanel.GetComponent<CurrencyBuyPanel_2> ().preWindow = gameObject;
                }
            }
        }
    }

    /// <summary>
    /// Each run adds the run's chests to the saved ChestNum.
    /// </summary>
    public void showButton() {
        buttons.SetActive(true);
        buttons.GetComponent<TweenScale>().ResetToBeginning();
        buttons.GetComponent<TweenScale>().Play(true);
		int ChestNum = GameRecordUtil.GetInt ("ChestNum");
		ChestNum += TmpRecordMgr.Instance.playerStat.Chest;
		GameRecordUtil.SetInt ("ChestNum", ChestNum);
		DoGuide ();
    }

	public void DoGuide(){
		LevelData data = ConfigManager.Instance.GetLevelConfig(TmpRecordMgr.Instance.CurrentMission);
		if (data.scname == "game02"&&!GameRecordUtil.IsHasRoleLevelMoreThan2()) {
			guideContent.SetActive(true);
		}
	}

    /// <summary>
    /// Example: 3725 s gives 1 h, 2 min, 5 s, shown as 01:02:05.
    /// </summary>
    private string TimeFormat(int _time)
    {
        int hour = _time / 3600;
        int min = (_time % 3600) / 60;
        int second = _time % 60;
        return getTwoLength(hour) + ":" + getTwoLength(min) + ":" + getTwoLength(second);
    }

    private string getTwoLength(int data)
    {
        if (data < 10)
        {
            return "0" + data;
        }
        return "" + data;
    }
	
    /// <summary>
    /// Hiding the buttons here lets each enable start without them.
    /// </summary>
    void OnDisable()
    {
        buttons.SetActive(false);
    }
}
