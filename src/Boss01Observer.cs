/*
 * Starts the assigned boss's attack when any collider enters this trigger.
 */
using UnityEngine;

public class Boss01Observer : MonoBehaviour {

    public Boss01 boss;

    void OnTriggerEnter()
    {
        boss.StartAttack();
    }
}
