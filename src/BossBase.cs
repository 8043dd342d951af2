/*
 * The shared boss core, driven from subclasses' FixedUpdate overrides. It freezes the animator
 * until the player's game-start event, then shows the boss HP panel. It runs hurt flashing, timed
 * minion spawning at the MonsterManager points, the attack start, and the death-to-win sequence.
 * Damage enters through OnStepHit, OnThrowHit, OnHit and OnExplode, which lead to BeHurt and
 * finally Dead. Dead disables trigger, and FixedUpdate and the hit handlers treat that disabled
 * trigger as the death state.
 */
using UnityEngine;

public class BossBase : MonoBehaviour
{
    public int bounceForce = 30;

    public int jumpForce = 80;

    public int direction = 1; //默认方向

    public float force;

    public float deadFadeTime = 10f; //死亡后持续时间

    public bool directTurn; //是否直接转向

    public Collider trigger;

    public GameObject monster;

    public GameObject body;

    public GameObject effect;

    public Transform effectPivotTrans;

    public AudioClip attackClip;

    public AudioClip deadClip;

    public AudioClip effectClip;

    public AudioClip walkClip;

    public GameObject invincibleFlag;

    protected GameObject winCamera;

    public GameObject bossUI;

    protected float attackFadeTime; //结束攻击后，物理存在时间

    protected float invincibleFadeTime;

    protected bool isAttackFade;

    protected bool isInvincibleFade;

    protected bool canAttack;
    public BossAttribute att;

    public float hurtFlashLastTime;

    protected float hurtFlashTime;

    public float flashInterval;

    protected float flashTime;


    protected float turnTime;

    protected int isDeadHash = Animator.StringToHash("IsDead");

    protected int directionHash = Animator.StringToHash("Direction");

    protected int walkHash = Animator.StringToHash("Base Layer.Walk");

    protected int attackHash = Animator.StringToHash("Attack");

    protected int doSummonHash = Animator.StringToHash("doSummon");

    protected int attackOverHash = Animator.StringToHash("AttackOver");

    public GameObject[] monsters;

    protected Transform[] generateTrans;

    public int generateLimited = 8;

    protected BetterList<GameObject> generatedMonsters;

    public float generateInterval;

    protected float generateTime;

    protected Animator animator;

    protected Transform tr;

    protected Transform animatorTrans;

    protected CapsuleCollider bossCollider;

    protected Boss01Weapon weapon;

    public virtual void Awake()
    {
        // Awake caches every component and scene object later methods use. bossCollider is null
        // unless the root collider is a capsule, and CheckCapsule and wall contacts read it.
        this.animator = base.GetComponentInChildren<Animator>();
        this.animatorTrans = this.animator.transform;
        this.tr = base.transform;
        this.generatedMonsters = new BetterList<GameObject>();
        this.bossCollider = base.GetComponent<Collider>() as CapsuleCollider;
        this.att.hp = this.att.maxHP;
        this.weapon = base.GetComponentInChildren<Boss01Weapon>();
        if (this.weapon != null)
        {
            this.weapon.GetComponent<Collider>().enabled = false;
        }
        // This subscription is removed in OnDestroy, so a destroyed boss is not left on the static
        // event.
        PlayerControl.gameStartOverEvent += this.HandleBossEvent;
        Transform monsterManager = GameObject.Find("MonsterManager").transform;
        // Every child of MonsterManager becomes a spawn point, in child order.
        this.generateTrans = new Transform[monsterManager.childCount];
        for (int i = 0; i < monsterManager.childCount; i++)
        {
            this.generateTrans[i] = monsterManager.GetChild(i);
        }
        this.winCamera = GameObject.Find("Game Complete").transform.Find("Position").gameObject;
    }

    public virtual void Start()
    {
        // The animator is frozen at speed 0 until HandleBossEvent sets it to 1.
        this.animator.speed = 0f;
        this.canAttack = true;
        this.generateTime = this.generateInterval;
    }


