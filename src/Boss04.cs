/*
 * A walking boss that patrols sideways, turns at turn triggers and walls, sometimes jumps and
 * throws a ball when the player comes into a sphere ahead of it. FixedUpdate runs BossBase's
 * shared logic first, then movement, the optional direct turn, attack detection and wind-down, and
 * a periodic summon animation. The StartAttack override chains the throw onto BossBase's attack
 * start, so a throw happens only when an attack actually begins.
 */
using UnityEngine;
using System.Collections;
using ZPStudio;

public class Boss04 : BossBase
{
    public bool doAttack;
    public GameObject ballPrefab;
    public float ballForce;
    public float throwBallDelay;

    public bool doSummon;
    public float watchDistance = 10f;

    public float watchRadius = 4f;

    public float summonInterval = 10f;
    private float summonTime;

    public AudioClip summonClip;

    public override void Start()
    {
        base.Start();
        // Facing left at the start sends a single Direction pulse through ExeTurn, so the animated
        // model turns around once.
        if (this.direction == -1)
        {
            this.animator.SetInteger(this.directionHash, this.direction);
            StartCoroutine(this.ExeTurn());
        }
    }


    public override void FixedUpdate()
    {
        base.FixedUpdate();

        if (this.animator.GetCurrentAnimatorStateInfo(0).nameHash == this.walkHash)
        {
            GameTools.Play(this.GetComponent<AudioSource>(), this.walkClip);
            // Velocity is written only when the body is not kinematic. Dead makes it kinematic, so
            // a dead boss stops being driven. Outside the walk state only x is cleared.
            if (!this.GetComponent<Rigidbody>().isKinematic)
            {
                this.GetComponent<Rigidbody>().velocity = new Vector3(this.direction * this.force * Time.deltaTime, this.GetComponent<Rigidbody>().velocity.y, 0f);
            }
        }
        else if (!this.GetComponent<Rigidbody>().isKinematic)
        {
            this.GetComponent<Rigidbody>().velocity = new Vector3(0f, this.GetComponent<Rigidbody>().velocity.y, 0f);
        }
        if (this.directTurn)
        {
            // turnTime slides between 0 (yaw 180, left) and 1 (yaw 0, right) at 5 per second,
            // which is a 0.2 s full turn.
            this.turnTime = Mathf.Clamp(this.turnTime, 0f, 1f);
            this.animatorTrans.localRotation = Quaternion.Euler(0f, Mathf.Lerp(180f, 0f, this.turnTime), 0f);
            this.turnTime = Mathf.MoveTowards(this.turnTime, (this.direction == 1) ? 1 : 0, Time.deltaTime * 5f);
        }

        if (this.doAttack)
        {
            this.CheckPlayer();
            this.CheckState();
        }
        this.CheckCapsule();

        // Only with doSummon set: summonTime starts at 0, so the first summon fires on the
        // first tick and then every summonInterval seconds.
        this.summonTime -= Time.deltaTime;
        if (this.doSummon && this.summonTime < 0f)
        {
            this.summonTime = this.summonInterval;
            this.HandleSummon();
        }
    }


    private void CheckPlayer()
    {
        // With watchDistance 10 and direction 1, the test sphere sits 10 units to the right, with
        // radius watchRadius. Only colliders on the player layer count.
        Collider[] cols = Physics.OverlapSphere(this.tr.position + Vector3.right * this.watchDistance * this.direction, this.watchRadius, Layer.player);
        if (cols.Length > 0)
        {
            this.StartAttack();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Layer.TurnTriggerIndex)
        {
            this.OnTurn();
        }
        else if (other.gameObject.CompareTag("Jump"))
        {
            this.HandleJump();
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("Wall"))
        {
            float radius = this.bossCollider.radius;
            // Only contacts farther from the pivot than the capsule radius are acted on, and each
            // one faces the boss toward the contact for OnTurn to turn it away.
            foreach (var cp in col.contacts)
            {
                float distance = (cp.point - this.tr.position).magnitude;
                if (distance > radius)
                {
                    if (cp.point.x > this.tr.position.x)
                    {
                        this.direction = 1;
                    }
                    else if (cp.point.x < this.tr.position.x)
                    {
                        this.direction = -1;
                    }
                    this.OnTurn();
                }
            }
        }
    }

    public void OnTurn()
    {
        // The flip is unconditional. With directTurn the FixedUpdate rotation follows direction;
        // otherwise the animator gets a one-frame Direction pulse.
        this.direction = this.direction == 1 ? -1 : 1;
        if (!this.directTurn)
        {
            this.animator.SetInteger(this.directionHash, this.direction);
            StartCoroutine(this.ExeTurn());
        }
    }

    private IEnumerator ExeTurn()
    {
        yield return 1;
        this.animator.SetInteger(this.directionHash, 0);
    }

    public override bool StartAttack()
    {
        // The base call returns false while an attack is still winding down, so no ball is thrown
        // then.
        if (!base.StartAttack()) return false;
        StartCoroutine(ThrowBall());
        return true;
    }

    private void CheckState()
    {
        if (this.canAttack)
        {
            return;
        }
        this.attackFadeTime -= Time.deltaTime;
        this.invincibleFadeTime -= Time.deltaTime;
        // attackFadeTime and invincibleFadeTime both tick, but only the first gates phase one.
        // Phase two begins only after phase one reloads invincibleFadeTime, so its countdown is
        // measured from that moment.
        if (this.attackFadeTime < 0f && !this.isAttackFade)
        {
            this.isAttackFade = true;
            this.invincibleFlag.SetActive(false);

            this.invincibleFadeTime = this.att.invincibleFadeTime;
            this.animator.SetTrigger(this.attackOverHash);
            if (this.weapon != null)
            {
                this.weapon.GetComponent<Collider>().enabled = false;
            }
        }
        if (this.isAttackFade && this.invincibleFadeTime < 0f && !this.isInvincibleFade)
        {
            this.canAttack = true;
            this.isInvincibleFade = true;
            this.invincibleFlag.SetActive(true);
        }
    }

    IEnumerator ThrowBall()
    {
        // direction is read after the delay, so a boss that turned while waiting throws the new
        // way.
        yield return new WaitForSeconds(throwBallDelay);
        // The ball spawns 5 units up and 5 units ahead and moves at ballForce along x; with
        // direction -1 and ballForce 20, its velocity is (-20, 0, 0).
        var ball = Instantiate(ballPrefab, transform.position + Vector3.up * 5f + Vector3.right * direction * 5f, Quaternion.identity);

        ball.GetComponent<Rigidbody>().velocity = Vector3.right * direction * ballForce;
        ball.SetActive(true);
    }

    private void HandleSummon()
    {
        this.animator.SetTrigger(this.doSummonHash);
        GameTools.PlayEff(this.GetComponent<AudioSource>(), this.summonClip);
    }

    private void HandleJump()
    {
        // Integers 0 to 99 are drawn, and 75 of them are below 75, so three jump markers in four
        // launch the boss.
        if (Random.Range(0, 100) < 75)
        {
            this.GetComponent<Rigidbody>().velocity = new Vector3(this.GetComponent<Rigidbody>().velocity.x, this.jumpForce, this.GetComponent<Rigidbody>().velocity.z);
        }
    }

    private void OnDrawGizmos()
    {
        // Shows the same sphere CheckPlayer queries, so watchDistance and watchRadius can be tuned
        // in the editor.
        if (this.doAttack)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(this.transform.position + Vector3.right * watchDistance * this.direction, this.watchRadius);
        }
    }
}
