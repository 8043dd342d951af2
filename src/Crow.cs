/*
 * Drives a crow prop through idle, arrival and departure animations. Update picks idles or hides
 * the body each frame, while FlyIn and FlyOut are the entry points for player triggers and set the
 * shared isInTrigger and isFlyOutPending flags. isFlyin and isFlyout are refreshed every frame
 * from the playing clips.
 */
using UnityEngine;
using System.Collections;
public class Crow : MonoBehaviour
{
    new private Animation animation;
    bool isInTrigger;
    const string flyout = "idle_fly_in_01";
    const string flyin = "tap_react_01";
    const string idleLook = "idle_look_01";
    const string idleRuffle = "idle_ruffle_01";
    public GameObject body;
    public AudioClip inSound;
    public AudioClip outSound;
    public float waittime = 3;
    bool isFlyin, isFlyout;
    void Awake()
    {
        animation = gameObject.GetComponent<Animation>();
    }
    void Update()
    {
        isFlyin = animation.IsPlaying(flyin);
        isFlyout = animation.IsPlaying(flyout);
        // There are three cases. With the player outside and the body hidden, it shows the body
        // with a new idle. With the player outside and nothing playing, it chains another idle.
        // With the player inside and the flyin clip finished, it hides the body.
        if (!body.activeSelf && !isFlyin && !isFlyout && !isInTrigger)
        {
            playAnimition();
            body.SetActive(true);
        }
        else if (!isFlyin && !isFlyout && !animation.isPlaying && !isInTrigger)
        {
            playAnimition();
        }
        else if (!isFlyin && body.activeSelf && !animation.isPlaying && isInTrigger)
        {
            body.SetActive(false);
        }
    }

    public void FlyIn()
    {
        if (!isFlyin && !isFlyout && body.activeSelf)
        {
            GameTools.PlayEff(GetComponent<AudioSource>(), inSound);
            animation.Play(flyin);
        }
        isFlyOutPending = false;
        isInTrigger = true;
    }
    bool isFlyOutPending;
    /// <summary>
    /// Each call starts its own coroutine. The check after the wait parses as !body.activeSelf ||
    /// (!animation.isPlaying &amp;&amp; isFlyin), with isFlyin taken from the last Update.
    /// </summary>
    public void FlyOut()
    {
        isFlyOutPending = true;
        StartCoroutine(waitForTime());
    }
    IEnumerator waitForTime()
    {
        yield return new WaitForSeconds(waittime);
        // A re-entry during the wait clears isFlyOutPending, and the crow stays in.
        if ((!body.activeSelf || !animation.isPlaying && isFlyin) && isFlyOutPending)
        {
            body.SetActive(true);
            GameTools.PlayEff(GetComponent<AudioSource>(), outSound);
            animation.Play(flyout);
            isInTrigger = false;
        }
    }

    void playAnimition()
    {
        // Range(1, 10) gives 1..9: 1-4 plays idleLook (4 of 9), 5-9 plays idleRuffle (5 of 9).
        int ran = Random.Range(1, 10);
        if (ran < 5)
            animation.Play(idleLook);
        else
            animation.Play(idleRuffle);
    }
}
