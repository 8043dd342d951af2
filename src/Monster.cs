using UnityEngine;

/// <summary>
/// Walking enemy. It walks along x in direction while isCanWalk, turns at turn triggers, and dies
/// from the hits relayed by MonsterTrigger. OnReset brings it back to its start.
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
        if (other.gameObject.layer == Layer.TurnTriggerIndex)
        {
            OnTurn();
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
        isDead = true;
        TmpRecordMgr.Instance.playerStat.enemy++;
        gameObject.SetActive(false);
    }

    public void OnTurn()
    {
        direction = direction == 1 ? -1 : 1;
    }

    public void OnReset()
    {
        isDead = false;
        direction = startDirection;
        transform.position = startPosition;
        gameObject.SetActive(true);
    }
}
