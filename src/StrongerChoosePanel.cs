using UnityEngine;

/// <summary>
/// Panel "StrongerChoosePanel2": the "get stronger" chooser. It shows the current hero and opens
/// RoleStrongerPanel to level it up.
/// </summary>
public class StrongerChoosePanel : MonoBehaviour
{
    public UILabel roleName;
    public UILabel level;
    public UILabel life;

    void OnEnable()
    {
        UpdateAllDatas();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // the popups above it handle Escape themselves
            if (UIManager.instance.IsPanelActive("RoleStrongerPanel") || UIManager.instance.IsPanelActive("CurrencyBuyPanel_2"))
            {
                return;
            }
            OnClose();
        }
    }

    public void UpdateAllDatas()
    {
        int roleId = GameRecordUtil.GetInt("RoleID");
        int roleLevel = GameRecordUtil.GetRoleLevel(roleId);
        roleName.text = ConfigManager.Instance.GetHeroConfig(roleId).desc;
        level.text = "Lv" + roleLevel;
        HeroLevelConfig config = ConfigManager.Instance.GetHeroLevelConfig(roleLevel);
        life.text = "x" + (config != null ? config.life : 0);
    }

    public void OnStronger()
    {
        musicManager.self.onClickBtn();
        UIManager.instance.ShowPanel("RoleStrongerPanel", 600);
    }

    public void OnClose()
    {
        musicManager.self.onClickBtn();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Result of a RoleAdd2_3..4_5 purchase made while this panel is open; PaymentHandle leaves the
    /// level raise to this method.
    /// </summary>
    public void OnPayHeroCallBack(bool ok)
    {
        if (ok)
        {
            GameRecordUtil.AddRoleLevel(GameRecordUtil.GetInt("RoleID"), 1);
        }
        UpdateAllDatas();
    }
}
