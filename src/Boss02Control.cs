/*
 * Loops a boss through a cycle: pick a random spot, drop from upHeight onto it, sway between two
 * rotations for downStayTime, rise back, wait and repeat. SetState starts ExeLogic, and ExeLogic
 * calls SetState again at its end, so each cycle runs in a fresh coroutine.
 */
using UnityEngine;
using System.Collections;

public class Boss02Control : MonoBehaviour
{
    public Vector3 rotateFrom;
    public Vector3 rotateTo;
    public float rotateSpeed;
    private Vector3 currentRotate;

    public float upDownSpeed;
    public float downStayTime;
    public float upStayTime;
    public float upHeight;
    public Transform[] spots;

    private Transform currentSpot;

    private bool doRotate;

    void Awake()
    {
        SetState();
    }

    private void SetState()
    {
        currentSpot = spots[Random.Range(0, spots.Length)];
        Vector3 selfPos = currentSpot.position;
        // Only the spot's x and z are kept, so each descent starts from upHeight straight above
        // it.
        selfPos.y = upHeight;
        transform.position = selfPos;
        transform.localEulerAngles = Vector3.zero;
        StartCoroutine(ExeLogic());
    }

    IEnumerator ExeLogic()
    {
        while (transform.position != currentSpot.position)
        {
            transform.position = Vector3.MoveTowards(transform.position, currentSpot.position,
                upDownSpeed * Time.deltaTime);
            yield return 1;
        }

        float timer = 0;
        while (timer < downStayTime)
        {
            // The sine starts at 1.57, about pi/2, so the lerp factor begins near 1 (rotateTo) and
            // its absolute value swings between 0 and 1.
            transform.localEulerAngles = Vector3.Lerp(rotateFrom, rotateTo, Mathf.Abs(Mathf.Sin(1.57f + timer * rotateSpeed)));
            timer += Time.deltaTime;
            yield return 1;
        }

        while (transform.position.y < upHeight)
        {
            transform.position += transform.up * upDownSpeed * Time.deltaTime;
            yield return 1;
        }

        yield return new WaitForSeconds(upStayTime);

        SetState();
    }

}
