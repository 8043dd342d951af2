using UnityEngine;

/// <summary>
/// Follow camera of a level. It keeps the offset to the player that it has when the first target
/// is set, and InitPlayer retargets it when the player is respawned.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public static CameraControl self;

    // Star-pickup effect, switched on by PropTrigger.
    public GameObject Star;

    private Transform target;
    private Vector3 offset;
    private bool hasOffset;

    void Awake()
    {
        self = this;
    }

    public void SetTarget(GameObject player)
    {
        target = player.transform;
        if (!hasOffset)
        {
            offset = transform.position - target.position;
            hasOffset = true;
        }
    }

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position + offset;
        }
    }
}
