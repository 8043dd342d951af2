using UnityEngine;

/// <summary>
/// Panel "CurrencyBuyPanel": the older currency shop.
/// </summary>
public class CurrencyBuyPanel : MonoBehaviour
{
    /// <summary>
    /// Refreshes the shown counts after a pack was bought.
    /// </summary>
    public void UpdateCount()
    {
    }
}
