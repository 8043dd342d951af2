/*
 * Forwards step, hit and throw hit messages from this trigger to the boss object. A boss with no
 * matching handler ignores them.
 */
using UnityEngine;

public class BossTrigger : MonoBehaviour
{
    public GameObject boss;

    void OnStepHit()
    {
        boss.SendMessage("OnStepHit", SendMessageOptions.DontRequireReceiver);
    }

    void OnHit()
    {
        boss.SendMessage("OnHit", SendMessageOptions.DontRequireReceiver);
    }

    void OnThrowHit()
    {
        boss.SendMessage("OnThrowHit", SendMessageOptions.DontRequireReceiver);
    }
}
