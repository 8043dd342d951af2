/*
 * Runs a block that reacts to being hit from below, landed on, caught in an explosion, struck by a
 * ball, or colliding after a fast fall. Each entry point checks isTriggered and the box type, then
 * calls OnTrigger. OnTrigger latches isTriggered, adds the score once and starts ExeOnTrigger,
 * which picks the behaviour by type: breaking with effects, counting down and exploding, or
 * spawning props. Explosions reach nearby objects by sending OnExplode from CauseExplosion, so
 * boxes can set each other off in chains. ResetState, hooked in through InitReset, restores the
 * collider, renderer, child object and flags.
 */
using UnityEngine;
using System.Collections;
using ZPStudio;

public class Box : MonoBehaviour
{
    public BoxType type;

    public GameObject explodeFx;

    public GameObject delayFX;

    public int score = 10;

    public float explodeDelay = 3;

    public float explodeRadius;

    public LayerMask explodeLayer;

    public ExplodeType explodeType;

    public AudioClip directSound;

    public AudioClip countdownSound;

    public float explodeSpeed = 1.0f;

    public GameObject hideObject;
    [HideInNormalInspector]
    public GameObject[] props;

    public Prop[] prop;

    public float tweenDistance = 1;
    /// <summary>
    /// This offset is added to the box position where each spawned prop appears.
    /// </summary>
    public Vector3 propMovement;

    /// <summary>
    /// The flag is set by OnTrigger and cleared only by ResetState, so a box fires at most once
    /// until it is reset.
    /// </summary>
    private bool isTriggered;

    /// <summary>
    /// Update sets this when the box falls faster than 20 units per second; the next collision then
    /// explodes the box.
    /// </summary>
    private bool isFall;

    private TweenPosition tweenPosition;

    /// <summary>
    /// Only a box that was falling fast, and has not fired yet, explodes on impact, with no delay.
    /// </summary>
    private void OnCollisionEnter(Collision col)
    {
        if (isFall && !isTriggered)
        {
            OnTrigger(0, TriggerType.explode);
        }
    }



    private void Update()
    {
        // Kinematic boxes are not moved by physics, so fall detection is skipped for them.
        if (isTriggered || GetComponent<Rigidbody>().isKinematic)
        {
            return;
        }

        // A velocity of -25 sets isFall and -15 does not; the flag stays set until ResetState.
        if (GetComponent<Rigidbody>().velocity.y < -20)
        {
            isFall = true;
        }
    }

    //headBox
    private void OnHead(Vector3 point)
    {
        if (isTriggered)
        {
            return;
        }

        // Only a head hit fetches the tween, so ShowProp lifts the box only after a head hit has
        // happened.
        tweenPosition = GetComponent<TweenPosition>();

        OnTrigger(explodeDelay, TriggerType.head);
    }

    private void OnGrounded()
    {
        // Stone types cannot be set off by being stood on.
        if (isTriggered || type == BoxType.headOnlyStone || type == BoxType.stone || type == BoxType.bombStone)
        {
            return;
        }

        OnTrigger(explodeDelay, TriggerType.step);

        PlayerControl.self.OnBounce(30);
    }

    private void OnExplode(ExplodeType et)
    {
        if (isTriggered)
        {
            return;
        }

        // Breakable, stone and random boxes go at once and explodable boxes and bomb stones after
        // 0.5 s, which staggers chains. Other types react only to stoneExplode.
        switch (type)
        {
            case BoxType.breakableBox:
            case BoxType.stone:
            case BoxType.randomBox:
                OnTrigger(0, TriggerType.explode);
                break;
            case BoxType.explodableBox:
            case BoxType.bombStone:
                OnTrigger(0.5f, TriggerType.explode);
                break;
            default:
                if (et == ExplodeType.stoneExplode)
                {
                    OnTrigger(0, TriggerType.explode);
                }
                break;
        }
    }

    private void OnRoundBall()
    {
        // Explodable and normal boxes ignore balls; every other type triggers immediately.
        if (isTriggered || type == BoxType.explodableBox || type == BoxType.normalBox)
        {
            return;
        }

        OnTrigger(0, TriggerType.roundBall);
    }

    private void OnSpinBall()
    {
        if (isTriggered || type == BoxType.explodableBox || type == BoxType.normalBox)
        {
            return;
        }

        OnTrigger(0, TriggerType.spinBall);
    }

    
    private void OnTrigger(float delay, TriggerType _triggerType)
    {
        
        // The flag is set before the coroutine starts, so messages arriving during a countdown are
        // dropped by the entry checks.
        isTriggered = true;
     
        // Score is credited when the box is triggered, not when its effect finishes.
        TmpRecordMgr.Instance.playerStat.Score += score;
        
        StartCoroutine(ExeOnTrigger(delay, _triggerType));
    }

