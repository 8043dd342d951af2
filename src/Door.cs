/*
 * Hurts the player on every physics step that anything stays inside this trigger, unless the
 * player is invincible.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    private void OnTriggerStay()
    {
        if (PlayerControl.self.invincibleStopTime < 0)
        {
            PlayerControl.self.OnHurt();
        }
    }
}
