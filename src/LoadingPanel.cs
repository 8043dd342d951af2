/*
 * Shows a random tip and a progress bar while a scene loads from setNextPanel's AsyncOperation. It
 * then waits for DoRecord work and config loading before opening the named panel. The game stays
 * paused with timeScale 0 meanwhile.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour {

    private AsyncOperation asy;
	private string NextPanel;

    public UILabel tips;
    public UILabel percent;
    public UIProgressBar bar;

    /// <summary>
    /// Bar cap during loading, so progress 0.5 shows 49%; the bar reaches it only after a frame
    /// with progress 1, so finishing takes one extra frame.
    /// </summary>
    private readonly float ScenePerent = 0.99f;

    private string[] tipsShow = { "tips：[00ff00]“！”[-]There are treasures in the golden stone, and the collision stone gets",
            "tips：Find a hidden secret room to get a treasure",
            "tips：Continuous click on the jump button to perform two jumps in the air",
            "tips：Some stars will hide in the golden stones, don't miss it",
            "tips：Each character has its own exclusive outfit, set off with cool gear",
        };

    void OnEnable() {
        if (tips != null)
        {
            // Integer Random.Range excludes 5, picking any of the five tips.
            tips.text = tipsShow[Random.Range(0, 5)];
            setPercent(0);
        }
    }

	private void setPercent(float _percent)
    {
        bar.value = _percent;
        percent.text = "    " + (int)(bar.value * 100) + "%";
    }

	void showNextPanel(){
		if (NextPanel.Length > 0) {
			UIManager.instance.ShowPanel (NextPanel, 100);
            // Role_Panel also brings up PublicMenuPanel if it is missing or inactive.
            if (NextPanel.Equals("Role_Panel"))
            {
                GameObject pub = UIManager.instance.GetPanel("PublicMenuPanel");
                if(pub == null || !pub.activeSelf){
                    UIManager.instance.ShowPanel("PublicMenuPanel", 100);
                }
                
            }
		}
	}

	void Update ()
    {
        if (asy == null)
            return;

        if (asy.progress >= 1 && bar.value >= ScenePerent)
        {
			if(DoRecord.Instance == null || DoRecord.Instance.GetRemainCount() == 0){
				if(ConfigManager.Instance.IsLoaded){
					Time.timeScale = 1;
					setPercent(1);
					UIManager.instance.HidePanel ("Panel_LOADING", false);
					showNextPanel();
					asy = null;
				}else{
					Time.timeScale = 0;
				}
			}else{
				Time.timeScale = 0;
			}
		}else{
			setPercent(ScenePerent * asy.progress);
		}
	}

	public void setNextPanel(AsyncOperation asy, string NextPanel){
		this.asy = asy;
		this.NextPanel = NextPanel;
	}
}
