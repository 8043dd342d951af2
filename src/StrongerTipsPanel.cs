using UnityEngine;

/// <summary>
/// Panel "StrongerTipsPanel2": "hero too weak" tip before a mission whose life need is above the
/// hero's. It offers the stronger chooser or playing anyway.
/// </summary>
public class StrongerTipsPanel : MonoBehaviour
{
    public UILabel tip;

    private MissionItem missionItem;

    // set by MissionItem right after it shows this panel
    public MissionItem curMissionItem
    {
        get { return missionItem; }
        set
        {
            missionItem = value;
            int need = ConfigManager.Instance.GetLevelConfig(value.missionIndex).life;
            HeroLevelConfig hero = ConfigManager.Instance.GetHeroLevelConfig(GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")));
            tip.text = "This level needs x" + need + " life, your hero has x" + (hero != null ? hero.life : 0);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClose();
        }
    }

    public void OnPlay()
    {
        musicManager.self.onClickBtn();
        gameObject.SetActive(false);
        missionItem.startGame(true);
    }

    public void OnStronger()
    {
        musicManager.self.onClickBtn();
        gameObject.SetActive(false);
        UIManager.instance.ShowPanel("StrongerChoosePanel2", 500);
    }

    public void OnClose()
    {
        musicManager.self.onClickBtn();
        gameObject.SetActive(false);
    }
}
