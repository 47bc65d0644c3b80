// Stand-in for Unity Ads: every zone is ready once initialised unless a test failed the network; shows are reported.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static bool initialized;

		public static bool isSupported
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		public static void Initialize(string gameId)
		{
			initialized = true;
		}

		public static bool IsReady(string zoneId)
		{
			return initialized && !TestHooks.FailAdLoads.Contains("unity");
		}

		public static void Show(string zoneId)
		{
			Show(zoneId, null);
		}

		// A ready zone's ad is watched to the end.
		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = ShowResult.Failed;
			if (IsReady(zoneId)) {
				Host.Report("ads", "unity " + zoneId);
				result = ShowResult.Finished;
			}
			if (options != null && options.resultCallback != null) {
				options.resultCallback(result);
			}
		}

		internal static void Reset()
		{
			initialized = false;
		}
	}
}
