/*
 * Drives the title screen. On enable it shows the player id, allows loading and, when a network is
 * reachable, sends a web request whose completion also sets that flag. Start copies the SDK music
 * setting into both stored volumes, hides buttons the SDK does not offer, and refreshes the unread
 * mail badge. Button handlers open SDK pages or help panels, toggle sound, or, through OnLoading,
 * move to the role panel. Escape exits the game unless the help or about panel is open.
 */
using UnityEngine;
using System.Collections;
using ZPStudio;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class OpeningScene : MonoBehaviour {
    public GameObject settingHide;
    public GameObject musicOff;
    public GameObject MoreGame;
	public GameObject KefuObj;

    public UILabel mailCntLbl;
    public UILabel Uid;
    // 是否可以登陆
    bool canLoading;

    public static OpeningScene self;

    void Awake(){
    	self = this;
    }

    void OnEnable()
    {
        Uid.text = "GAMEID:" + TSingleton<AldeniaSDK>.Instance.GetUID();
        Invoke("wait", 3.0f);
        canLoading = true;
        showLogin();
    }

    public void wait() {
        canLoading = true;
    }

    void Start()
    {
        // Music and effect volumes are both set to 1 or both to 0 from the SDK flag, and the mute
        // icon shows only at 0.
        GameRecordUtil.MusicVolumn = GameRecordUtil.EffectVolumn = PaymentSDK.getInstance().isMusic() ? 1f : 0f;
        musicOff.SetActive(GameRecordUtil.MusicVolumn == 0);

        if (false == PaymentSDK.getInstance().haveMoreGame())
            MoreGame.SetActive(false);
			
		if(TSingleton<AldeniaSDK>.Instance.IsCP()) {
			KefuObj.SetActive(false);
		}

        updateMailCnt();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject help = UIManager.instance.GetPanel("Panel_Help");
            GameObject about = UIManager.instance.GetPanel("Panel_ABOUT");
            // An open help or about panel takes Escape. && binds tighter than ||, so each null
            // check pairs with its own activeSelf.
            if (null != help && help.activeSelf || null != about && about.activeSelf)
                return;

            OnClose();
        }
    }

    public void OnLoading()
    {
        // Does nothing while canLoading is false. Otherwise it hides this screen and returns to
        // the main UI on the role panel. If GetPanel finds no mission panel, it is shown and then
        // hidden.
        if (!canLoading) return;
        musicManager.self.onClickBtn();
        gameObject.SetActive(false);
        UIManager.instance.Back2MainUI("Role_Panel");
        if (null == UIManager.instance.GetPanel("Panel_MISSION_New"))
        {
            UIManager.instance.ShowPanel("Panel_MISSION_New");
            UIManager.instance.HidePanel("Panel_MISSION_New", false);
        }
    }
    /// <summary>
    /// 客服界面（厂商使用，渠道不能打开）
    /// </summary>
	public void OnKefu() {
		TSingleton<AldeniaSDK>.Instance.OpenKefu();
		musicManager.self.onClickBtn();
	}
    /// <summary>
    /// 更多游戏
    /// </summary>
    public void OnMoreGame()
    {
        musicManager.self.onClickBtn();
        PaymentSDK.getInstance().startMoreGame();
    }
    /// <summary>
    /// 邮件界面红点更新
    /// </summary>
    public void updateMailCnt()
    {
        int mailCount = TSingleton<AldeniaSDK>.Instance.GetUnReadMailCount();
        // A count of zero hides the badge's parent object; any other count shows it with the
        // number.
        if (0 == mailCount)
            mailCntLbl.parent.gameObject.SetActive(false);
        else
        {
            mailCntLbl.parent.gameObject.SetActive(true);
            mailCntLbl.text = mailCount.ToString();
        }
    }
    /// <summary>
    /// 邮件界面
    /// </summary>
    public void OnOpenMail()
    {
        musicManager.self.onClickBtn();
        TSingleton<AldeniaSDK>.Instance.OpenMailPage();
    }
    /// <summary>
    /// 兑换界面（厂商使用）
    /// </summary>
    public void OnCDKey()
    {
        musicManager.self.onClickBtn();
        TSingleton<AldeniaSDK>.Instance.OpenCDKey();
    }

    public void OnClose()
    {
        musicManager.self.onClickBtn();
        PaymentSDK.getInstance().exitGame();
    }

    public void OnSetting()
    {
        if (settingHide.activeSelf)
            settingHide.SetActive(false);
        else
            settingHide.SetActive(true);
        musicManager.self.onClickBtn();
        UnityEngine.Random.Range(0, 100);
    }

    public void OnMusic()
    {
        // Flips music between 1 and 0 and copies the result to effects; a volume that is neither,
        // such as 0.5, becomes 1.
        GameRecordUtil.MusicVolumn = (GameRecordUtil.MusicVolumn == 1) ? 0 : 1;
        GameRecordUtil.EffectVolumn = GameRecordUtil.MusicVolumn;
        musicOff.SetActive(GameRecordUtil.MusicVolumn == 0);
        Debug.Log("Sound");
        musicManager.self.onClickBtn();
    }

    public void OnHelp()
    {
        Debug.Log("help!");
        UIManager.instance.ShowPanel("Panel_Help", 10);
        musicManager.self.onClickBtn();
    }

    public void OnAbout()
    {
        Debug.Log("on");
        UIManager.instance.ShowPanel("Panel_ABOUT", 10);
        musicManager.self.onClickBtn();
    }
	
	public void showLogin()
    {
        // No request is sent without a network, so canLoading keeps the value OnEnable gave it.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        StartCoroutine(GetTime());
    }
	
	IEnumerator GetTime ()
	{
        Dictionary<string, string> table = new Dictionary<string, string>();
        table.Add("content", "text/html; charset=utf-8");
        WWW www = new WWW("http://open.baidu.com/special/time/", null, table);
        yield return www;
        // Set once the request completes, whether or not it succeeded.
        canLoading = true;
	}

    private bool isCanLogin(System.DateTime time)
    {
        string loginTime = DataUtil.GetString("LastLoginTime");
        if (loginTime == string.Empty)
        {
            DataUtil.SetInt("LoginDay", 1);
            DataUtil.SetString("LastLoginTime", time.ToString());
            return true;
        }

        System.DateTime myLoginTime = System.DateTime.Parse(loginTime);
        double timeSpace = time.Subtract(myLoginTime).TotalSeconds;
        if (timeSpace < 24 * 3600)
        {
            return false;
        }
        else if (timeSpace < 2 * 24 * 3600)
        {
            DataUtil.SetString("LastLoginTime", time.ToString());
            DataUtil.SetInt("LoginDay", 1 + DataUtil.GetInt("LoginDay"));
        }
        else
        {
            DataUtil.SetString("LastLoginTime", time.ToString());
            DataUtil.SetInt("LoginDay", 1);
        }
        return true;
    }

    private static string GetRegexStr(string html, string regex)
    {
        Regex reg = new Regex(regex);
        return reg.Matches(html)[0].Value;
    }

    public void onBaidu1813(){
    }
}
