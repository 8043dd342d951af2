using UnityEngine;

/// <summary>
/// The player level-up panel "game_update". Every 5 cleared levels ("PlayerExp") raise the player
/// level ("PlayerLevel") by one.
/// </summary>
public class PlayerUpdate : MonoBehaviour
{
    private const int expPerLevel = 5;

    public UILabel levelLabel;

    /// <summary>
    /// True when the cleared levels reach the next level's threshold.
    /// </summary>
    public static bool IsPlayerUpdate(int playerLevel)
    {
        return GameRecordUtil.GetInt("PlayerExp") >= (playerLevel + 1) * expPerLevel;
    }

    // Shown after AddPlayLevel, so the new level.
    void OnEnable()
    {
        levelLabel.text = "Lv" + GameRecordUtil.GetInt("PlayerLevel");
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel("game_update");
        if (GameCompletePanel.self != null)
            GameCompletePanel.self.showButton();
    }
}
