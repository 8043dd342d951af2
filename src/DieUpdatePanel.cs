using UnityEngine;

/// <summary>
/// Panel "RoleupPanel": the hero level-up popup. RoleUpCreator fills Roles, one per hero. On close
/// it shows preWindow again.
/// </summary>
public class DieUpdatePanel : MonoBehaviour
{
    public static DieUpdatePanel self;

    public GameObject[] Roles;

    public GameObject preWindow;

    void Awake()
    {
        self = this;
    }

    /// <summary>
    /// Shows hero roleId (1-based) at levelIndex (hero level - 1).
    /// </summary>
    public void UpdateChangeData(int roleId, int levelIndex)
    {
    }

    // Called by name through SendMessage from RoleUpCreator.
    public void UpdateRolesShow()
    {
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
