using System;
using UnityEngine;

/// <summary>
/// Tween targets of the hero panel's entry animation (RoleRelatePanel). Rotate[0] is shown for a
/// locked hero, Rotate[1] and Rotate[2] for an open one.
/// </summary>
[Serializable]
public class AppearControl
{
    public GameObject bottom;
    public GameObject left;
    public GameObject right;
    public GameObject Title;
    public GameObject[] Rotate;
}
