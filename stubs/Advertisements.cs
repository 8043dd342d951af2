// Stand-in for Unity Ads (UnityEngine.Advertisements), the old Advertisement.Show() API. No ad is shown; shows are counted.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>How many times an ad was asked for.</summary>
		public static int ShowCount;

		public static void Show() { ShowCount++; }
	}
}
