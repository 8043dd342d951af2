using System;
using UnityEngine;

/// <summary>
/// Panel "SuggestPanel": the offer carousel built by SuggestGridCreator. When hidden it runs the
/// callback set with SetHideCall.
/// </summary>
public class SuggestsPanel : MonoBehaviour
{
    public static SuggestsPanel Instance;

    private SuggestGrid focusGrid;
    private Action hideCall;

    void Awake()
    {
        Instance = this;
    }

    public void SetFocus(SuggestGrid grid)
    {
        focusGrid = grid;
        SuggestGridCreator.Instance.SetFocus(grid);
    }

    public void SetHideCall(Action call)
    {
        hideCall = call;
    }

    public void OnBuy()
    {
        if (focusGrid != null)
        {
            PaymentManager.Instance.StartPayment((ChargeID)focusGrid.config.payID, null, null);
        }
    }

    void OnDisable()
    {
        Action call = hideCall;
        hideCall = null;
        if (call != null)
        {
            call();
        }
    }
}
