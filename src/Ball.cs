/*
 * Runs a physics ball that hurts the player or passes round-ball and spin-ball messages to
 * rigidbodies it touches, and shows a particle effect while it is nearly still. Awake stores the
 * spawn position and adds an AudioSource if one is missing. It then instantiates one of two effect
 * prefabs, chosen by isLeft, sizes it, parents it to the ball and leaves it stopped. Update plays
 * the ball's sound and hides the effect while it moves, and shows the effect once horizontal speed
 * drops below 1 unless the type is stillStone. Update also destroys the ball on player death or
 * timeout when the matching flags are set. ResetState, registered through InitReset, moves the
 * ball back to its start.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public BallType type;

    public AudioClip sound;
    private Vector3 startPosition;

    public bool deactiveOnRessurect;

    public bool cleanOnPlayerDead;

    public bool destroySelf;
    public float destroyTime;

    private GameObject effect;

    private ParticleSystem effectScripts;

    private bool effectIsPlay;
    public bool isLeft;
    private void Awake()
    {
        startPosition = transform.position;

        if (GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }

        if (isLeft)
        {
            effect = Instantiate(Resources.Load("prefab/zhuanquanjiantou 2", typeof(GameObject))as GameObject, transform.position, Quaternion.identity);

        }
        else
        {
            effect = Instantiate(Resources.Load("prefab/zhuanquanjiantou 1", typeof(GameObject))as GameObject, transform.position, Quaternion.identity);
        }
        effectScripts = effect.GetComponent<ParticleSystem>();

        // Without a ParticleSystem on the effect prefab, the rest of setup, including sizing,
        // hiding and parenting, is skipped.
        if (effectScripts == null)
        {
            return;
        }

        SphereCollider sc = GetComponent<SphereCollider>();
        if (sc)
        {
            // The effect tracks the collider diameter plus a margin, scaled by the x scale: radius
            // 0.5 at scale 1 gives (0.5 + 2.5) * 2 = 6.
            effectScripts.startSize = (sc.radius + 2.5f) * 2 * transform.localScale.x;
        }

        effect.SetActive(false);

        effectScripts.Stop();

        effectIsPlay = false;

        // Parenting makes the effect follow the ball as it rolls.
        effect.transform.parent = this.transform;

        if(type ==BallType.stillStone)
        {
            effect.SetActive(false);

            effectScripts.Stop();
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        switch (type)
        {
            case BallType.roundBall:
                if (col.GetComponent<Rigidbody>() != null)
                {
                    col.gameObject.SendMessage("OnRoundBall", SendMessageOptions.DontRequireReceiver);
                }

                break;

            case BallType.spinBall:
                // The player is hurt only when invincibleStopTime is negative; an invincible
                // player falls through to the rigidbody branch and gets OnSpinBall instead.
                if (col.gameObject == PlayerControl.self.gameObject && PlayerControl.self.invincibleStopTime < 0)
                {
                    PlayerControl.self.OnHurt();
                }
                else if (col.GetComponent<Rigidbody>() != null)
                {
                    col.gameObject.SendMessage("OnSpinBall", SendMessageOptions.DontRequireReceiver);
                }

                break;
        }
    }

    private void Update()
    {
        if (Mathf.Abs(GetComponent<Rigidbody>().velocity.x) > 1 || Mathf.Abs(GetComponent<Rigidbody>().velocity.y )> 1 && GetComponent<AudioSource>())
        {
            GameTools.Play(GetComponent<AudioSource>(), sound);
            
            effect.SetActive(false);

            effectScripts.Stop();

            effectIsPlay = false;
        }
        else if (Mathf.Abs(GetComponent<Rigidbody>().velocity.x) < 1 && GetComponent<AudioSource>() && GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Stop();

            if (type == BallType.stillStone)
            {
                effect.SetActive(false);

                effectScripts.Stop();

                effectIsPlay = false;
            }
            else if (!effectIsPlay)
            {
                effect.SetActive(true);

                effectScripts.Play();

                effectIsPlay = true;
            }
        }
        else if (Mathf.Abs(GetComponent<Rigidbody>().velocity.x) < 1 && GetComponent<AudioSource>())
        {
            if (type == BallType.stillStone)
            {
                effect.SetActive(false);

                effectScripts.Stop();

                effectIsPlay = false;
            }
            else if (!effectIsPlay)
            {
                effect.SetActive(true);

                effectScripts.Play();

                effectIsPlay = true;
            }
        }


        if (cleanOnPlayerDead && GameState.state == eGameState.dead)
        {
            Destroy(gameObject);
        }

        // The countdown runs every frame but only destroys the ball when destroySelf is set.
        destroyTime -= Time.deltaTime;
		//destroy self and can not rebirth 
        if (destroySelf && destroyTime < 0)
        {
            Destroy(gameObject);
        }
    }

    private void InitReset(ResurrectPoint rp)
    {
        // Hooking ResetState into the point's resetAction means invoking that action restores this
        // ball.
        rp.resetAction += ResetState;
    }
	//ball's Rebirth
    public void ResetState()
    {
        transform.position = startPosition;

        // Balls flagged this way are moved back and then hidden rather than reused.
        if (deactiveOnRessurect)
        {
            gameObject.SetActive(false);
        }
    }
}
