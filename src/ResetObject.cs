/*
 * Restores this object's position and rotation to where they were when a resurrect point
 * registered it, and puts any rigidbody to sleep.
 */
using UnityEngine;

public class ResetObject : MonoBehaviour
{
    private Vector3 position;
    private Quaternion rotation;

    private void InitReset(ResurrectPoint rp)
    {
        position = transform.position;
        rotation = transform.rotation;

        rp.resetAction += ResetState;
    }

    public void ResetState()
    {
        transform.position = position;
        transform.rotation = rotation;

        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().Sleep();
        }
    }
}
