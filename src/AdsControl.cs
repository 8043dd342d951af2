using UnityEngine.Advertisements;

/// <summary>
/// Shows an interstitial ad (on death and on level complete, PlayPanel).
/// </summary>
public class AdsControl
{
    public static AdsControl Instance = new AdsControl();

    public void showAds()
    {
        Advertisement.Show();
    }
}
