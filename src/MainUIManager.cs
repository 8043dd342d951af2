/*
 * Holds the main menu panels and a list of panels to return to; Awake hides every child and shows
 * only RolePanel.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUIManager : MonoBehaviour {

    public static MainUIManager self;

    //显示大小关卡的UI面板
    public GameObject missionPanel;
    public GameObject settingPanel;
	public GameObject storePanel;
    public GameObject ToolsPanel;
    public GameObject WeaponPanel;
    public GameObject RolePanel;
	public GameObject LotteryPanel;
    public GameObject PetPanel;

    public GameObject missionStarPrefab;
    public GameObject missionLockPrefab;

    public List<GameObject> backPanels;

    void Awake()
    {
        self = this;
        backPanels = new List<GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        RolePanel.SetActive(true);
    }

    /// <summary>
    /// Reactivates the most recently added panel and removes it; needs at least one entry.
    /// </summary>
    public void OnBack()
    {
        GameObject go = backPanels[backPanels.Count - 1];
        go.SetActive(true);
        backPanels.RemoveAt(backPanels.Count - 1);
    }
}
