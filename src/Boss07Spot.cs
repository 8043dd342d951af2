/*
 * The first time something enters its trigger, calls the platform's Appear with this spot and its
 * direction. A reset through a ResurrectPoint arms it again.
 */
using UnityEngine;

public class Boss07Spot : MonoBehaviour
{
    private Boss07Platform boss07Platform;
    public int dir = 1;

    void Awake()
    {
        boss07Platform = GameObject.Find("Boss Platform").GetComponent<Boss07Platform>();
    }

    private bool isTriggered;

    void OnTriggerEnter()
    {
        if (!isTriggered)
        {
            isTriggered = true;
            boss07Platform.Appear(transform, dir);
        }
    }

    private void InitReset(ResurrectPoint rp)
    {
        rp.resetAction += ResetState;
    }

    private void ResetState()
    {
        isTriggered = false;
    }
}
