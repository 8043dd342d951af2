/*
 * Keeps a persistent registry that loads UI panel prefabs from Resources by name, parents them
 * under UIRoot and caches them for reuse. Panels are shown, hidden or destroyed by name through
 * the pool; a destroyed panel leaves the pool, so the next ShowPanel loads it again. On the first
 * Start it runs a save-data migration per version code, begins loading the opening scene and shows
 * a loading panel to follow it. It also handles returning to the main UI scene and hiding and
 * restoring the boss panel.
 */
using System.Collections.Generic;
using UnityEngine;
using ZPStudio;

public class UIManager : MonoBehaviour 
{
	private const string UIPrefabPath = "tempprefab/";

	private UICamera camera;
	public UICamera CurCamera
	{
		get
		{
			// Looked up lazily from the first child Camera and cached after that.
			if(null == camera)
			{
				Camera c = GetComponentInChildren<Camera>();
				camera = c.GetComponent<UICamera>();
			}

			return camera;
		}
	}

	public Transform UIRoot;
	
	private Dictionary<string, GameObject> PanelsPool = new Dictionary<string, GameObject>();

	private bool isStart = false;

	public static UIManager instance;
	// Use this for initialization
	void Awake () 
	{
		instance = this;
		GameObject.DontDestroyOnLoad(this.gameObject);
		UnityActivity.Instance.InitSDK();

		Log.Info("Screen___width:{0}, height:{1}", Screen.width, Screen.height);
		// A 2048x1536 screen has a ratio of 0.75, so it gets manualHeight 850; a 1920x1080 screen
		// (0.5625) keeps the prefab value.
		if(Screen.height > 720 && (Screen.height*1.0f / Screen.width) > 0.7)
		{
			UIRoot.GetComponent<UIRoot>().manualHeight = 850;
		}
	}
	
	void Start () 
	{
		if (isStart) {
			return;
		}
		// 初始化加载场景
		isStart = true;
		fixVisionData();
		AsyncOperation async = Application.LoadLevelAsync("opening");
		// Priority 500 puts the loading panel at local z -500, in front of default panels at z 0.
		GameObject panel = ShowPanel("Panel_LOADING",500);
		panel.GetComponent<LoadingPanel>().setNextPanel(async,"LogoMAIN");

	}

	public GameObject ShowPanel(string panelName, int priority = 0)
	{
		GameObject panel = GetPanel(panelName);
		if(null == panel)
		{
			GameObject panelPrefab = (GameObject)Resources.Load(UIPrefabPath+panelName, typeof(GameObject));
			if(panelPrefab == null)
			{
				Debug.Log("Resource/tempprefab/"+panelName + " don't exist!");
				return null;
			}
			
			panel = GameObject.Instantiate(panelPrefab);
			panel.transform.parent = UIRoot;
			panel.transform.localScale = Vector3.one;			
			panel.transform.localPosition = Vector3.zero +Vector3.forward*(float)(priority* -1);
			// The panel is keyed by its prefab name, so later calls reuse this instance instead of
			// loading it again.
			PanelsPool.Add(panelName, panel);
		}

		panel.SetActive(true);

		return panel;
	}

	public void HidePanel(string panelName, bool isDestroy = false) 
	{
		GameObject panel = GetPanel(panelName);
		if (null == panel) 
		{
			Debug.Log("Can't HidePanel : " + panelName + " Because it not exist!");
			return;
		}

		if(isDestroy)
		{
			// Removing the key along with the object stops GetPanel from returning a destroyed
			// panel.
			PanelsPool.Remove(panelName);
			GameObject.Destroy(panel);
		}else{
			if(panel.activeSelf)
				panel.SetActive(false);
		}
	}

	public void HideAllPanel() {
		foreach (GameObject item in PanelsPool.Values) {
			item.SetActive(false);
		}
	}

	public GameObject GetPanel(string panelName)
	{
		if(PanelsPool.ContainsKey(panelName))
		{
			return PanelsPool[panelName];
		}

		return null;
	}

	public bool IsPanelActive(string panelName)
	{
		GameObject panel = GetPanel(panelName);
		if(null == panel)
			return false;
		return panel.activeSelf;
	}
	
	public void Back2MainUI(string showPanelName)
	{
		TutorialTrigger.RemoveAll();
		ScoreList.ResetAll();

		HideAllPanel();
		if(Application.loadedLevelName!="main UI")
		{
			AsyncOperation async = Application.LoadLevelAsync("main UI");
			// Only Role_Panel waits behind the loading screen; any other panel is shown at once,
			// even while the scene is still loading.
			if(showPanelName=="Role_Panel")
			{
				GameObject panel = instance.ShowPanel("Panel_LOADING",500);
				panel.GetComponent<LoadingPanel>().setNextPanel(async, showPanelName);
				return;
			}
		}
		instance.ShowPanel(showPanelName, 0);
	}
	public void fixVisionData()
	{
		Debug.Log("dev_versioncode"+PaymentSDK.getInstance().getVersionCode());
		// Runs once per new version code. For each world 0 to 7 that is marked passed, the
		// matching pet i+1 is raised to at least level 1. The pass flag and that pet's
		// isSearchTime string are then cleared. Storing the version code afterwards stops this
		// from repeating.
		if (PlayerPrefs.GetInt("VersionCode") < PaymentSDK.getInstance().getVersionCode()) {
			
			for (int i = 0; i < 8; i++) {
				if(GameRecordUtil.GetPassWorld(i) == true && Pet_Manager.GetPetLevel(i+1) >= 0)
				{
					int level = Pet_Manager.GetPetLevel(i+1);
					level = level == 0 ? 1:level;
					Pet_Manager.SetPetLevel(i+1,level); 
					GameRecordUtil.SetPassWorld(i, false);
					PlayerPrefs.SetString("isSearchTime"+(i+1), string.Empty);
				}
			}
			PlayerPrefs.SetInt("VersionCode", PaymentSDK.getInstance().getVersionCode());
		}
	}

	public void ResetBossUI() {
		HidePanel("boss_UI", false);
		isExistBossUi = false;
	}
	/// <summary>
	/// Records whether the boss panel was visible when HideBossUI ran, so ShowBossUI brings it back
	/// only in that case.
	/// </summary>
	private bool isExistBossUi = false;
	public void HideBossUI(){
		GameObject boss_UI = UIManager.instance.GetPanel("boss_UI");
		isExistBossUi = (boss_UI != null && boss_UI.activeSelf)?true:false;
			
		if(boss_UI  &&  boss_UI.activeSelf ){
			boss_UI.SetActive(false);
		}
	}
	public void ShowBossUI(){
		if(isExistBossUi){
			UIManager.instance.ShowPanel("boss_UI");
		}
	}
}
