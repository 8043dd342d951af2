/*
 * Shows the player's coin balance as label text whenever the object is enabled.
 */
using UnityEngine;

public class CoinLabel : MonoBehaviour {

	void OnEnable()
	{
		UpdateUI();
	}

	void OnDisable()
	{

	}
	
	private void UpdateUI()
	{
		gameObject.GetComponent<UILabel>().text = string.Empty + GameRecordUtil.GetCurrency(UICurrencyType.Coin);
	}
}
