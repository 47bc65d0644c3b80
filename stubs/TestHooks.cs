// Test switches of the outside SDK stand-ins (not vendor code); internal, so only the Tests assembly reaches them.
using System.Collections.Generic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

internal static class TestHooks
{
	// Ad networks whose loads fail, named as their wrappers' GetName(): "admob", "chartboost", "facebook", "unity".
	internal static readonly HashSet<string> FailAdLoads = new HashSet<string>();

	// The SDK stand-ins as at a first start: no failing network, Facebook not initialised and
	// signed out, no cached ad or ad event handler, no approved purchase.
	internal static void Reset()
	{
		FailAdLoads.Clear();
		AmazonMobileAds.MobileAds.FailLoads = false;
		Facebook.Unity.FB.Reset();
		ChartboostSDK.Chartboost.Reset();
		GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
		UnityEngine.Advertisements.Advertisement.Reset();
		UnityEngine.Purchasing.UnityPurchasing.Reset();
	}
}
