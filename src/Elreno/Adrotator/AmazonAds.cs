using UnityEngine;
using AmazonMobileAds;

namespace Elreno.Adrotator
{
	/// <summary>
	/// Amazon network with banner and interstitial only. Until Init has run and the network is
	/// enabled, calls either do nothing or report "no".
	/// </summary>
	class AmazonAds : MonoBehaviour, INetwork
	{
		public static AmazonAds current = null;
		public bool isEnabled = true;

		private Banner banner;
		private Interstitial interstitialAd;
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
			return "amazon";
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
			if (!IsInit) {
				IsInit = true;
				// The key follows the platform; test mode asks the network for test ads only.
				string appKey = AdRotatorAdSettings.Amazon_Android_App_Key;
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					appKey = AdRotatorAdSettings.Amazon_iOS_App_Key;
				}
				MobileAds.Initialize (appKey, AdRotatorAdSettings.Amazon_Test_Mode);
			}
		}

		public void CreateBanner()
		{
			if (!IsInit || !isEnabled) {
				MyAdRotator.current.OnAdEvent ("amazon-no");
				return;
			}

			// The banner is built once and reloaded on later calls.
			if (banner == null) {
				banner = new Banner ();
				banner.AdLoaded = (delegate() {
					MyAdRotator.current.OnAdEvent ("amazon-yes");
				});
				banner.AdFailedToLoad = (delegate(string error) {
					MyAdRotator.current.OnAdEvent ("amazon-no");
				});
			}

			banner.LoadAd ();
		}

		public void HideBanner(bool hide)
		{
			if (hide && banner != null) {
				banner.Close ();
				banner = null;
			}
		}

		public void RequestInterstitial()
		{
			if (!IsInit || !isEnabled) {
				MyAdRotator.current.OnAdEvent ("amazon-interstitial-no");
				return;
			}

			if (IsInterstitialReady()) return;

			InterstitialLoaded = false;
			interstitialAd = new Interstitial ();
			// The rotator sets InterstitialLoaded from these events.
			interstitialAd.AdLoaded = (delegate() {
				MyAdRotator.current.OnAdEvent ("amazon-interstitial-yes");
			});
			interstitialAd.AdFailedToLoad = (delegate(string error) {
				MyAdRotator.current.OnAdEvent ("amazon-interstitial-no");
			});

			interstitialAd.LoadAd ();
		}

		public void ShowInterstitial()
		{
			if (!IsInit || !isEnabled) {
				return;
			}

			if (InterstitialLoaded && interstitialAd != null) {
				interstitialAd.Show ();
			}
			// Every show needs a fresh request, as with the Facebook network.
			InterstitialLoaded = false;
		}

		public bool IsInterstitialReady()
		{
			if (!IsInit || !isEnabled || interstitialAd == null) {
				return false;
			}

			return InterstitialLoaded && interstitialAd.IsLoaded ();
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

		public bool IsBannerEnabled()
		{
			return isEnabled;
		}

		public bool IsInterstitialEnabled()
		{
			return isEnabled;
		}

		public bool IsVideoEnabled()
		{
			return false;
		}
	}
}
