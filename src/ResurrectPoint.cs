using System;
using UnityEngine;

/// <summary>
/// Checkpoint. When the player first reaches it, it becomes the current checkpoint and sends
/// "InitReset" with itself to resetObjects, which register in resetAction. On respawn the player
/// is put back here and resetAction runs.
/// </summary>
public class ResurrectPoint : MonoBehaviour
{
    public static ResurrectPoint current;

    public GameObject[] resetObjects;

    public Action resetAction;

    private bool isReached;

    void OnTriggerEnter(Collider other)
    {
        if (isReached || PlayerControl.self == null || other.gameObject != PlayerControl.self.gameObject)
        {
            return;
        }
        isReached = true;
        current = this;
        if (resetObjects != null)
        {
            foreach (GameObject go in resetObjects)
            {
                if (go != null)
                {
                    go.SendMessage("InitReset", this, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Moves player here and resets the registered objects.
    /// </summary>
    public void Respawn(GameObject player)
    {
        player.transform.position = transform.position;
        if (resetAction != null)
        {
            resetAction();
        }
    }

    void OnDestroy()
    {
        if (current == this)
        {
            current = null;
        }
    }
}
