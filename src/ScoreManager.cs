/*
 * Spawns the collection feedback seen during play: floating score labels and coin, heart, star and
 * nut effects from the ScoreList pools, plus souls, fruits and world coins created directly. Start
 * prefills the pools with this object as their parent, so ScoreList.self must already exist by
 * then. Heart and star effects also apply their rewards after a 0.4 second delay, healing the
 * player or raising the Star count and refreshing PlayPanel. Souls, fruits and coins are skipped
 * while the HUD is hidden.
 */
using UnityEngine;
using System.Collections;
using ZPStudio;

/// <summary>
/// 物件增长的管理中心，挂接在Grid（“/UIMap/First0Panel/Panel/Grid”）节点下
/// 增加新的物件，改这里
/// </summary>
public class ScoreManager : MonoBehaviour 
{

	public static ScoreManager self;

	public	GameObject scorePrefab;
    public  fruitType fruit;
	public GameObject 	goldCoinPrefab;
    public GameObject StatPrefab;
    public GameObject nutPrefab;
    public GameObject soulPrefab;
    public GameObject soulGamePrefab;
    public GameObject coinGamePrefab;
    public GameObject heartGamePrefab;

	/// <summary>
	/// Number of world coins that ShowCoin drops, and the x step between them.
	/// </summary>
	public int coinNum;
	public float coinSpace;

    
	private Vector3 defuatPos = new Vector3(0,0,0);

    void Awake()
    {
        self = this;
    }


    void Start()
    {
        ScoreList.self.InitContainer(this.gameObject, scorePrefab, goldCoinPrefab, heartGamePrefab, StatPrefab, nutPrefab);
    }

    /// <summary>
    /// 显示得分，并按类型播放物件效果（1 金币，3 心，4 星）
    /// </summary>
    public void Create(int score, int cointype = -1)
    {
        ShowScore(score);

        GameObject item = null;
        // Types other than 1, 3 and 4, including the default of -1, show only the score.
        if (cointype == 1)
        {
            item = ScoreList.self.getCoinObj(gameObject, goldCoinPrefab);
        }
        else if (cointype == 3)
        {
            item = ScoreList.self.getHeartObj(gameObject, heartGamePrefab);
            // The heal happens 0.4 seconds later, in delayDisplayHeart.
            StartCoroutine(delayDisplayHeart());
        }
        else if (cointype == 4)
        {
            item = ScoreList.self.getStarObj(gameObject, StatPrefab);
            // The Star count rises after 0.4 seconds through BackgroundWorker rather than a
            // coroutine.
            BackgroundWorker.Instance.Play(0.4f, new BackgroundWorker.DelayRunMethod(delayDisplayStar));
        }

        if (item != null)
        {
            item.SetActive(true);
            // Init starts the pooled effect, so every pooled coin, heart and star prefab needs a
            // CoinEffect.
            item.GetComponent<CoinEffect>().Init();
        }
    }

    /// <summary>
    /// 显示得分，并从指定位置播放星的效果
    /// </summary>
    public void Create(int score, Vector3 pos)
    {
        ShowScore(score);

        GameObject item = ScoreList.self.getStarObj(gameObject, StatPrefab);
        BackgroundWorker.Instance.Play(0.4f, new BackgroundWorker.DelayRunMethod(delayDisplayStar));

        if (item != null)
        {
            item.SetActive(true);
            // This overload always uses the star pool and starts the effect at pos.
            item.GetComponent<CoinEffect>().Init(pos);
        }
    }

    private void ShowScore(int score)
    {
        // Zero or negative scores show no label.
        if (score <= 0)
        {
            return;
        }
        GameObject scoreObj = ScoreList.self.getScoreObj(gameObject, scorePrefab);
        scoreObj.SetActive(true);

        // The tweens are rewound because a pooled label may have played them before.
        TweenAlpha alpha = scoreObj.GetComponentInChildren<TweenAlpha>();
        if (alpha)
        {
            alpha.ResetToBeginning();
            alpha.PlayForward();
        }
        TweenPosition move = scoreObj.GetComponentInChildren<TweenPosition>();
        if (move)
        {
            move.ResetToBeginning();
            move.PlayForward();
        }
        // The label anchors to the player's head position at the moment of scoring.
        scoreObj.GetComponent<ScoreLabel>().init(PlayerControl.self.headTransform.position, score);
    }

    /// <summary>
    /// 收集坚果
    /// </summary>
    public void CreateNut()
    {
        GameObject nut = ScoreList.self.getNutObj(gameObject, nutPrefab);
        nut.SetActive(true);
        nut.GetComponent<CoinEffect>().Init();
    }

    /// <summary>
    /// The fruit CraateFruit sets up. OnMoveOver destroys the fruit whose tween has finished, so
    /// fruits collected close together each go.
    /// </summary>
    GameObject obj;

