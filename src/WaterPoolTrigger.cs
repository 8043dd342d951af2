/*
 * Plays the position tween forward the first time anything enters the trigger. A resurrect point's
 * reset, hooked up through InitReset, disables the tween, moves it back to from and re-arms the
 * trigger.
 */
using UnityEngine;

/// <summary>
/// 控制Trigger升起
/// </summary>

public class WaterPoolTrigger : MonoBehaviour
{
    public TweenPosition tweenPosition;

    bool isActive;

    private void OnTriggerEnter()
    {
        if (!isActive)
        {
            isActive = true;
            tweenPosition.enabled = true;
            tweenPosition.PlayForward();
        }
    }

    private void InitReset(ResurrectPoint rp)
    {
        rp.resetAction += ResetState;
    }

    private void ResetState()
    {
        isActive = false;
        tweenPosition.enabled = false;
        tweenPosition.transform.localPosition = tweenPosition.from;
    }
}
