/*
 * Shows tutorial UI for guide zones the player walks into. Every instance registers in a shared
 * static list, and entering its trigger marks it as in range. The static Enter picks the first
 * in-range guide of the given type that has not started, and starts its delayed setup. Leave finds
 * the guide that is both in range and in demo and closes it: its UI is hidden, input and time
 * scale are restored, and the object is destroyed. Walk guides start themselves on entry; the
 * other types start only through Enter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZPStudio;

public class GuideControl : MonoBehaviour
{
    public enum GuideType
    {
        DoubleJump,
        Attack,
        Walk
    }

    static List<GuideControl> mListControls = new List<GuideControl>();


    public GuideType type;
    public GameObject[] uiObjects;

    bool isInDemo;
    bool isInTrigger;

    /// <summary>
    /// 获得当前处于演示状态的对象
    /// </summary>

    public static GuideControl GetInDemoControl()
    {
        foreach (GuideControl gc in mListControls)
        {
            if (null != gc && gc.isInTrigger && gc.isInDemo)
            {
                return gc;
            }
        }

        return null;
    }

    public static GuideControl GetUnStartFixedTypeDemo(GuideControl.GuideType subType)
    {
        foreach (GuideControl gc in mListControls)
        {
            if (null != gc && gc.isInTrigger && !gc.isInDemo && subType == gc.type)
            {
                return gc;
            }
        }

        return null;
    }

    public static void Enter(GuideType subType)
    {
        GuideControl gc = GetUnStartFixedTypeDemo(subType);

        if (null != gc)
        {
            gc.isInDemo = true;
            // The coroutine is started by name, so the string must match delayInit exactly.
            gc.StartCoroutine("delayInit");
        }
    }

    public static void Leave()
    {
        GuideControl gc = GetInDemoControl();

        if (null != gc)
        {
            gc.isInDemo = false;
            gc.Close();
        }
    }

    private void Awake()
    {
        mListControls.Add(this);
        TutorialTrigger.Add(this);
    }

    private void OnDestroy()
    {
        mListControls.Remove(this);
    }

    private void OnTriggerEnter(Collider coli)
    {
		if (coli.gameObject != PlayerControl.self.gameObject)
		{
			return;
		}

        isInTrigger = true;

        if (type == GuideType.Walk)
        {
            Enter(GuideType.Walk);
        }
    }

    private void OnTriggerExit(Collider coli)
    {
		if (coli.gameObject != PlayerControl.self.gameObject)
		{
			return;
		}

        // A guide already showing stays the one in demo, so it can still be closed.
        if (!isInDemo)
        {
            isInTrigger = false;
        }
    }

    void setUIObjectVisable(bool var)
    {
        for (int i = 0; i < uiObjects.Length; i++)
        {
            uiObjects[i].SetActive(var);
        }
    }

    IEnumerator delayInit()
    {
        if (type == GuideType.Attack)
        {
            PlayerControl.self.speed = 0;
        }

        // Time scale is set to zero only after this wait, because WaitForSeconds runs on scaled
        // time and would never finish under a zero scale.
        yield return new WaitForSeconds(0.3f);

        if (type == GuideType.DoubleJump)
        {
            Time.timeScale = 0;
        }

        UICamera camera = UIManager.instance.CurCamera;
        // Clears bit 8 of the UI camera's event mask so UI on layer 8 gets no input while the
        // guide shows; Close sets the bit back.
        camera.eventReceiverMask &= ~(1 << 8);
        setUIObjectVisable(true);
    }

    void Close()
    {
        setUIObjectVisable(false);

        UICamera camera = UIManager.instance.CurCamera;
        camera.eventReceiverMask |= (1 << 8);
        Time.timeScale = 1;
        // Destroying the object runs OnDestroy, which removes it from the shared list.
        GameObject.DestroyImmediate(gameObject);

        if (type == GuideType.Attack)
        {
            PlayPanel.self.throwButton.SetActive(true);
        }
    }
}
