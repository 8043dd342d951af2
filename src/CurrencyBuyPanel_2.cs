using UnityEngine;

/// <summary>
/// Panel "CurrencyBuyPanel_2": the coin/diamond pack popup. On close it shows preWindow again.
/// </summary>
public class CurrencyBuyPanel_2 : MonoBehaviour
{
    public GameObject preWindow;

    /// <summary>
    /// Plays the bought effect: isCoin after a coin pack, false after a diamond pack.
    /// </summary>
    public void EffectShowLogic(bool isCoin)
    {
    }

    // Reached by name through Invoke("OnClose", ...) after a purchase.
    void OnClose()
    {
        gameObject.SetActive(false);
        if (preWindow != null)
        {
            preWindow.SetActive(true);
            preWindow = null;
        }
    }
}
