using UnityEngine;

/// <summary>
/// Analytics events. The analytics service is outside the game, so each event is handed to the
/// log.
/// </summary>
public class LogSender : ZPStudio.TSingleton<LogSender>
{
	public void sendCurrencyCostLog(UICurrencyType type, int amount, int itemId)
	{
		Debug.Log("[LogSender] currency cost: " + type + " x" + amount + " for item " + itemId);
	}

	/// <summary>
	/// 0: died or quit the level; 1: won it.
	/// </summary>
	public void sendDieLog(int result)
	{
		Debug.Log("[LogSender] level end: " + result);
	}
}
