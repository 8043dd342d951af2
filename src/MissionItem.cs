/*
 * Drives one level button on the level-select screen. It shows a lock, a star rating and a diamond
 * reward based on saved progress and level config. When clicked, it either opens the unlock panel
 * or loads the level's scene. Every instance adds itself to a static list in Awake, and the
 * creator uses that list to number levels. Start fills in the reward and star target once
 * missionIndex has been set, and OnEnable re-reads progress each time the item is shown. UpdateUI
 * is also hooked into the unlock panel and mission panel, so the button refreshes after they
 * change state.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using ZPStudio;

public class MissionItem : MonoBehaviour
{
    private UILabel missionLabel;
    public GameObject star;
    public UISprite levelBg;
    public GameObject[] Roles;
	public GameObject PlayEffect;

    /// <summary>
    /// Shared by all items; its Count when an item is created becomes that item's missionIndex, and
    /// it grows with every instantiated item.
    /// </summary>
    public static List<GameObject> missionItem = new List<GameObject>();
    static GameObject MaxLevel;
    private Transform lockItemTrans;
    private UILabel DiamCount;
    public UILabel littleLevelName;
    /// <summary>
    /// Stays -1 until the creator assigns it; Start and later calls rely on the assigned value.
    /// </summary>
    public int missionIndex = -1;
    private MissionStar starObj;

    private void Awake()
    {
        MissionItem.missionItem.Add(this.gameObject);

        missionLabel = GetComponentInChildren<UILabel>();
        lockItemTrans = transform.Find("lock");
        // Passing true includes inactive children, so the label is found even while the reward
        // badge is hidden; the first match is used.
        DiamCount = transform.Find("diam").GetComponentsInChildren<UILabel>(true)[0];
        star.SetActive(true);
        starObj = star.GetComponent<MissionStar>();
        // The star is left hidden here; OnEnable or UpdateUI shows it once the level counts as
        // unlocked.
        star.SetActive(false);
    }

    void Start()
    {
        
        // Unlike Awake, this runs after the creator has set missionIndex, so the reward lookup
        // uses the real level; e.g. a reward of 5 shows "x5".
        DiamCount.text = "x" + ConfigManager.Instance.GetLevelConfig(missionIndex).reward;
        	                
        Debug.Log ("levels_" + missionIndex + "    reward" +DiamCount.text);
        starObj.levelID = missionIndex;
        UpdateUI();

        Advertisement.Show();
    }

	void OnEnable()
	{
        if (IsUnlock())
        {
            //解锁获得星星
            if (!star.activeSelf)
            {
				// Recording the mission as open keeps it unlocked later through IsMissionOpen,
				// even if the star total alone would not be enough.
				GameRecordUtil.SetMissionOpen (missionIndex);
                if (star != null)
                {
                    star.SetActive(true);
                }

    			
                lockItemTrans.gameObject.SetActive(false);
            }
        }
        if (star != null && star.activeSelf)
        {
            if (starObj != null) {
                starObj.SetStar(GameRecordUtil.GetMissionStar(missionIndex));
            }
        }
       

        // A passed level hides the diamond reward badge; an unpassed level shows it only when
        // unlocked.
        if (GameRecordUtil.IsMissionPass(missionIndex))
        {
            DiamCount.transform.parent.gameObject.SetActive(false);
           
        }
        else
        {
            if (IsUnlock() && DiamCount != null)
            {
                DiamCount.transform.parent.gameObject.SetActive(true);
                
            }
        }
    }


    #region 锁操作
    //解锁

    public void OnClick()
    {
      	musicManager.self.onClickBtn();

		MissionPanel.self.eggStartIndex = MissionPanel.self.levelID;

        if (!IsUnlock())
        {
            // For a locked level, opens the unlock panel at depth 400 and subscribes UpdateUI so
            // this button refreshes when the panel reports an unlock.
            UIManager.instance.ShowPanel("Panel_UNLOCK", 400);
            UnlockPanel.self.unlockEvent += UpdateUI;
            UnlockPanel.self.Show(missionIndex);
        }
        else
        {
			// Ignores the click while a scene is already loading, so two loads are not started.
			if(Application.isLoadingLevel)
				return;

			startGame(false);
           
        }
    }

    public void startGame(bool isForce)
    {
        HeroLevelConfig hlconfig = ConfigManager.Instance.GetHeroLevelConfig(GameRecordUtil.GetRoleLevel((GameRecordUtil.GetInt("RoleID"))));
        // Enters the level when forced, or when the level's life requirement is within the current
        // role's level life; e.g. level life 120 against hero life 100 shows the stronger-tips
        // panel unless isForce is true.
        if (isForce || ConfigManager.Instance.GetLevelConfig(missionIndex).life <= hlconfig.life)
        {

            MissionPanel mp = UIManager.instance.GetPanel("Panel_MISSION_New").GetComponent<MissionPanel>();
            mp.curlevelItem += UpdateUI;
            // Reset with this index comes before reading CurrentMission below, which supplies the
            // scene name.
            TmpRecordMgr.Instance.Reset(missionIndex);
            UIManager.instance.HidePanel("Panel_MISSION_New", false);

            string levelname = ConfigManager.Instance.GetLevelConfig(TmpRecordMgr.Instance.CurrentMission).scname;
            Log.Info("enter level__{0}", levelname);

            AsyncOperation async = Application.LoadLevelAsync(levelname);
            GameObject loadingPanel = UIManager.instance.ShowPanel("Panel_LOADING", 500);
            // The loading panel receives the async operation and the name of the panel to show
            // when loading ends.
            loadingPanel.GetComponent<LoadingPanel>().setNextPanel(async, "game_START");
        }
        else
        {
            GameObject strongerPanel = UIManager.instance.ShowPanel("StrongerTipsPanel2", 500);
            strongerPanel.GetComponent<StrongerTipsPanel>().curMissionItem = this;
        }
    }

    /// <summary>
    /// Returns true when the level is unlocked.
    /// </summary>
    public bool isLevelUnlocked()
    {
        return IsUnlock();

    }


    private bool IsUnlock()
    {
        // A level is unlocked if it is already recorded open or the total stars reach its
        // threshold; e.g. unlockStar 30 with 28 stars stays locked unless it was opened before.
        if (GameRecordUtil.IsMissionOpen(missionIndex) || GameRecordUtil.GetTotalMissionStar() >= ConfigManager.Instance.GetLevelConfig(missionIndex).unlockStar)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Applies the same unlock rule to any level id, without needing an instance.
    /// </summary>
    public static bool IsUnlock(int _id) {
        if (GameRecordUtil.IsMissionOpen(_id) || GameRecordUtil.GetTotalMissionStar() >= ConfigManager.Instance.GetLevelConfig(_id).unlockStar)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Unlocked items hide the lock, show the star with the saved rating, and show the reward only
    /// if the level is not yet passed. Locked items show the lock and hide both the star and the
    /// reward.
    /// </summary>
    public void UpdateUI()
    {
        if (IsUnlock() && lockItemTrans != null)
        {
            lockItemTrans.gameObject.SetActive(false);
            if (!GameRecordUtil.IsMissionPass(missionIndex))
            {
                DiamCount.transform.parent.gameObject.SetActive(true);
            }
        }
        else if (lockItemTrans != null && !IsUnlock())
        {
            lockItemTrans.gameObject.SetActive(true);
            DiamCount.transform.parent.gameObject.SetActive(false);
        }

		if(IsUnlock())
		{
			starObj.SetStar(GameRecordUtil.GetMissionStar(missionIndex));
			if(lockItemTrans!=null)
			{
				lockItemTrans.gameObject.SetActive(false);
				if (!GameRecordUtil.IsMissionPass(missionIndex))
				{
					DiamCount.transform.parent.gameObject.SetActive(true);
				}
			}
			star.SetActive(true);
		}
		else
		{
			if(lockItemTrans!=null)
			{
				lockItemTrans.gameObject.SetActive(true);
			}
			DiamCount.transform.parent.gameObject.SetActive(false);
			star.SetActive(false);
		}
    }
    #endregion
}
