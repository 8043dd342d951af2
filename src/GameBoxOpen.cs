using UnityEngine;

/// <summary>
/// Panel "game_BoxOpen": opens the chests found in the level at level end. Closing it shows the
/// result buttons of the complete panel.
/// </summary>
public class GameBoxOpen : MonoBehaviour
{
    private int boxNum;

    public void setBoxNum(int chests)
    {
        boxNum = chests;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel("game_BoxOpen");
        if (GameCompletePanel.self != null)
        {
            GameCompletePanel.self.showButton();
        }
    }
}