    /// <summary>
    /// After one second, moves a world-space soul into the UI. Its screen position is converted
    /// through the NGUI camera with z set to zero, the world object is destroyed, and a UI soul is
    /// placed there and sent to its fixed position.
    /// </summary>
    private IEnumerator delayInit(GameObject obj)
    {
        yield return new WaitForSeconds(1);

        Vector3 screenPos = UnityEngine.Camera.main.WorldToScreenPoint(obj.transform.position);
        Vector3 uiPos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
            
        uiPos.z = 0f;
        
        DestroyImmediate(obj);

        GameObject uiobj = NGUITools.AddChild(gameObject, soulPrefab);
        uiobj.SetActive(true);

        // Particle emitters are advanced by one second so the UI soul appears already emitting.
        UnityEngine.ParticleEmitter[] pe = uiobj.GetComponentsInChildren<UnityEngine.ParticleEmitter>();
        foreach (UnityEngine.ParticleEmitter p in pe)
        {
            p.Simulate(1);
        }

        uiobj.transform.position = uiPos;
        uiobj.GetComponent<CoinEffect>().MoveToFixedPosition();
    }

    public void CreateSoul(Vector3 worldPos)
    {
        if (!PlayPanel.self.gameObject.activeSelf)
        {
            return;
        }
          
        // The world soul comes from soulGamePrefab, and delayInit swaps it for soulPrefab in the
        // UI after one second.
        GameObject soulObj = GameObject.Instantiate(soulGamePrefab);
        soulObj.transform.position = worldPos;
        StartCoroutine(delayInit(soulObj));
    }

   /// <summary>
   /// 得到水果
   /// </summary>
   /// <param name="fruitPrefab"></param>
   /// <param name="time"></param>
    public void CraateFruit(GameObject fruitPrefab, float time = 0.5f)
    {
        Vector3 objLocPos = new Vector3(0, 0, 0);
        if (!PlayPanel.self.gameObject.activeSelf)
        {
            return;
        }

        // The new fruit is parented under the game_running panel at its local origin with unit
        // scale, then tweened 150 units up over time seconds. OnMoveOver destroys it when the
        // tween ends.
        obj = GameObject.Instantiate(fruitPrefab);
        obj.transform.parent = UIManager.instance.GetPanel("game_running").transform;
        obj.transform.localPosition = objLocPos;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.SetActive(true);
        TweenPosition ps = TweenPosition.Begin(this.obj, time, new Vector3(objLocPos.x, objLocPos.y + 150, objLocPos.z));
        ps.AddOnFinished(OnMoveOver);
    }
    /// <summary>
    /// 收集金币
    /// </summary>
    /// <param name="worldPos"></param>
    public void CreatCoin(Vector3 worldPos)
    {
        if (!PlayPanel.self.gameObject.activeSelf)
        {
            return;
        }
        StartCoroutine(ShowCoin(worldPos));
    }

    IEnumerator ShowCoin(Vector3 worldPos)
    {
        Vector3 pos = worldPos;
        // Coins spawn 0.1 seconds apart, each coinSpace further in x and 7 higher. With coinSpace
        // 2 from (0,0), they land at (0,0), (2,7) and (4,14).
        for (int i = 0; i < coinNum; i++)
        {
            GameObject obj = GameObject.Instantiate(coinGamePrefab, pos, Quaternion.identity);
            yield return new WaitForSeconds(0.1f);
            pos = new Vector3(pos.x + coinSpace, pos.y + 7, pos.z);
        }
    }

    
    /// <summary>
    /// 收集到心 增加生命值
    /// </summary>
    /// <returns></returns>
	IEnumerator delayDisplayHeart()
	{
		yield return new WaitForSeconds(0.4f);
        // Heals one point and redraws the hearts without the hurt animation.
        PlayerControl.self.OnHeal(1);
		PlayPanel.self.UpdateBlood(false);
	}
    /// <summary>
    /// 增加每关的火焰标记
    /// </summary>
	void delayDisplayStar()
	{
		// The Star count drives the star icons that PlayPanel shows in UpdateGrid.
		TSingleton<TmpRecordMgr>.Instance.Star++;
		PlayPanel.self.UpdateUI();
	}

    void OnMoveOver()
    {
        // UITweener.current is the tween raising this callback, so each fruit destroys itself even
        // when several are moving at once.
        Destroy(UITweener.current.gameObject);
    }
}

/// <summary>
/// Serializable so the fruit prefabs can be assigned on ScoreManager in the inspector; PlayPanel
/// uses phy.
/// </summary>
[System.Serializable]
public class fruitType
{
    public GameObject apple;
    public GameObject orange;
    public GameObject banana;
    public GameObject watermelon;
    public GameObject phy;
}
