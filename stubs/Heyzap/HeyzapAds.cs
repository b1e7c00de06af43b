// Stand-in for the Heyzap ads SDK (Heyzap): no ad network here. Once started, a fetch makes an ad available and Show prints
// it; the incentivized ad tells its listener in the next frame that it was watched to the end.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		internal static bool started;

		public static void Start(string publisherId, int options)
		{
			started = !string.IsNullOrEmpty(publisherId);
			Debug.Log("[Heyzap] started " + publisherId);
		}

		internal static bool Show(string ad, bool available)
		{
			Debug.Log("[Heyzap] " + ad + ": " + (available ? "shown" : "not available"));
			return available;
		}
	}

	public static class HZInterstitialAd
	{
		public static void Show() => HeyzapAds.Show("interstitial", HeyzapAds.started);
	}

	public static class HZVideoAd
	{
		static bool available;
		public static void Fetch() => available = HeyzapAds.started;
		public static void Show() => HeyzapAds.Show("video", available);
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static bool available;
		static AdDisplayListener listener;

		public static void Fetch() => available = HeyzapAds.started;
		public static void fetch() => Fetch();
		public static bool isAvailable() => available;
		public static void setDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
		public static void show() => Show();

		public static void Show()
		{
			if (HeyzapAds.Show("incentivized", available))
				Application.nextFrame.Add(() => listener?.Invoke("incentivized_result_complete", "default"));
		}
	}
}
