// Stand-in for the Amazon mobile ads SDK: banners and interstitials fill at once and raise their loaded events, unless a test made loads fail; shows are reported to the host.
using System;
using UnityEngine;

namespace AmazonMobileAds
{
	public static class MobileAds
	{
		/// <summary>
		/// Test switch: while true every load raises its failed event instead.
		/// </summary>
		internal static bool FailLoads = false;

		public static void Initialize(string appKey, bool testMode)
		{
		}
	}

	public class Banner
	{
		public Action AdLoaded;
		public Action<string> AdFailedToLoad;

		/// <summary>
		/// A filled banner shows at once.
		/// </summary>
		public void LoadAd()
		{
			if (MobileAds.FailLoads) {
				AdFailedToLoad("No fill");
				return;
			}
			Host.Report("ads", "amazon banner");
			AdLoaded();
		}

		public void Close()
		{
		}
	}

	public class Interstitial
	{
		public Action AdLoaded;
		public Action<string> AdFailedToLoad;

		private bool loaded = false;

		public void LoadAd()
		{
			loaded = !MobileAds.FailLoads;
			if (loaded) {
				AdLoaded();
			} else {
				AdFailedToLoad("No fill");
			}
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		/// <summary>
		/// Shows a loaded interstitial once; it must be loaded again for the next show.
		/// </summary>
		public void Show()
		{
			if (loaded) {
				loaded = false;
				Host.Report("ads", "amazon interstitial");
			}
		}
	}
}
