/*
 * Runs a jump tutorial, one instance at a time. The first instance touched by its trigger object
 * becomes the static self; the trigger object is the player unless set. That instance stops
 * monsters walking and shows the jump button and finger hints. While it is active it counts time,
 * and getSpeed returns 1 until walkTime passes, then 0. Close undoes all of this and destroys the
 * object.
 */
using UnityEngine;
using ZPStudio;

public class GuideJumpHit : MonoBehaviour
{
    public static GuideJumpHit self;
    public GameObject triggerObj;
    public GameObject[] fingerObj;
    public float walkTime;


    private float totalTime;
    void Awake()
    {
        TutorialTrigger.Add(this);
    }
    public float getSpeed()
    {
        return totalTime < walkTime && this == self ? 1 : 0;
    }
    void Update()
    {
        if (this != self)
        {
            return;
        }
        totalTime += Time.deltaTime;
    }
    private void OnTriggerEnter(Collider coli)
    {
        if (null == triggerObj)
        {
            triggerObj = PlayerControl.self.gameObject;
        }
        if (self || triggerObj != coli.gameObject)
        {
            return;
        }
        self = this;
        Monster.isCanWalk = false;
        PlayPanel.self.jumpButton.SetActive(true);

        for (int i = 0; i < fingerObj.Length; i++)
        {
            fingerObj[i].SetActive(true);
        }
    }

    public void Close()
    {
        for (int i = fingerObj.Length - 1; i >= 0; i--)
        {
            fingerObj[i].SetActive(false);
        }
        self = null;
        Monster.isCanWalk = true;
        GameObject.DestroyImmediate(gameObject);
    }
}
