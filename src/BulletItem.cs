/*
 * Moves a projectile sideways away from the player on each physics step. It removes the projectile
 * after a countdown, or when it hits an object on the destroy layers. A hit on a monster trigger
 * also sends an explosion message to nearby colliders.
 */
using UnityEngine;

public class BulletItem : MonoBehaviour
{
    public Vector3 moveSpeed;
    public LayerMask destoryLayer;
    public AudioClip destorySound;
    //移动方向
    int mdir = 1;
    public GameObject destoryExplode;
    public float destroyTime = 3f;

    void Awake()
    {
        // The direction is fixed once at spawn: +1 if the bullet starts right of the player,
        // otherwise -1, which includes equal x values.
        mdir = (transform.position.x > PlayerControl.self.transform.position.x) ? 1 : -1;
    }
	void  Update() {
        destroyTime -= Time.deltaTime;
        if(destroyTime < 0)
        {
            Destroy(gameObject);
        }
	}
	
	void  FixedUpdate() {
		// The offset is added once per fixed step and is not scaled by time, so the speed in world
		// units per second depends on the fixed timestep.
		transform.position += mdir * moveSpeed;
    }
    void OnTriggerEnter(Collider other)
    {
        if (((destoryLayer & (1 << other.gameObject.layer)) == 0)) return;
        Destroy(gameObject);
        NGUITools.PlaySound(destorySound, GameRecordUtil.EffectVolumn);
        Instantiate(destoryExplode, transform.position, Quaternion.identity);
        if(Layer.MonsterTriggerIndex != other.gameObject.layer)
        {
            return;
        }
        Collider[] others = Physics.OverlapSphere(transform.position, 7,destoryLayer);
        if(others.Length > 0)
        {
            for(int i = 0; i < others.Length;i++)
            {
                if(others[i].gameObject != this.gameObject)
                {
                    others[i].SendMessage("OnExplode", ExplodeType.stoneExplode, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
