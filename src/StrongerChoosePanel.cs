using UnityEngine;

/// <summary>
/// Panel "StrongerChoosePanel2": the "get stronger" chooser.
/// </summary>
public class StrongerChoosePanel : MonoBehaviour
{
    public void UpdateAllDatas()
    {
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
