/*
 * A boss without movement or turning whose attacks are started from outside, through Appear, and
 * which fires balls when ThrowFireBall is called. It overrides BeHurt and disables spawning.
 */
using UnityEngine;

public class Boss07 : BossBase
{
	public bool doAttack;
    public GameObject fireBallPrefab;

    public float watchDistance = 10f;

    public float watchRadius = 4f;


    public override void FixedUpdate()
    {
        base.FixedUpdate();
        if (this.doAttack)
        {
            this.CheckState();
        }
    }

    protected override void BeHurt() {
        this.att.hp--;

        BossPanel.self.UpdateHP(this.att.hp);

        // Dropping attackFadeTime below zero lets CheckState set canAttack on the next tick, so a
        // hit clears the current attack's cooldown.
        this.attackFadeTime = -1f;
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

    public void ThrowFireBall()
    {
        GameObject ball = Instantiate(fireBallPrefab, transform.position + Vector3.up * 2f, Quaternion.identity);
        ball.GetComponent<Rigidbody>().velocity = Vector3.right * direction * 50f;


    }

	private void CheckState()
	{
		if (this.canAttack)
		{
			return;
		}
		this.attackFadeTime -= Time.deltaTime;

		// There is a single phase: canAttack returns as soon as attackFadeTime runs out, with no
		// invincible stage.
		if (this.attackFadeTime < 0f && !this.isAttackFade)
		{
			this.isAttackFade = true;

            this.canAttack = true;
        }

	}

	public void SetDir(int dir)
	{
        this.direction = dir;

        // Snaps the model instantly: yaw 0 for dir 1 and 180 for anything else.
        this.animatorTrans.localRotation = Quaternion.Euler(0f, (dir == 1) ? 0 : 180, 0f);
	}

	public void Appear(Transform trans)
	{
        this.StartAttack();
	}

	protected override void HandleGenerate()
	{

	}

    private void OnDrawGizmos()
    {
        if (this.doAttack)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(this.transform.position + Vector3.right * watchDistance * this.direction, this.watchRadius);
        }
    }
}
