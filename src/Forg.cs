/*
 * Keeps a frog prop animated by starting a random clip whenever none is playing.
 */
using UnityEngine;
public class Forg : MonoBehaviour
{
    new private Animation animation;
    const string croak = "croak_01";
    const string hop = "hop_01";
    const string idle = "idle_01";
    void Awake()
    {
        animation = gameObject.GetComponent<Animation>();
    }
    void Update()
    {
        if (!animation.isPlaying)
        {
            playAnimition();
        }
    }

    void playAnimition()
    {
        // Range(1, 15) gives 1..14, so 1-4 croaks, 7-9 hops, and 5, 6 and 10-14 idle (7 of 14).
        int ran = Random.Range(1, 15);
        if (ran < 5)
            animation.Play(croak);
        else if (ran > 6&& ran < 10)
            animation.Play(hop);
        else
            animation.Play(idle);
    }
}
