/*
 * Holds references to the game's panels and shows or hides them. Awake resets time to normal
 * speed, hides every child and leaves only the start panel on. OnInitOver shows the play panel,
 * ShowCompletePanel opens the completion screen after a delay, and AddPanel instantiates extra
 * panels under this object. OnBack reopens the most recently stored panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 游戏中的UI管理:控制Panel的出现与消失
/// 如果有新的Panel 添加到Panel中
/// </summary>
public class PlayUIManager : MonoBehaviour {
	public static PlayUIManager self;
	public GameObject playPanel;
	public GameObject pausePanel;
    public GameObject gameStartPanel;
	public GameObject gameOverPanel;
    public GameObject gameOverPanel2;
    public GameObject gameCompletePanel;
    public GameObject optionPanel;

    public GameObject demoPanel1;
    public GameObject demoPanel2;
    public GameObject demoPanel3;

    public GameObject storePanel;

	public List<GameObject> backPanels;

	public float showCompletePanelDelay = 3f;
	void Awake () {
		self = this;
		backPanels = new List<GameObject>();
		Time.timeScale = 1;
		for (int i = 0;i < transform.childCount;i++) {
            transform.GetChild(i).gameObject.SetActive(false);
		}
        gameStartPanel.SetActive(true);

	}
	
	public void OnInitOver(){
		playPanel.SetActive(true);
	}

	public void ShowCompletePanel(){
		StartCoroutine(ExeShowCompletePanel());
	}

	IEnumerator ExeShowCompletePanel(){
		// WaitForSeconds uses scaled time, so this delay stalls while Time.timeScale is 0.
		yield return new WaitForSeconds(showCompletePanelDelay);
		self.gameCompletePanel.SetActive(true);
	}

	public GameObject AddPanel(GameObject panel){
		GameObject game = NGUITools.AddChild(this.gameObject, panel);
		game.SetActive(true);
		return game;
	}

	void OnBack(){
        // Pops the last stored panel and reactivates it; an empty list does nothing.
        if(backPanels.Count <= 0)
        {
            return;
        }
		GameObject go = backPanels[backPanels.Count-1];
        go.SetActive(true);
		backPanels.RemoveAt(backPanels.Count -1);
	}
}