    private IEnumerator ExeOnTrigger(float delay, TriggerType _triggerType)
    {
      
        switch (type)
        {

                //breakBox
            case BoxType.breakableBox:
                HideBox();

                ShowEffect();
                yield return StartCoroutine(ShowProp());

                yield return 1;

                gameObject.SetActive(false);
                break;

                //bombBox
            case BoxType.explodableBox:
                
                hideObject.SetActive(false);
                     
                delayFX = Instantiate(Resources.Load("prefab/baozhafanwei", typeof(GameObject))as GameObject, transform.position, Quaternion.identity);
                
                
                // Parenting lets the range effect move with the box and be hidden along with it.
                delayFX.transform.parent = this.transform;

                // Delays above 1 s run the visible countdown with its sound; shorter ones just
                // wait and then play the direct sound. For example, explodeDelay 3 counts down,
                // while the 0.5 from OnExplode waits half a second.
                if (delay > 1f)
                {
                    NGUITools.PlaySound(countdownSound, GameRecordUtil.EffectVolumn);
                    yield return StartCoroutine(UpdateTiles(delay));
                }
                else
                {
                    yield return new WaitForSeconds(delay);

                    NGUITools.PlaySound(directSound, GameRecordUtil.EffectVolumn);
                }
                
                Instantiate(explodeFx, transform.position, Quaternion.identity);

                CauseExplosion();
                
                yield return 1;

                Destroy(delayFX);

                gameObject.SetActive(false);
                break;

                // Default block
            case BoxType.stone:
                HideBox();
                ShowEffect();
                gameObject.SetActive(false);
                break;
                //Case bombBox
            case BoxType.bombStone:

                //ADD baozhafanwei on the Object
                delayFX = Instantiate(Resources.Load("prefab/baozhafanwei", typeof(GameObject))as GameObject, transform.position, Quaternion.identity);

                // Bomb stones set the range effect's particle size to 10.
                delayFX.GetComponent<ParticleSystem>().startSize = 10f;

                delayFX.transform.parent = this.transform;

                if (delay > 1f)
                {
                    NGUITools.PlaySound(countdownSound, GameRecordUtil.EffectVolumn);

                    yield return StartCoroutine(UpdateTiles(delay));
                }
                else
                {
                    yield return new WaitForSeconds(delay);

                    NGUITools.PlaySound(directSound, GameRecordUtil.EffectVolumn);
                }

                Instantiate(explodeFx, transform.position, Quaternion.identity);
                CauseExplosion();
                yield return 1;
				
                Destroy(delayFX);

                gameObject.SetActive(false);
                break;

                //headStone
            case BoxType.headOnlyStone:
                // Head-only stones just hide their child object and give props; the box stays
                // active and isTriggered stays set, so it acts as a used block until reset.
                hideObject.SetActive(false);

                yield return StartCoroutine(ShowProp());

                NGUITools.PlaySound(directSound, GameRecordUtil.EffectVolumn);
                break;

            case BoxType.randomBox:
                yield return StartCoroutine(ShowProp());
                ShowEffect();

                yield return 1;
                gameObject.SetActive(false);

                break;
            default:
                yield return 1;
                gameObject.SetActive(false);

                break;
        }
     
    }
    //when the box is Triggered hide BoxModel
    private void HideBox()
    {
        // Disabling the collider and renderer instead of the object keeps this coroutine running
        // while props spawn, since deactivating a GameObject stops its coroutines.
        GetComponent<Collider>().enabled = false;
        GetComponent<Renderer>().enabled = false;
    }
    //Boxess  explore to Smoking
    private void ShowEffect()
    {
        Instantiate(explodeFx, transform.position, Quaternion.identity);

        NGUITools.PlaySound(directSound, GameRecordUtil.EffectVolumn);
    }

    private void CauseExplosion()
    {
        // Every collider in explodeLayer within explodeRadius, except this box's own object, gets
        // OnExplode with this box's explodeType. Boxes hit this way start their own trigger.
        Collider[] tmp = Physics.OverlapSphere(transform.position, explodeRadius, explodeLayer);
        if (tmp.Length > 0)
        {
            for (int i = 0; i < tmp.Length; i++)
            {
                if (tmp[i].gameObject != gameObject)
                {
                    tmp[i].SendMessage("OnExplode", explodeType, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    private IEnumerator ShowProp()
    {

        // With no props configured, there is no tween and nothing spawns.
        if (prop == null || prop.Length == 0)
        {
            yield break;
        }

        if (tweenPosition != null)
        {
            tweenPosition.worldSpace = true;
            tweenPosition.from = this.transform.position;
            tweenPosition.to = this.transform.position + Vector3.up * tweenDistance;

            tweenPosition.enabled = true;

            tweenPosition.PlayForward();
        }


        // One Prop entry is picked at random, and its prefab is spawned count times, one per
        // frame.
        int idx = Random.Range(0, prop.Length);

        for (int i = 0; i < prop[idx].count; i++)
        {
            yield return 1;

            Vector3 dif = Random.onUnitSphere;

            dif.z = 0;

            GameObject go = Instantiate(prop[idx].prop, transform.position + propMovement, Quaternion.identity);
        }
    }

    private IEnumerator UpdateTiles(float length)
    {

        // Each step decrements the remaining time, shows it through the child AnimateTexture, then
        // waits explodeSpeed seconds. A length of 3 shows 2, 1, 0; a length of 2.5 shows 1, 0,
        // then -0.5 truncated to 0.
        AnimateTexture at = transform.GetComponentInChildren<AnimateTexture>();
      
        while (length > 0)
        {
            length--;
            at.updateTiling((int)length);
            
        
            yield return new WaitForSeconds(explodeSpeed);
        }
    }

    private void InitReset(ResurrectPoint rp)
    {
        rp.resetAction += ResetState;
    }

    public void ResetState()
    {
        GetComponent<Collider>().enabled = true;

        GetComponent<Renderer>().enabled = true;

        gameObject.SetActive(true);

        isTriggered = false;

        isFall = false;

        // hideObject may be left unset on types that never hide it.
        if (hideObject)
        {
            hideObject.SetActive(true);
        }
    }
}

/// <summary>
/// Serializable, so each entry's prefab and spawn count can be set in the inspector.
/// </summary>
[System.Serializable]
public class Prop
{
    public GameObject prop;

    public int count;
}
