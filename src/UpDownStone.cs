/*
 * Plays a sound once per cycle of a position tween. Coming within 3 units of its to point arms
 * doFall; coming back within 3 units of from then plays the sound and disarms.
 */
using UnityEngine;

/// <summary>
/// 上下波动石头
/// </summary>

public class UpDownStone : MonoBehaviour
{
    public AudioClip sound;

    TweenPosition tweenPosition;
    bool doFall;

    private void Awake()
    {
        tweenPosition = GetComponent<TweenPosition>();
    }

    private void Update()
    {
        if (doFall && Vector3.Distance(transform.localPosition, tweenPosition.from) < 3)
        {
            GameTools.Play(GetComponent<AudioSource>(), sound);
            doFall = false;
        }
        else if (Vector3.Distance(transform.localPosition, tweenPosition.to) < 3)
        {
            doFall = true;
        }
    }
}
