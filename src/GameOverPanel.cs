/*
 * Handles the game-over buttons: revive the player, reload the current level's scene, or open the
 * store, pushing this panel onto the back list.
 */
using UnityEngine;

public class GameOverPanel : MonoBehaviour {

	public void OnAnimationOver()
    {
    }

	public void Resurrect()
    {
		gameObject.SetActive(false);

		PlayerControl.self.Resurrect();
	}

	public void Restart()
    {
		LevelData config = ConfigManager.Instance.GetLevelConfig(TmpRecordMgr.Instance.CurrentMission);
		Application.LoadLevelAsync(config.scname);

		gameObject.SetActive(false);
	}

	public void Back()
    {
	}


	public void OnStore()
    {
		gameObject.SetActive(false);
		PlayUIManager.self.AddPanel(PlayUIManager.self.storePanel);
		PlayUIManager.self.backPanels.Add(gameObject);
	}
}
