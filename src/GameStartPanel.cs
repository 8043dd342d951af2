using UnityEngine;

public class GameStartPanel : MonoBehaviour {

	/// <summary>
	/// Clearing isOverNext here ends the next-level handoff that ExecuteNext began.
	/// </summary>
	public void OnStartOver()
    {
		UIManager.instance.HidePanel("game_START", true);
        TmpRecordMgr.Instance.isOverNext = false;
    }
}
