/*
 * When debug is ticked, keys H, D, T and R call the hit, death, turn and reset handlers of the
 * Monster on the same object. T first sets the Monster's direction to 1.
 */
using UnityEngine;

public class MonsterDebug : MonoBehaviour {
    public bool debug;
	int direction = 1;
	// Update is called once per frame
	void Update () {
        if (!debug) {
            return;
        }

        Monster m = GetComponent<Monster>();
        if (Input.GetKeyDown(KeyCode.H)){
            m.OnHit ();
        }
        if (Input.GetKeyDown (KeyCode.D)){
            m.OnDead (false);
        }
        if (Input.GetKeyDown (KeyCode.T)) {
			m.direction = direction;
            m.OnTurn ();
        }
        if (Input.GetKeyDown (KeyCode.R)) {
            m.OnReset ();
        }
    }
}
