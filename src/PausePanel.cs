/*
 * Handles the in-game pause menu: resume, restart the current mission, or leave to the role screen
 * or the mission screen. Every exit sets Time.timeScale back to 1 so play runs at normal speed
 * afterwards.
 */
using UnityEngine;

using ZPStudio;

public class PausePanel : MonoBehaviour
{

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape resumes the game unless the currency purchase panel is open.
            if(UIManager.instance.GetPanel("CurrencyBuyPanel")!=null&&UIManager.instance.GetPanel("CurrencyBuyPanel").active==true)
            {
                return;
            }
            OnResume();
        }
    }

    /// <summary>
    /// 返回主菜单
    /// </summary>
    public void OnBackToMain()
    {
        Time.timeScale = 1.0f;
        gameObject.SetActive(false);
        UIManager.instance.Back2MainUI("Role_Panel");
    }
    private bool isExistBossUi = false;
    /// <summary>
    /// 重新玩
    /// </summary>
    public void OnRestart()
    {
        // Reloads the current mission's scene asynchronously; the loading panel receives the
        // operation and the name of the panel to show next.
        LevelData levelData = ConfigManager.Instance.GetLevelConfig(TmpRecordMgr.Instance.CurrentMission);

        AsyncOperation op = Application.LoadLevelAsync(levelData.scname);
        GameObject panel = UIManager.instance.ShowPanel("Panel_LOADING", 500);
        panel.GetComponent<LoadingPanel>().setNextPanel(op, "game_START");

        Time.timeScale = 1.0f;
        gameObject.SetActive(false);

        // Clears tutorial triggers, scores and the temporary record for this mission so the rerun
        // starts fresh.
        TutorialTrigger.RemoveAll();
        ScoreList.ResetAll();
        TmpRecordMgr.Instance.Reset(TmpRecordMgr.Instance.CurrentMission);
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void OnResume()
    {
        Time.timeScale = 1.0f;
        UIManager.instance.HidePanel("game_PAUSE", false);
        UIManager.instance.ShowPanel("game_running", 0);
    }

    /// <summary>
    /// 显示记录
    /// </summary>
    public void OnStore()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1.0f;
        UIManager.instance.Back2MainUI("Panel_MISSION_New");
    }


}
