using System;
using UnityEngine;

/// <summary>
/// The player actor on the hero prefab. MoveController and PlayPanel write the movement input
/// (speed, turnTime, wantedJumpTime); the animation events come through PlayerAnimator.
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

    private float bounceForce;
    private bool gunVisible;

    void Awake()
    {
        self = this;
        if (headTransform == null)
        {
            headTransform = transform;
        }
        HP = GetMaxHp();
    }

    void Update()
    {
        if (invincibleStopTime >= 0)
        {
            invincibleStopTime -= Time.deltaTime;
        }
        if (magnetTime > 0)
        {
            magnetTime -= Time.deltaTime;
            PlayerConfig config = GetComponent<PlayerConfig>();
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
    }

    /// <summary>
    /// End of the level intro animation: the run starts.
    /// </summary>
    public void OnInitOver()
    {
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
        flight.isFlightPressed = false;
    }

    /// <summary>
    /// Revive after death: full health, back to the last checkpoint, run again.
    /// </summary>
    public void Resurrect()
    {
        TmpRecordMgr.Instance.ReliveCount++;
        HP = GetMaxHp();
        speed = 0;
        isXiongdaDead = false;
        isHurtOver = true;
        if (ResurrectPoint.current != null)
        {
            ResurrectPoint.current.Respawn(gameObject);
        }
        GameState.state = eGameState.running;
    }

    public void DirectDead()
    {
        HP = 0;
        Dead();
    }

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
            Dead();
        }
    }

    private void Dead()
    {
        if (GameState.state == eGameState.dead)
        {
            return;
        }
        GameState.state = eGameState.dead;
        speed = 0;
    }

    public void OnHeal(int hp)
    {
        HP = Mathf.Min(HP + hp, GetMaxHp());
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
        return false;
    }

    public void ApplyThrow()
    {
    }

    public void HandleThrow()
    {
    }

    public void ApplyAttack()
    {
    }

    public void setGunVisible(bool visible)
    {
        gunVisible = visible;
    }

    public void MangetStart()
    {
        PlayerConfig config = GetComponent<PlayerConfig>();
        magnetTime = config != null ? config.magnetLastTime : 5;
    }

    public void FlightEnable()
    {
        flight.flightEnable = true;
    }
}
