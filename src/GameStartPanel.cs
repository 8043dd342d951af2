using UnityEngine;

public class GameStartPanel : MonoBehaviour {

	// Shown once a level's scene has loaded: the chosen hero replaces its "Player" placeholder.
	void Awake()
	{
		InitPlayer.initPlayer();
	}

	/// <summary>
	/// Clearing isOverNext here ends the next-level handoff that ExecuteNext began.
	/// </summary>
	public void OnStartOver()
    {
		UIManager.instance.HidePanel("game_START", true);
        TmpRecordMgr.Instance.isOverNext = false;
		UIManager.instance.ShowPanel("game_running");
		PlayPanel.self.initBtnEnable();
    }
}
