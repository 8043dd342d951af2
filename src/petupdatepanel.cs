using UnityEngine;

/// <summary>
/// Panel "PetBuyPanel": the pet purchase upsell. On close it shows preWindow again.
/// </summary>
public class petupdatepanel : MonoBehaviour
{
    public GameObject preWindow;

    public void OnClose()
    {
        gameObject.SetActive(false);
        if (preWindow != null)
        {
            preWindow.SetActive(true);
            preWindow = null;
        }
    }
}
