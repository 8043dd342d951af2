/*
 * Calls the linked Crow's FlyOut when the player's collider leaves this trigger, and others are
 * ignored.
 */
using UnityEngine;
public class CrowOut : MonoBehaviour
{
    public Crow co;
    void OnTriggerEnter(Collider coli)
    {
    }
    void OnTriggerExit(Collider coli)
    {
        if (coli.gameObject != PlayerControl.self.gameObject)
        {
            return;
        }
        co.FlyOut();
    }
}
