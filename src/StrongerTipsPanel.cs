using UnityEngine;

/// <summary>
/// Panel "StrongerTipsPanel2": "hero too weak" tip before a mission. It offers the stronger
/// chooser or playing anyway.
/// </summary>
public class StrongerTipsPanel : MonoBehaviour
{
    public MissionItem curMissionItem;

    public void OnPlay()
    {
        gameObject.SetActive(false);
        curMissionItem.startGame(true);
    }
}
