/*
 * Shows a modal offer to unlock all roles and pauses the game while it is open. Closing it
 * restores time and the previous window, whether it closes by button, by Escape or through
 * AllRolesBuyCallback.
 */
using UnityEngine;
using ZPStudio;

public class RoleAllUnLockPanel : MonoBehaviour
{
	public GameObject all;

	public GameObject preWindow;

	public void OnClose()
	{
		musicManager.self.onClickBtn();
		base.gameObject.SetActive(false);
		Time.timeScale = 1f;
		// A previous window that carries DieOverPanel is replaced by DieOver3Panel instead of
		// being reactivated. preWindow is then cleared, so a later close does not restore it
		// again.
		if (this.preWindow != null)
		{
			if (this.preWindow.GetComponent<DieOverPanel>() != null)
			{
				UIManager.instance.ShowPanel("DieOver3Panel", 0);
			}
			else
			{
				this.preWindow.SetActive(true);
			}
			this.preWindow = null;
		}
	}

	private void OnEnable()
	{
		Time.timeScale = 0f;
		this.all.transform.localScale = 0.15f * Vector3.one;
		TweenScale.Begin(this.all, 0.5f, Vector3.one);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			this.OnClose();
		}
	}

	public void OnBuy()
	{
		this.PayAllHerosLevelUp();
	}

	private void PayAllHerosLevelUp()
	{
		musicManager.self.onClickBtn();
		TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.AllRoleUnlock, null, null);
	}

	public void AllRolesBuyCallback(bool isSuccess = true)
	{
		this.OnClose();
	}
}
