/*
 * Runs an offer carousel: the arrow buttons go to SuggestGridCreator.Instance, which holds the
 * focused offer, and SetFocus copies that offer's name, description and price into the labels.
 * Buying pays for the focused offer's payID. On success the grid is rebuilt, and the panel closes
 * once no offer keeps the focus. Disabling the object runs the SetHideCall callback once.
 */
using System;
using UnityEngine;

/// <summary>
/// Panel "SuggestPanel": the offer carousel built by SuggestGridCreator. It shows the focused offer and
/// buys it; when hidden it runs the callback set with SetHideCall.
/// </summary>
public class SuggestsPanel : MonoBehaviour
{
    public static SuggestsPanel Instance;

    public UILabel nameLabel;
    public UILabel descLabel;
    public UILabel priceLabel;

    private Action hideCall;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Offers bought since the last show leave the carousel.
        if (SuggestGridCreator.Instance != null)
        {
            SuggestGridCreator.Instance.UpdateGrid();
        }
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClose();
        }
    }

    public void SetFocus(SuggestGrid grid)
    {
        // A null grid still reaches the creator but leaves the labels showing the previous offer.
        SuggestGridCreator.Instance.SetFocus(grid);
        if (grid != null)
        {
            nameLabel.text = grid.config.name;
            descLabel.text = grid.config.desc;
            priceLabel.text = "¥" + ConfigManager.Instance.GetPayConfig((ChargeID)grid.config.payID).GetYuanFloat();
        }
    }

    public void SetHideCall(Action call)
    {
        hideCall = call;
    }

    public void OnLeft()
    {
        SuggestGridCreator.Instance.OnLeft();
    }

    public void OnRight()
    {
        SuggestGridCreator.Instance.OnRight();
    }

    public void OnBuy()
    {
        SuggestGrid grid = SuggestGridCreator.Instance.curFocusGrid;
        // With no focused offer the buy button does nothing.
        if (grid != null)
        {
            PaymentManager.Instance.StartPayment((ChargeID)grid.config.payID, OnPayResult, null);
        }
    }

    void OnPayResult(ChargeID chargeId, bool isSuccess, object param)
    {
        if (isSuccess)
        {
            SuggestGridCreator.Instance.UpdateGrid();
            // Nothing left to offer.
            if (SuggestGridCreator.Instance.curFocusGrid == null)
            {
                OnClose();
            }
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel("SuggestPanel");
    }

    void OnDisable()
    {
        Action call = hideCall;
        // Cleared before the call, so the callback runs at most once, and a SetHideCall made
        // inside it is kept for the next hide.
        hideCall = null;
        if (call != null)
        {
            call();
        }
    }
}
