using System;
using UnityEngine;

/// <summary>
/// The player actor on the hero prefab. MoveController and PlayPanel write the movement input
/// (speed, turnTime, wantedJumpTime); the animation events come through PlayerAnimator.
/// There is no physics simulation: it moves its own transform each frame and finds the ground,
/// ceilings and walls with raycasts against solidLayer (its own layer left out), and enemy hit
/// colliders (Layer.MonsterTriggerIndex, which may be triggers) by overlap. The animations' events are sent to the
/// Animator's object when their time comes.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    public static PlayerControl self;

    // Raised when the level intro ends; bosses start moving on it.
    public static event Action gameStartOverEvent;

    public int HP;

    // Walk input, -1..1.
    public float speed;
    // Facing: 0 = left, 1 = right.
    public float turnTime = 1;
    // Jump request time, set to 0.1 by a jump press.
    public float wantedJumpTime;
    // Not 0 while sliding.
    public float slideStopTime;

    public bool isBounce;
    public bool isGrounded;
    public bool isBounceFixed;
    public bool isHurtOver = true;
    public bool isXiongdaDead;

    // Below 0 the player can be hurt.
    public float invincibleStopTime = -1;
    // Above 0 while the magnet is active.
    public float magnetTime;

    public PlayerFlight flight = new PlayerFlight();

    // Anchor of the score popup.
    public Transform headTransform;

    // World units and seconds.
    public float walkSpeed = 10;
    public float jumpSpeed = 25;
    public float gravity = 70;
    public float flightSpeed = 8;
    public float flightLastTime = 10;
    public float height = 2;
    public float width = 1;
    public float attackRange = 2;
    public float throwRange = 15;
    public LayerMask solidLayer = ~(Layer.player | 1 << Layer.coinIndex | 1 << Layer.TurnTriggerIndex | 1 << Layer.monsterIndex | 1 << Layer.monsterFlashIndex | 1 << Layer.MonsterTriggerIndex);
    // The thrown nut (a BulletItem).
    public GameObject bulletPrefab;
    // Lengths of the intro, hurt, throw/attack and death animations.
    public float introLength = 2;
    public float hurtLength = 0.5f;
    public float actionLength = 0.5f;
    public float deadLength = 1.5f;
    public float reviveInvincibleTime = 3;

    public Vector3 velocity;

    private float bounceForce;
    private int jumpCount;
    private int combo;
    private float introTime;
    private float hurtTime;
    private float actionTime;
    private bool isThrowing;
    private float deadTime;
    private float flightTime;
    private Vector3 startPosition;
    private PlayerConfig config;
    private Animator animator;

    void Awake()
    {
        // A hero that wakes while another lives replaces it (InitPlayer.ChangeRole) and goes on
        // with its run; otherwise a level starts with the intro.
        PlayerControl old = self;
        self = this;
        config = GetComponent<PlayerConfig>();
        animator = GetComponentInChildren<Animator>();
        if (headTransform == null)
        {
            headTransform = transform;
        }
        HP = GetMaxHp();
        if (old != null && old != this)
        {
            HP = old.HP;
            turnTime = old.turnTime;
        }
        else
        {
            introTime = introLength;
        }
    }

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (introTime > 0)
        {
            introTime -= dt;
            if (introTime <= 0)
            {
                AnimEvent("OnInitOver");
            }
            return;
        }
        if (GameState.state == eGameState.dead)
        {
            if (deadTime > 0)
            {
                deadTime -= dt;
                if (deadTime <= 0)
                {
                    AnimEvent("OnDeadOver");
                }
            }
            return;
        }
        if (invincibleStopTime >= 0)
        {
            invincibleStopTime -= dt;
        }
        if (hurtTime > 0)
        {
            hurtTime -= dt;
            isHurtOver = hurtTime <= 0;
        }
        if (flightTime > 0)
        {
            flightTime -= dt;
            flight.flightEnable = flightTime > 0;
        }
        if (actionTime > 0)
        {
            // The throw clip raises DoThrow halfway and DoThrowEnd at its end; the attack clip
            // raises DoAttack halfway.
            bool before = actionTime > actionLength / 2;
            actionTime -= dt;
            if (before && actionTime <= actionLength / 2)
            {
                AnimEvent(isThrowing ? "DoThrow" : "DoAttack");
            }
            if (actionTime <= 0 && isThrowing)
            {
                AnimEvent("DoThrowEnd");
            }
        }
        if (magnetTime > 0)
        {
            magnetTime -= dt;
            if (config != null)
            {
                // Coins in range fly to the player.
                Collider[] cols = Physics.OverlapSphere(transform.position, config.magnetRadius, config.magnetLayer);
                for (int i = 0; i < cols.Length; i++)
                {
                    cols[i].SendMessage("OnMagnet", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        if (GameState.state == eGameState.running)
        {
            Move(dt);
        }
    }

    private void Move(float dt)
    {
        int mask = solidLayer & ~(1 << gameObject.layer);
        Vector3 p = transform.position;
        Vector3 mid = p + Vector3.up * (height / 2);
        RaycastHit hit;

        // Facing turns toward the walk; MoveController walks only once it has nearly turned.
        if (speed != 0)
        {
            turnTime = Mathf.MoveTowards(turnTime, speed > 0 ? 1 : 0, 5 * dt);
        }
        if (animator != null)
        {
            animator.transform.localRotation = Quaternion.Euler(0, Mathf.Lerp(-90, 90, turnTime), 0);
        }
        velocity.x = speed * walkSpeed;

        // A jump request waits 0.1 s for a jump to be allowed: two before landing again.
        if (wantedJumpTime > 0)
        {
            wantedJumpTime -= dt;
            if (jumpCount < 2)
            {
                jumpCount++;
                wantedJumpTime = 0;
                velocity.y = jumpSpeed;
            }
        }
        if (bounceForce > 0)
        {
            velocity.y = bounceForce;
            bounceForce = 0;
            jumpCount = 1;
        }
        if (flight.flightEnable)
        {
            // The propeller lifts while the jump button is held and glides otherwise.
            velocity.y = flight.isFlightPressed ? flightSpeed : Mathf.Max(velocity.y - gravity * dt, -flightSpeed);
        }
        else
        {
            velocity.y -= gravity * dt;
        }

        Vector3 d = velocity * dt;
        if (d.x != 0 && Physics.Raycast(mid, new Vector3(Mathf.Sign(d.x), 0, 0), out hit, width / 2 + Mathf.Abs(d.x), mask))
        {
            d.x = Mathf.Sign(d.x) * Mathf.Max(0, hit.distance - width / 2);
        }
        if (d.y > 0)
        {
            // Bumping from below.
            isGrounded = false;
            HitEnemies("OnHeadHit", p + Vector3.up * height, width / 2);
            if (Physics.Raycast(mid, Vector3.up, out hit, height / 2 + d.y, mask))
            {
                hit.collider.SendMessage("OnHead", hit.point, SendMessageOptions.DontRequireReceiver);
                velocity.y = 0;
                d.y = Mathf.Max(0, hit.distance - height / 2);
            }
        }
        else if (!isGrounded && HitEnemies("OnStepHit", p, width / 2 - d.y))
        {
            // Stepped on an enemy: it bounces the player (OnBounce).
            velocity.y = 0;
            d.y = 0;
            if (config != null && config.comboSounds.Length > 0)
            {
                GameTools.PlayEff(GetComponent<AudioSource>(), config.comboSounds[Mathf.Min(combo, config.comboSounds.Length - 1)]);
            }
            combo++;
        }
        else if (Physics.Raycast(mid, Vector3.down, out hit, height / 2 - d.y, mask))
        {
            d.y = height / 2 - hit.distance;
            velocity.y = 0;
            if (!isGrounded)
            {
                isGrounded = true;
                isBounce = false;
                jumpCount = 0;
                combo = 0;
                hit.collider.SendMessage("OnGrounded", SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            isGrounded = false;
        }
        transform.position = p + d;
    }

    /// <summary>
    /// Sends message to the enemy hit colliders in the sphere; true if there was one.
    /// </summary>
    private bool HitEnemies(string message, Vector3 center, float radius)
    {
        Collider[] cols = Physics.OverlapSphere(center, radius, 1 << Layer.MonsterTriggerIndex);
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
        return cols.Length > 0;
    }

    /// <summary>
    /// What an animation event of the current clip would do.
    /// </summary>
    private void AnimEvent(string name)
    {
        if (animator != null)
        {
            animator.SendMessage(name, SendMessageOptions.DontRequireReceiver);
        }
    }

    private Vector3 Facing
    {
        get { return turnTime >= 0.5f ? Vector3.right : Vector3.left; }
    }

    /// <summary>
    /// End of the level intro animation: the run starts.
    /// </summary>
    public void OnInitOver()
    {
        introTime = 0;
        GameState.state = eGameState.running;
        if (gameStartOverEvent != null)
        {
            gameStartOverEvent();
        }
    }

    public void GameComplete()
    {
        GameState.state = eGameState.mission_complete;
        speed = 0;
        velocity = Vector3.zero;
        flight.isFlightPressed = false;
    }

    /// <summary>
    /// Revive after death: full health, back to the last checkpoint (or the start), run again.
    /// </summary>
    public void Resurrect()
    {
        TmpRecordMgr.Instance.ReliveCount++;
        HP = GetMaxHp();
        speed = 0;
        velocity = Vector3.zero;
        deadTime = 0;
        hurtTime = 0;
        isXiongdaDead = false;
        isHurtOver = true;
        invincibleStopTime = reviveInvincibleTime;
        transform.position = startPosition;
        if (ResurrectPoint.current != null)
        {
            ResurrectPoint.current.Respawn(gameObject);
        }
        GameState.state = eGameState.running;
        // PlayPanel.GameOver hid the HUD.
        if (UIManager.instance)
        {
            UIManager.instance.ShowPanel("game_running");
            PlayPanel.self.UpdateBlood(false);
        }
    }

    public void DirectDead()
    {
        HP = 0;
        if (PlayPanel.self)
        {
            PlayPanel.self.UpdateBlood(false);
        }
        Dead();
    }

    /// <summary>
    /// Takes a heart; callers check invincibleStopTime first. A hurt leaves the player
    /// invincible for PlayerConfig.invincibleFadeTime.
    /// </summary>
    public void OnHurt()
    {
        if (GameState.state != eGameState.running)
        {
            return;
        }
        HP--;
        if (HP <= 0)
        {
            HP = 0;
        }
        if (PlayPanel.self)
        {
            PlayPanel.self.UpdateBlood(true);
        }
        if (HP == 0)
        {
            Dead();
            return;
        }
        invincibleStopTime = config != null ? config.invincibleFadeTime : 1;
        isHurtOver = false;
        hurtTime = hurtLength;
        speed = 0;
    }

    /// <summary>
    /// The death animation plays, then PlayerAnimator.OnDeadOver ends the run (PlayPanel.GameOver).
    /// </summary>
    private void Dead()
    {
        if (GameState.state != eGameState.running)
        {
            return;
        }
        GameState.state = eGameState.dead;
        isXiongdaDead = true;
        speed = 0;
        velocity = Vector3.zero;
        deadTime = deadLength;
    }

    public void OnHeal(int hp)
    {
        HP = Mathf.Min(HP + hp, GetMaxHp());
        if (PlayPanel.self)
        {
            PlayPanel.self.UpdateBlood(false);
        }
    }

    public void OnBounce(float force)
    {
        isBounce = true;
        bounceForce = force;
    }

    /// <summary>
    /// Life of the current hero at its level.
    /// </summary>
    public int GetMaxHp()
    {
        int roleId = GameRecordUtil.GetInt("RoleID");
        HeroLevelConfig config = ConfigManager.Instance.GetHeroLevelConfig(GameRecordUtil.GetRoleLevel(roleId));
        return config != null ? config.life : 1;
    }

    public bool isCanJumpOrThrow()
    {
        return GameState.state == eGameState.running && isHurtOver;
    }

    public bool isInThrowAnim()
    {
        return actionTime > 0;
    }

    /// <summary>
    /// The throw button: with nuts the hero throws one, without it strikes close by.
    /// </summary>
    public void ApplyThrow()
    {
        if (!isCanJumpOrThrow() || actionTime > 0)
        {
            return;
        }
        isThrowing = TmpRecordMgr.Instance.playerStat.NutCount > 0;
        actionTime = actionLength;
        if (isThrowing)
        {
            AnimEvent("DoThrowBefore");
        }
    }

    /// <summary>
    /// The nut leaves the hand: it flies ahead and hits the first enemy within throwRange.
    /// </summary>
    public void HandleThrow()
    {
        TmpRecordMgr.Instance.playerStat.NutCount--;
        Vector3 hand = transform.position + Vector3.up * (height / 2) + Facing * width;
        if (bulletPrefab != null)
        {
            Instantiate(bulletPrefab, hand, Quaternion.identity).SetActive(true);
        }
        Collider target = null;
        foreach (Collider c in Physics.OverlapSphere(hand + Facing * (throwRange / 2), throwRange / 2, 1 << Layer.MonsterTriggerIndex))
        {
            if (target == null || Mathf.Abs(c.transform.position.x - hand.x) < Mathf.Abs(target.transform.position.x - hand.x))
            {
                target = c;
            }
        }
        if (target != null)
        {
            target.SendMessage("OnThrowHit", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ApplyAttack()
    {
        HitEnemies("OnHit", transform.position + Vector3.up * (height / 2) + Facing * (attackRange / 2), attackRange / 2);
    }

    public void setGunVisible(bool visible)
    {
        ShowGun gun = GetComponentInChildren<ShowGun>();
        if (gun != null)
        {
            gun.gun.SetActive(visible);
        }
    }

    public void MangetStart()
    {
        magnetTime = config != null ? config.magnetLastTime : 5;
    }

    public void FlightEnable()
    {
        flight.flightEnable = true;
        flightTime = flightLastTime;
    }
}
