// Stand-in for the Chartboost SDK: caches fill unless a test failed the network; shows are reported.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public static class Chartboost
	{
		private static bool interstitialCached;
		private static bool rewardedVideoCached;

		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		/// <summary>
		/// setAutoCacheAds does nothing in this stub, whereas Chartboost's own call turns automatic
		/// re-caching after a show on or off.
		/// </summary>
		public static void setAutoCacheAds(bool autoCacheAds)
		{
		}

		public static void cacheInterstitial(CBLocation location)
		{
			interstitialCached = !TestHooks.FailAdLoads.Contains("chartboost");
			if (interstitialCached) {
				if (didCacheInterstitial != null) didCacheInterstitial(location);
			} else if (didFailToLoadInterstitial != null) {
				didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
			}
		}

		public static void showInterstitial(CBLocation location)
		{
			if (interstitialCached) {
				interstitialCached = false;
				Host.Report("ads", "chartboost interstitial");
			}
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			rewardedVideoCached = !TestHooks.FailAdLoads.Contains("chartboost");
			if (rewardedVideoCached) {
				if (didCacheRewardedVideo != null) didCacheRewardedVideo(location);
			} else if (didFailToLoadRewardedVideo != null) {
				didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
			}
		}

		/// <summary>
		/// The location is ignored here, since one flag covers all locations, unlike Chartboost,
		/// which tracks cached rewarded videos per location.
		/// </summary>
		public static bool hasRewardedVideo(CBLocation location)
		{
			return rewardedVideoCached;
		}

		// The video is watched to the end and pays one reward.
		public static void showRewardedVideo(CBLocation location)
		{
			if (rewardedVideoCached) {
				rewardedVideoCached = false;
				Host.Report("ads", "chartboost video");
				if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
			}
		}

		internal static void Reset()
		{
			interstitialCached = false;
			rewardedVideoCached = false;
			didCacheInterstitial = null;
			didFailToLoadInterstitial = null;
			didCacheRewardedVideo = null;
			didFailToLoadRewardedVideo = null;
			didCompleteRewardedVideo = null;
		}
	}

	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public enum CBImpressionError
	{
		NoAdFound = 1
	}
}