    public virtual void OnDestroy()
    {
        PlayerControl.gameStartOverEvent -= this.HandleBossEvent;
        UIManager.instance.ResetBossUI();
    }

    public virtual void FixedUpdate()
    {
        AnimatorStateInfo currentAnimatorStateInfo = this.animator.GetCurrentAnimatorStateInfo(0);
        // A disabled trigger means Dead has run. From then on, only the win sequence and the
        // countdown to destruction proceed.
        if (!this.trigger.enabled)
        {
            this.deadFadeTime -= Time.deltaTime;
            // The win sequence starts when the death clip is 80% through, or after deadFadeTime
            // seconds if that comes first; it hides monster, so it runs once.
            if (this.monster.activeSelf && ((currentAnimatorStateInfo.IsTag("Dead") && currentAnimatorStateInfo.normalizedTime > 0.8f) || deadFadeTime < 0f))
            {
                this.monster.SetActive(false);
                if (null != this.effect)
                {
                    this.effect.transform.position = this.effectPivotTrans.position;
                    this.effect.SetActive(true);
                }
                PlayerControl.self.transform.position = this.winCamera.transform.position;

                ZPStudio.TSingleton<TmpRecordMgr>.Instance.playerStat.enemy++;

                PlayerControl.self.GameComplete();
                PlayPanel.self.GameComplete();
                this.winCamera.SetActive(true);
            }
            // The object is destroyed once deadFadeTime passes zero, whether or not the death clip
            // reached 80%.
            if (deadFadeTime < 0f)
            {
                Destroy(gameObject);
            }
            return;
        }
        this.hurtFlashTime -= Time.deltaTime;
        // flashTime falls from flashInterval to -flashInterval and then resets, and the body shows
        // only while it is positive. With 0.1 the body is hidden 0.1 s and shown 0.1 s. It starts
        // at 0, so each flash begins hidden.
        if (this.hurtFlashTime > 0f)
        {
            this.flashTime -= Time.deltaTime;
            if (this.flashTime < -this.flashInterval)
            {
                this.flashTime = this.flashInterval;
            }
            if (this.body != null)
            {
                this.body.SetActive(this.flashTime > 0f);
            }
        }
        else if (this.body != null)
        {
            this.body.SetActive(true);
        }
        // With generateInterval 5, HandleGenerate runs every 5 seconds from Start. Each subclass
        // decides what a tick does.
        this.generateTime -= Time.deltaTime;
        if (this.generateTime < 0f)
        {
            this.generateTime = this.generateInterval;
            this.HandleGenerate();
        }
    }

    public void OnThrowHit()
    {
        this.OnStepHit();
    }

    public void OnStepHit()
    {
        if (!this.trigger.enabled)
        {
            return;
        }
        // Damage counts only once the flash has ended, but the player bounces on every step while
        // the boss lives.
        if (this.hurtFlashTime < 0f)
        {
            this.BeHurt();
        }
        PlayerControl.self.OnBounce(this.bounceForce);
    }


    private void OnExplode()
    {
        this.OnHit();
    }

    public void OnHit()
    {
        if (!this.trigger.enabled)
        {
            return;
        }
        // A hit during the flash window hurts the player instead, unless the player's
        // invincibleStopTime is zero or more.
        if (this.hurtFlashTime < 0f)
        {
            this.BeHurt();
        }
        else if (PlayerControl.self.invincibleStopTime < 0f)
        {
            PlayerControl.self.OnHurt();
        }
    }

    protected virtual void BeHurt()
    {
        // With hp 2 the first hit leaves 1 and starts a flash, and the second reaches 0 and calls
        // Dead. The panel is updated first in either case.
        this.att.hp--;

        BossPanel.self.UpdateHP(this.att.hp);

        this.invincibleFadeTime = -1f;

        if (this.att.hp > 0)
        {
            this.hurtFlashTime = this.hurtFlashLastTime;
            GameTools.PlayEff(this.GetComponent<AudioSource>(), this.effectClip);
        }
        else
        {
            this.Dead();
        }
    }

