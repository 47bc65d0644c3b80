// Stand-in for the Google Mobile Ads SDK: loads fill unless a test failed the network; shows are reported.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public List<string> TestDevices { get; } = new List<string>();

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}

		internal static bool Fills()
		{
			return !TestHooks.FailAdLoads.Contains("admob");
		}

		// Raises the loaded or the failed event of an ad.
		internal static void Answer(object ad, bool filled, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
		{
			if (filled) {
				if (loaded != null) loaded(ad, EventArgs.Empty);
			} else if (failed != null) {
				failed(ad, new AdFailedToLoadEventArgs());
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class Reward : EventArgs
	{
	}

	// A banner shows itself when it has loaded.
	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		/// <summary>
		/// The loaded or failed event is raised here before LoadAd returns, while the SDK raises it
		/// later, once the request completes.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			bool filled = AdRequest.Fills();
			if (filled) {
				Host.Report("ads", "admob banner");
			}
			AdRequest.Answer(this, filled, OnAdLoaded, OnAdFailedToLoad);
		}

		/// <summary>
		/// Destroy does nothing in this stub, while the Google Mobile Ads SDK's Destroy removes the
		/// banner and frees its resources.
		/// </summary>
		public void Destroy()
		{
		}
	}

	public class InterstitialAd
	{
		private bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = AdRequest.Fills();
			AdRequest.Answer(this, loaded, OnAdLoaded, OnAdFailedToLoad);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// A loaded ad shows once.
		public void Show()
		{
			if (loaded) {
				loaded = false;
				Host.Report("ads", "admob interstitial");
			}
		}

		public void Destroy()
		{
			loaded = false;
		}
	}

	public class RewardBasedVideoAd
	{
		private static RewardBasedVideoAd instance;
		private bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;

		public static RewardBasedVideoAd Instance
		{
			get {
				if (instance == null) {
					instance = new RewardBasedVideoAd();
				}
				return instance;
			}
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = AdRequest.Fills();
			AdRequest.Answer(this, loaded, OnAdLoaded, OnAdFailedToLoad);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// The video is watched to the end and pays one reward.
		public void Show()
		{
			if (loaded) {
				loaded = false;
				Host.Report("ads", "admob video");
				if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
			}
		}

		internal static void Reset()
		{
			instance = null;
		}
	}
}
