/*
 * Runs a stone that, after Active, waits delayTime seconds and then moves from start toward end at
 * speed, playing its landing sound once on arrival. Active is ignored once the stone is moving.
 * ResetState, run in Awake and registered through InitReset, returns the stone to start and stops
 * it.
 */
using UnityEngine;
using System.Collections;

public class FallenStone : MonoBehaviour
{
    public Transform start;
    public Transform end;
    public float speed;

    public AudioClip fallSound;

    bool isActive;
    bool soundPlayed;
    public float delayTime;

    private void Awake()
    {
        gameObject.AddComponent<AudioSource>();

        GetComponent<AudioSource>().playOnAwake = false;

        ResetState();
    }

    public void Active()
    {
        if (!isActive)
        {
            StartCoroutine(delay());
        }
    }

    private IEnumerator delay()
    {
        yield return new WaitForSeconds(delayTime);
        isActive = true;

        // Clearing soundPlayed here lets each activation play the sound once when the stone
        // reaches end.
        soundPlayed = false;
    }

    private void Update()
    {
        if (!isActive)
        {
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, end.position, speed * Time.deltaTime);

        if (!soundPlayed && transform.position == end.position)
        {
            GameTools.PlayEff(GetComponent<AudioSource>(), fallSound);

            soundPlayed = true;
        }
    }

    private void InitReset(ResurrectPoint rp)
    {
        rp.resetAction += ResetState;
    }

    public void ResetState()
    {
        transform.position = start.position;

        isActive = false;
    }
}
