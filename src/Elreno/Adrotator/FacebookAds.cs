/*
 * Connects the Audience Network SDK to the rotator's INetwork interface, offering banners and
 * interstitials but no video. Init, reached through SetEnabled(true), must run first: until then,
 * banner and interstitial calls either report a "-no" event to MyAdRotator.current.OnAdEvent or
 * return without doing anything. Load results come back through delegates as
 * "facebook-yes"/"facebook-no" and "facebook-interstitial-yes"/"-no" events. The
 * InterstitialLoaded flag is set by the interstitial callbacks and cleared on show or on a new
 * request, and readiness checks read it. Destroy clears IsInit and disposes both ads.
 */
using UnityEngine;
using AudienceNetwork;

namespace Elreno.Adrotator
{
	class FacebookAds : MonoBehaviour, INetwork
	{
		public static FacebookAds current = null;
		public bool isEnabled = true; 

		public string[] TestDevices = new string[]{};

		/// <summary>
		/// Subtracted from AdUtility.height() when the banner loads, and the result is passed to
		/// Show; it matches the 50-high banner size requested below.
		/// </summary>
		private int bannerHeight = 50;

		private InterstitialAd interstitialAd;
		private AdView adView;
		public bool InterstitialLoaded;

		private bool IsInit = false;

		void Awake()
		{
			if (current == null) {
				current = this;

				InterstitialLoaded = false;
			}
		}

		public string GetName(){
			return "facebook";
		}

		public void SetEnabled(bool enabled)
		{
			isEnabled = enabled;
			if (enabled) {
				Init();
			}
		}

		public void Init()
		{
			// The guard means test devices are added only once, even when SetEnabled(true) is
			// called repeatedly.
			if (!IsInit) {
				IsInit = true;
				for (int i = 0; i < TestDevices.Length; i++) {
					AudienceNetwork.AdSettings.AddTestDevice (TestDevices[i]);
				}
			}
		}

		public void CreateBanner()
		{
			if (!IsInit || !isEnabled) {
				MyAdRotator.current.OnAdEvent ("facebook-no");
				return;
			}

			// The view and its delegates are created once, and later calls only reload it.
			if (adView == null) {
				adView = new AdView (AdRotatorAdSettings.Facebook_Android_Banner_Id, AdSize.BANNER_HEIGHT_50);
				adView.Register (this.gameObject);
				// With auto refresh off, a new banner comes only from CreateBanner or Refresh
				// calling LoadAd.
				adView.DisableAutoRefresh ();
				// Set delegates to get notified on changes or when the user interacts with the ad.
				adView.AdViewDidLoad = (delegate() {
					MyAdRotator.current.OnAdEvent ("facebook-yes");
					// For example, a height of 1920 gives 1920 - 50 = 1870.
					adView.Show (AudienceNetwork.Utility.AdUtility.height () - this.bannerHeight);
				});
				adView.AdViewDidFailWithError = (delegate(string error) {
					MyAdRotator.current.OnAdEvent ("facebook-no");
				});
				adView.AdViewWillLogImpression = (delegate() {
				});
				adView.AdViewDidClick = (delegate() {
				});

				adView.LoadAd ();
			} else {
				adView.LoadAd ();
			}
		}

		public void Refresh(){
			if (!IsInit || !isEnabled) {
				return;
			}

			if (adView != null) {
				adView.LoadAd ();
			}
		}

		public void HideBanner(bool hide)
		{
			if (hide) {
				DestroyBanner();
			}
		}

		public void DestroyBanner()
		{
			// When the network is disabled or not initialized, an existing view is left in place,
			// including when HideBanner(true) is called.
			if (!IsInit || !isEnabled) {
				return;
			}

			if (adView != null) {
				adView.Dispose ();
				adView = null;
			}
		}


		// MARK: InterstitialAdDidLoad

		public void RequestInterstitial()
		{
			if (!IsInit || !isEnabled) {
				MyAdRotator.current.OnAdEvent ("facebook-interstitial-no");
				return;
			}

			// A loaded interstitial that has not been shown is kept rather than replaced.
			if (IsInterstitialReady()) return;

			// The old ad is disposed before a new one takes its place.
			if (interstitialAd != null) {
				interstitialAd.Dispose ();
				interstitialAd = null;
			}

			InterstitialLoaded = false;
			interstitialAd = new InterstitialAd(AdRotatorAdSettings.Facebook_Android_Interstitial_Id);
			interstitialAd.Register(this.gameObject);

			// Set delegates to get notified on changes or when the user interacts with the ad.
			interstitialAd.InterstitialAdDidLoad = (delegate() {
				MyAdRotator.current.OnAdEvent ("facebook-interstitial-yes");
				this.InterstitialLoaded = true;});
			interstitialAd.InterstitialAdDidFailWithError = (delegate(string error) {
				MyAdRotator.current.OnAdEvent ("facebook-interstitial-no");
				this.InterstitialLoaded = false;});
			interstitialAd.InterstitialAdWillLogImpression = (delegate() {
			});
			interstitialAd.InterstitialAdDidClick = (delegate() {
			});

			// Initiate the request to load the ad.
			interstitialAd.LoadAd();
		}

		public void ShowInterstitial()
		{
			if (!IsInit || !isEnabled) {
				return;
			}

			if (InterstitialLoaded&&interstitialAd!=null) {
				// Show the loaded interstitial ad
				interstitialAd.Show();
			}
			// The flag is cleared even when nothing was shown, so IsInterstitialReady returns
			// false until a new request loads.
			InterstitialLoaded = false;
		}

		public bool IsInterstitialReady()
		{
			if (!IsInit || !isEnabled) {
				return false;
			}

			if (interstitialAd == null) {
				return false;
			}

			return InterstitialLoaded;
		}
			
		public void RequestVideo()
		{
		}

		public bool IsVideoReady()
		{
			return false;
		}

		public void ShowVideo()
		{
		}




		public bool IsBannerEnabled() {
			if (!isEnabled) {
				return false;
			}
			return true;
		}

		public bool IsInterstitialEnabled()
		{
			if (!isEnabled) {
				return false;
			}
			return true;
		}

		public bool IsVideoEnabled()
		{
			return false;
		}

		public void Destroy()
		{
			// After this, Init must run again (through SetEnabled(true)) before banners or
			// interstitials do anything.
			isEnabled = false;
			IsInit = false;

			if (interstitialAd != null) {
				interstitialAd.Dispose ();
				interstitialAd = null;
			}

			if (adView != null) {
				adView.Dispose ();
				adView = null;
			}
		}
	}
}
