/*
 * Once isDebug is enabled, draws the sibling Box's explosion radius as a sphere for five seconds
 * the first time the box is hit from below or landed on; isDebug then clears itself.
 */
using UnityEngine;

public class BoxDebug : MonoBehaviour
{
    public bool isDebug;

    private void OnHead()
    {
        OnTrigger();
    }

    private void OnGrounded()
    {
        OnTrigger();
    }

    private void OnTrigger()
    {
        if (isDebug)
        {
            isDebug = false;

            var go = GameObject.CreatePrimitive(PrimitiveType.Sphere);

            go.transform.position = transform.position;

            // The unit sphere has radius 0.5, so it is scaled by the diameter.
            go.transform.localScale = Vector3.one * GetComponent<Box>().explodeRadius * 2;

            Factory.Self.DestroyDelay(go, 5);
        }
    }
}
