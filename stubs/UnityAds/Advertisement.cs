// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here; an ad ends Finished once initialised, Failed before.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string gameId, bool testMode = false)
		{
			initialized = !string.IsNullOrEmpty(gameId);
			Debug.Log("[UnityAds] initialize " + gameId + (testMode ? " (test mode)" : "") + ": " + (initialized ? "done" : "no game id"));
		}

		public static void Show() => Show("video");

		public static void Show(string placementId, ShowOptions showOptions = null)
		{
			var result = initialized ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("[UnityAds] " + placementId + ": " + result);
			showOptions?.resultCallback?.Invoke(result);
		}
	}
}
