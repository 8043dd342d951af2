/*
 * Spawns a copy of the AlertTip template under AlertTipPanel and shows the tip text through
 * AlertItem. The copy is placed at the template's local position and scaled to 1.5.
 */
using UnityEngine;

public class UITipsShow : MonoBehaviour {
	public static UITipsShow self;
	public GameObject AlertTipPanel;
	public GameObject AlertTip;
	
	void Awake(){
		self =this;
	}
	
	
	public void showAlertTip(string tip){
		GameObject go = GameObject.Instantiate(AlertTip);
		go.SetActive(true);
		go.GetComponent<AlertItem>().showTip(tip);
		go.transform.parent = AlertTipPanel.transform;
		go.transform.localPosition = AlertTip.transform.localPosition;
		go.transform.localScale = Vector3.one*1.5f;
	}
}
