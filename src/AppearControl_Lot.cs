using System;
using UnityEngine;

/// <summary>
/// Tween targets of the lottery panel's entry animation (LotteryUI).
/// </summary>
[Serializable]
public class AppearControl_Lot
{
    public GameObject centerA;
    public GameObject centerS;
    public GameObject centerR;
    public GameObject rotateBtn;
}
