/*
 * A stationary boss that plays its walk sound, reports its position to PlayPanel and adds a summon
 * animation on each spawn tick.
 */
using UnityEngine;

public class Boss02 : BossBase
{

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        if (this.animator.GetCurrentAnimatorStateInfo(0).nameHash == this.walkHash)
        {
            GameTools.Play(this.GetComponent<AudioSource>(), this.walkClip);
        }
        this.CheckCapsule();
        if (PlayPanel.self != null)
        {
            PlayPanel.self.CheckBoss(this.tr);
        }
    }


    protected override void HandleGenerate()
    {
        base.HandleGenerate();
        // The trigger fires on every spawn tick, including ticks where the base spawns nothing
        // because the limit has been reached.
        this.animator.SetTrigger(this.doSummonHash);

    }
}
