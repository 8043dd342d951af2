/*
 * Starts the linked falling stone when the player enters this trigger.
 */
using UnityEngine;

public class FallenStoneActivator : MonoBehaviour
{
    public FallenStone fallenStone;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != PlayerControl.self.gameObject)
        {
            return;
        }

        fallenStone.Active();
    }
}
