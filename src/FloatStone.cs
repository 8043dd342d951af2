/*
 * Runs a platform that crumbles after being stood on. The first OnGrounded starts a coroutine that
 * waits delay seconds and plays the animation to its end. The coroutine then plays the sound,
 * spawns fxPrefab and hides the platform. isTrigger blocks repeat starts until ResetState,
 * registered through InitReset, restores it.
 */
using UnityEngine;
using System.Collections;

public class FloatStone : MonoBehaviour
{
    public GameObject fxPrefab;

    public float delay;

    public AudioClip sound;

    private bool isTrigger;

    private void OnGrounded()
    {
        if (isTrigger)
        {
            return;
        }

        isTrigger = true;

        StartCoroutine(OnPlay());
    }

    private IEnumerator OnPlay()
    {
        yield return new WaitForSeconds(delay);

        GetComponent<Animation>().Play();

        yield return 1;

        while (GetComponent<Animation>().isPlaying)
        {
            yield return 1;
        }

        // The parent's AudioSource is used because this object is deactivated right after, which
        // would cut off its own sound.
        GameTools.PlayEff(transform.parent.gameObject.GetComponent<AudioSource>(), sound);

        Instantiate(fxPrefab, transform.position, Quaternion.identity);

        gameObject.SetActive(false);
    }

    private void InitReset(ResurrectPoint rp)
    {
        rp.resetAction += ResetState;
    }

    /// <summary>
    /// Shows the platform again and lets it be triggered again; a crumble still under way is stopped.
    /// </summary>
    private void ResetState()
    {
        StopAllCoroutines();
        gameObject.SetActive(true);
        isTrigger = false;
    }
}
