/*
 * Provides a lazily created singleton for delayed destroys. Self adds this component to a new
 * "Factory" object on first use. DestroyDelay runs a coroutine on it that waits the given seconds,
 * then destroys the target.
 */
using UnityEngine;
using System.Collections;

public class Factory : MonoBehaviour {
    static Factory self;
    public static Factory Self {
        get {
            if (self == null) {
                GameObject go = new GameObject("Factory");
                self = go.AddComponent<Factory>();
            }
            return self;
        }
    }
    public void DestroyDelay(GameObject go, float delay) {
        StartCoroutine(ExeDestroyDelay(go, delay));
    }
    IEnumerator ExeDestroyDelay(GameObject go, float delay) {
        yield return new WaitForSeconds(delay);
        GameObject.Destroy( go );
    }
}
