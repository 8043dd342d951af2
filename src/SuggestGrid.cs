/*
 * One entry in the suggestions list. UpdateData shows either the coin sprite or the regular icon,
 * depending on payID, and sets the name. GetFocus and LoseFocus toggle the highlight. A click
 * hands this entry to SuggestsPanel.SetFocus, and a drag calls SuggestGridCreator.MoveFinish.
 */
using UnityEngine;

public class SuggestGrid : MonoBehaviour
{
    public UISprite Icon;
    public UISprite IconCoin;
    public GameObject mHighbg;
    public UILabel nameLabel;

    [HideInInspector]
    public SuggestsConfig config;

    public void UpdateData(SuggestsConfig data )
    {
        config = data;
        // For payID 1 or 24 the coin sprite is used and kept at its authored size; any other payID
        // uses Icon, resized by MakePixelPerfect.
        if( data.payID == 1 || data.payID == 24 )
        {
            Icon.gameObject.SetActive(false);
            IconCoin.gameObject.SetActive(true);

            IconCoin.spriteName = data.icon;
        }
        else
        {
			IconCoin.gameObject.SetActive(false);
            Icon.gameObject.SetActive(true);

            Icon.spriteName = data.icon;
			Icon.MakePixelPerfect();            
        }
        nameLabel.text = data.name;
    }

    public void LoseFocus()
    {
        if( mHighbg != null )
        {
            mHighbg.SetActive(false);
        }
    }

    public void GetFocus()
    {
        if (mHighbg != null)
        {
            mHighbg.SetActive(true);
        }
    }

    public void OnClick()
    {
        SuggestsPanel.Instance.SetFocus(this);
    }

    void OnDrag()
    {
        SuggestGridCreator.Instance.MoveFinish();
    }
}
