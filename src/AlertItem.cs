/*
 * Shows a one-off tip on this object's UILabel. showTip stores the text and starts a coroutine
 * that fades the label in while sliding it up, holds it, fades it out further up, then destroys
 * the object.
 */
using UnityEngine;
using System.Collections;

public class AlertItem : MonoBehaviour
{
    private UILabel tipLabel;
    private string tipStr = string.Empty;

	void Awake () {
        tipLabel = this.gameObject.GetComponent<UILabel>();
	}

    public void showTip(string tips)
    {
        tipStr = tips;
        StartCoroutine("startAnim");
    }

    IEnumerator startAnim()
    {
        tipLabel.text = tipStr;
        tipLabel.alpha = 0;
        tipLabel.transform.localPosition = new Vector3(0, 100, -500);

        TweenPosition.Begin(this.gameObject, 0.3f, new Vector3(0, 250, -500));
        TweenAlpha.Begin(this.gameObject, 0.3f, 1f);

        yield return new WaitForSeconds(1.5f);
        TweenPosition.Begin(this.gameObject, 0.3f, new Vector3(0, 400, -500));
        TweenAlpha.Begin(this.gameObject, 0.3f, 0f);
        yield return new WaitForSeconds(0.3f);
        // The object destroys itself, so each AlertItem shows one tip only.
        GameObject.Destroy(gameObject);
    }

	void Update () {
	    
	}
}
