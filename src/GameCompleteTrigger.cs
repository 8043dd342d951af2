using UnityEngine;

/// <summary>
/// Level-end trigger on "Game Complete". xiongEr is the partner model whose texture InitPlayer
/// swaps when hero 3 plays.
/// </summary>
public class GameCompleteTrigger : MonoBehaviour
{
    public GameObject xiongEr;

    private bool isTriggered;

    void OnTriggerEnter(Collider other)
    {
        if (isTriggered || PlayerControl.self == null || other.gameObject != PlayerControl.self.gameObject)
        {
            return;
        }
        isTriggered = true;
        PlayerControl.self.GameComplete();
        PlayPanel.self.GameComplete();
    }
}
