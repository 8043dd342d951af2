/*
 * Moves a platform that carries the boss down from 50 units above a spot, lets the boss appear and
 * throw a fire ball, then lifts the platform back up and hides the boss. Spots call Appear, and
 * the coroutine does nothing once the boss's hp is zero or less.
 */
using UnityEngine;
using System.Collections;

public class Boss07Platform : MonoBehaviour
{
    private Boss07 boss07;

    private GameObject boss;

    public float upDownSpeed = 50;
    public float stayTime = 2;
    public float fireBallDelay = 1;

    void Awake()
    {
        // Expects the boss as the first child, with a direct child named "boss 07" that holds
        // Boss07.
        boss = transform.GetChild(0).gameObject;
        boss07 = boss.transform.Find("boss 07").GetComponent<Boss07>();
    }

    public void Appear(Transform spotTrans, int dir)
    {
        StartCoroutine(ExeAppear(spotTrans, dir));
    }

    IEnumerator ExeAppear(Transform spotTrans, int dir)
    {
        if (boss07.att.hp <= 0)
            yield break;

        boss.SetActive(true);
        boss07.SetDir(dir);
        Vector3 target = spotTrans.position + Vector3.up * 50;
        transform.position = target;
        while (transform.position != spotTrans.position)
        {
            transform.position = Vector3.MoveTowards(transform.position, spotTrans.position,
                upDownSpeed * Time.deltaTime);
            yield return 1;
        }
        boss07.Appear(spotTrans);
        yield return new WaitForSeconds(fireBallDelay);
        boss07.ThrowFireBall();

        yield return new WaitForSeconds(stayTime);
        while (transform.position != target)
        {
            transform.position = Vector3.MoveTowards(transform.position, target,
                upDownSpeed * Time.deltaTime);
            yield return 1;
        }
        // The hp is checked again because the boss can lose it during the visit; a boss with no hp
        // left stays active.
        if (boss07.att.hp > 0)
            boss.SetActive(false);
    }
}
