using UnityEngine;

/// <summary>
/// Panel "RoleupPanel": the hero level-up popup. RoleUpCreator fills Roles, one per hero. It shows
/// the hero with its stats now and at the next level and buys that level; on close it shows
/// preWindow again.
/// </summary>
public class DieUpdatePanel : MonoBehaviour
{
    public static DieUpdatePanel self;

    public GameObject[] Roles;

    public GameObject preWindow;

    public UILabel roleName;
    public UILabel curLevel;
    public UILabel curLife;
    public UILabel curBullet;
    public UILabel nextLevel;
    public UILabel nextLife;
    public UILabel nextBullet;
    // price of the next level
    public UILabel cost;
    // level-up buttons, hidden at max level
    public GameObject buyBtns;

    private int roleId = 1;

    void Awake()
    {
        self = this;
    }

    void OnEnable()
    {
        roleId = GameRecordUtil.GetInt("RoleID");
        UpdateChangeData(roleId, GameRecordUtil.GetRoleLevel(roleId) - 1);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject currencyBuyPanel = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
            if (currencyBuyPanel != null && currencyBuyPanel.activeSelf)
            {
                return;
            }
            OnClose();
        }
    }

    /// <summary>
    /// Shows hero roleId (1-based) at levelIndex (hero level - 1).
    /// </summary>
    public void UpdateChangeData(int roleId, int levelIndex)
    {
        this.roleId = roleId;
        int level = levelIndex + 1;
        int max = ConfigManager.Instance.RoleMaxLevel;
        roleName.text = ConfigManager.Instance.GetHeroConfig(roleId).desc;
        // a locked hero is shown at level 1 and cannot be levelled here
        HeroLevelConfig cur = ConfigManager.Instance.GetHeroLevelConfig(Mathf.Max(level, 1));
        HeroLevelConfig next = ConfigManager.Instance.GetHeroLevelConfig(Mathf.Clamp(level + 1, 1, max));
        curLevel.text = "Lv" + cur.level;
        curLife.text = "x" + cur.life;
        curBullet.text = "x" + cur.bulletSize;
        nextLevel.text = "Lv" + next.level;
        nextLife.text = "x" + next.life;
        nextBullet.text = "x" + next.bulletSize;
        buyBtns.SetActive(level >= 1 && level < max);
        if (level < 1)
        {
            cost.text = "Not unlocked";
        }
        else if (level >= max)
        {
            cost.text = "Full level";
        }
        else if (level == 1)
        {
            cost.text = "Free";
        }
        else
        {
            cost.text = ConfigManager.Instance.GetPayConfig(NextLevelCharge(level)).rmbcost / 100f + " yuan";
        }
        UpdateRolesShow();
    }

    // Called by name through SendMessage from RoleUpCreator.
    public void UpdateRolesShow()
    {
        for (int i = 0; i < Roles.Length; i++)
        {
            if (Roles[i] != null)
            {
                Roles[i].SetActive(i == roleId - 1);
            }
        }
    }

    // Level 2 costs RoleAdd2_3, level 3 RoleAdd3_4 and so on.
    private ChargeID NextLevelCharge(int level)
    {
        return (ChargeID)(9 + (level - 2));
    }

    /// <summary>
    /// Buys the next level: level 1 to 2 is free, higher levels are paid.
    /// </summary>
    public void OnUpdate()
    {
        musicManager.self.onClickBtn();
        int level = GameRecordUtil.GetRoleLevel(roleId);
        if (level < 1 || level >= ConfigManager.Instance.RoleMaxLevel)
        {
            return;
        }
        if (level == 1)
        {
            GameRecordUtil.AddRoleLevel(roleId, 1);
            UpdateChangeData(roleId, level);
            if (UIManager.instance.IsPanelActive("Role_Panel"))
            {
                RoleRelatePanel.self.OnPaymentResult();
            }
            return;
        }
        PaymentManager.Instance.StartPayment(NextLevelCharge(level), null, null);
    }

    /// <summary>
    /// Buys the max level at once.
    /// </summary>
    public void OnAllUpdate()
    {
        musicManager.self.onClickBtn();
        int level = GameRecordUtil.GetRoleLevel(roleId);
        if (level < 1 || level >= ConfigManager.Instance.RoleMaxLevel)
        {
            return;
        }
        PaymentManager.Instance.StartPayment(ChargeID.RoleAdd_Max, null, null);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
        if (preWindow != null)
        {
            preWindow.SetActive(true);
            preWindow = null;
        }
    }
}
