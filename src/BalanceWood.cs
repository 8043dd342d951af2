/*
 * Computes each contact point's offset from this object on every physics step that a collision
 * persists.
 */
using UnityEngine;

public class BalanceWood : MonoBehaviour {
    public float speed;

    void OnCollisionStay(Collision col)
    {
        foreach (ContactPoint p in col.contacts)
        {
            Vector3 dr = p.point - transform.position;
        }
    }
}