    protected void Dead()
    {
        GameState.state = eGameState.mission_complete;

        // Disabling trigger is the death marker. A kinematic body and a disabled collider leave
        // the boss unpushable and intangible while the dead animation plays.
        this.trigger.enabled = false;

        this.GetComponent<Rigidbody>().isKinematic = true;

        this.GetComponent<Collider>().enabled = false;

        this.animator.SetBool(this.isDeadHash, true);
        GameTools.PlayEff(this.GetComponent<AudioSource>(), this.deadClip);
    }

    public virtual bool StartAttack()
    {
        // While an attack is winding down this returns false without side effects, so callers may
        // invoke it every tick.
        if (!this.canAttack)
        {
            return false;
        }
        this.animator.SetTrigger(this.attackHash);
        GameTools.PlayEff(this.GetComponent<AudioSource>(), this.attackClip);
        // Loads the first phase of the subclass CheckState cycle and clears both phase flags so
        // that each phase can run again.
        this.attackFadeTime = this.att.attackFadeTime;
        this.isAttackFade = false;
        this.isInvincibleFade = false;
        this.canAttack = false;
        if (this.weapon != null)
        {
            this.weapon.GetComponent<Collider>().enabled = true;
        }

        return true;
    }

    protected void CheckCapsule()
    {
        // The bottom point is the collider centre lowered by half the height, and the top point is
        // a full height above it. Both casts use these points and the capsule radius.
        Vector3 capsuleBottom = base.transform.position + this.bossCollider.center + Vector3.up * -this.bossCollider.height * 0.5f;
        Vector3 capsuleTop = capsuleBottom + Vector3.up * this.bossCollider.height;
        RaycastHit raycastHit;
        if (Physics.CapsuleCast(capsuleBottom, capsuleTop, this.bossCollider.radius, Vector3.down, out raycastHit, 10f) && raycastHit.transform.gameObject.layer == Layer.platformIndex)
        {
            base.gameObject.layer = Layer.monsterIndex;
        }
        // A platform less than 1 unit overhead switches the layer to monsterFlashIndex. This check
        // runs second, so it overrides the first when both hit.
        if (Physics.CapsuleCast(capsuleBottom, capsuleTop, this.bossCollider.radius, Vector3.up, out raycastHit, 10f) && raycastHit.distance < 1f && raycastHit.transform.gameObject.layer == Layer.platformIndex)
        {
            base.gameObject.layer = Layer.monsterFlashIndex;
        }
    }

    protected virtual void HandleGenerate()
    {
        if (this.monsters.Length <= 0 || this.generateTrans.Length <= 0)
        {
            return;
        }
        // Walks backwards so that RemoveAt does not skip entries. Destroyed minions compare equal
        // to null and are dropped.
        for (int i = this.generatedMonsters.size - 1; i >= 0; i--)
        {
            if (this.generatedMonsters[i] == null)
            {
                this.generatedMonsters.RemoveAt(i);
            }
        }
        // At the limit no more spawn, so at most generateLimited minions exist.
        if (this.generatedMonsters.size >= this.generateLimited)
        {
            return;
        }
        // The integer Random.Range excludes its upper bound, so any prefab and any spawn point can
        // be picked.
        GameObject prefab = this.monsters[Random.Range(0, this.monsters.Length)];
        int spawnIndex = Random.Range(0, this.generateTrans.Length);
        GameObject minion = Instantiate(prefab, this.generateTrans[spawnIndex].position, prefab.transform.rotation);
        minion.SetActive(true);
        // Each minion is launched straight up at jumpForce.
        minion.GetComponent<Rigidbody>().velocity = Vector3.up * this.jumpForce;
        this.generatedMonsters.Add(minion);
    }

    private void HandleBossEvent()
    {
        // Unfreezes the animator, opens the boss panel and shows the current HP.
        this.animator.speed = 1f;

        GameObject go = UIManager.instance.ShowPanel("boss_UI", 0);

        BossPanel panel = go.GetComponent<BossPanel>();

        panel.UpdateHP(att.hp);
    }
}
