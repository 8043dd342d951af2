using UnityEngine;

/// <summary>
/// Walking enemy. It walks along x in direction while isCanWalk, turns at turn triggers, hurts the
/// player it touches, and dies from the hits relayed by MonsterTrigger. A dead monster stays active
/// but hidden, so OnReset (a checkpoint, MonsterDebug) can bring it back to its start.
/// </summary>
public class Monster : MonoBehaviour
{
    // GuideJumpHit clears it to freeze every monster during a guide.
    public static bool isCanWalk = true;

    public int direction = -1;
    public float speed = 1f;
    public float bounceForce = 30f;

    private bool isDead;
    private Vector3 startPosition;
    private int startDirection;

    void Awake()
    {
        startPosition = transform.position;
        startDirection = direction;
    }

    void Update()
    {
        if (isDead || !isCanWalk || GameState.state != eGameState.running)
        {
            return;
        }
        transform.position += Vector3.right * direction * speed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (isDead)
        {
            return;
        }
        if (other.gameObject.layer == Layer.TurnTriggerIndex)
        {
            OnTurn();
        }
        else if (PlayerControl.self != null && other.gameObject == PlayerControl.self.gameObject && PlayerControl.self.invincibleStopTime < 0)
        {
            PlayerControl.self.OnHurt();
        }
    }

    /// <summary>
    /// Stepped on. bounce makes the player bounce off.
    /// </summary>
    public void OnStepHit(bool bounce)
    {
        if (isDead)
        {
            return;
        }
        OnDead(true);
        if (bounce && PlayerControl.self != null)
        {
            PlayerControl.self.OnBounce(bounceForce);
        }
    }

    public void OnHit()
    {
        OnDead(false);
    }

    public void OnHeadHit()
    {
        OnDead(false);
    }

    public void OnThrowHit()
    {
        OnDead(false);
    }

    /// <summary>
    /// stepped is true when it was stepped on, false for any other hit.
    /// </summary>
    public void OnDead(bool stepped)
    {
        if (isDead)
        {
            return;
        }
        SetAlive(false);
        TmpRecordMgr.Instance.playerStat.enemy++;
    }

    public void OnTurn()
    {
        direction = direction == 1 ? -1 : 1;
    }

    public void OnReset()
    {
        direction = startDirection;
        transform.position = startPosition;
        SetAlive(true);
    }

    // Hides the body and its hit colliders, or shows them again.
    private void SetAlive(bool alive)
    {
        isDead = !alive;
        foreach (Collider c in GetComponentsInChildren<Collider>(true))
        {
            c.enabled = alive;
        }
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            r.enabled = alive;
        }
    }
}
