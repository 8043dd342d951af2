/*
 * Runs a cart that, once active, drives right along the ground until it passes end's x position.
 * Each frame it raycasts 10 units down, sets its height to 1 above the hit and turns toward the
 * ground normal at rotateSpeed degrees per second. With no ground below, it stops. ResetState, run
 * in Awake and through InitReset, returns it to start.
 */
using UnityEngine;

public class MineCar : MonoBehaviour
{
    public Transform start;
    public Transform end;
    public float speed;
    public float rotateSpeed;
    public AudioClip activeSound;

    bool isActive;

    private void Awake()
    {
        ResetState();
    }

    public void Active()
    {
        if (!isActive)
        {
            isActive = true;

            GameTools.PlayEff(GetComponent<AudioSource>(), activeSound);
        }
    }

    private void Update()
    {
        if (!isActive)
        {
            return;
        }

        Ray ray = new Ray(transform.position, -Vector3.up);

        RaycastHit hit;

        if (transform.position.x < end.position.x && Physics.Raycast(ray, out hit, 10f))
        {
            // z is forced to 0, keeping the cart in the play plane.
            transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, hit.point.y + 1, 0);

            Quaternion to = Quaternion.LookRotation(transform.forward, hit.normal);

            transform.rotation = Quaternion.RotateTowards(transform.rotation, to, Time.deltaTime * rotateSpeed);
        }
    }

    private void InitReset(ResurrectPoint rp)
    {
        rp.resetAction += ResetState;
    }

    public void ResetState()
    {
        transform.position = start.position;
        transform.rotation = start.rotation;
        isActive = false;
    }
}
