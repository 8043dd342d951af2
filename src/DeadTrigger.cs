/*
 * Acts as a hazard volume: a directDead volume kills the player outright and destroys kinematic
 * rigidbodies that enter it, while other volumes hurt the player only when invincibleStopTime is
 * below zero.
 */
using UnityEngine;

public class DeadTrigger : MonoBehaviour
{
    public bool directDead;

    public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collider>().gameObject == PlayerControl.self.gameObject)
        {
            if (directDead)
            {
                PlayerControl.self.DirectDead();
            }
            else if (PlayerControl.self.invincibleStopTime < 0)
            {
                PlayerControl.self.OnHurt();
            }
        }
        else if (directDead && other.GetComponent<Rigidbody>() != null && other.GetComponent<Rigidbody>().isKinematic)
        {
            Destroy(other.gameObject);
        }
    }
}
