/*
 * A projectile that flies in a straight line at speed toward a target given by SetTarget, hurts
 * the player on touch unless invincibleStopTime is zero or more, and on arrival spawns explodeFx
 * and destroys itself.
 */
using UnityEngine;

public class Boss04Meteorite : MonoBehaviour {
    public float speed;
    public GameObject explodeFx;
    Vector3 target;

    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject == PlayerControl.self.gameObject && PlayerControl.self.invincibleStopTime < 0f)
        {
            PlayerControl.self.OnHurt();
        }
    }

    void Update()
    {
        // MoveTowards never overshoots and ends exactly on target, so the equality test is met on
        // arrival.
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (transform.position == target)
        {
            Instantiate(explodeFx, target, Quaternion.identity);
            Destroy(gameObject);
        }
    }


    public void SetTarget(Vector3 t)
    {
        target = t;
    }
}
