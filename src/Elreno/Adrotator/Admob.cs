using UnityEngine;
using GoogleMobileAds.Api;

namespace Elreno.Adrotator
{
	/// <summary>
	/// Admob network. Reports every load result to MyAdRotator.current as an "admob-..." event so
	/// the rotator can choose the next network.
	/// </summary>
	class Admob : MonoBehaviour, INetwork
	{
		public static Admob current = null;

		private BannerView bannerView;
		private InterstitialAd interstitial;
		private RewardBasedVideoAd rewardVideo;
		private bool rewardVideoInit;

		public bool isEnabled = true; 

		public string[] TestDevices = new string[]{};

		private void Awake()
		{
			// Only the first instance to wake becomes current. Later instances still run but
			// cannot be reached through current.
			if (current == null) {
				current = this;
			}
		}

		public string GetName(){
			return "admob";
		}

		public void SetEnabled(bool enabled)
		{
			isEnabled = enabled;
		}

		public void Init()
		{
		}

		public void CreateBanner()
		{
			// When disabled, a failed banner load is reported at once so the rotator moves on
			// without creating a view.
			if (!isEnabled) {
				MyAdRotator.current.OnAdEvent ("admob-no");
				return;
			}

			// The view and its handlers are built once and reused by Refresh. DestroyBanner clears
			// the view, so the next call builds a new one at the alignment current at that time.
			if (this.bannerView == null)
			{
				// Create a banner at the configured position.
				bannerView = new BannerView(AdRotatorAdSettings.Admob_Android_Banner_Id, AdSize.SmartBanner, GetPosition());
				// Register for ad events.
				bannerView.OnAdLoaded += this.OnBannerLoaded;
				bannerView.OnAdFailedToLoad += this.OnBannerFailed;
			}

			Refresh();
		}

		public void Refresh()
		{
			if (this.bannerView != null) {
				// Create an empty ad request.
				AdRequest request = new AdRequest.Builder ().Build ();
				// Each request carries the configured test devices. An empty array adds none.
				for (int i = 0; i < TestDevices.Length; i++) {
					request.TestDevices.Add (TestDevices[i]);
				}
				// Load the banner with the request.
				this.bannerView.LoadAd (request);
			}
		}

		public void DestroyBanner(){
			if (this.bannerView != null) {
				this.bannerView.Destroy(); 
				bannerView = null;
			}
		}

		/// <summary>
		/// Hiding destroys the banner and false does nothing, so showing it again needs
		/// CreateBanner.
		/// </summary>
		public void HideBanner(bool hide)
		{
			if (hide) {
				DestroyBanner();
			}
		}








		public void RequestInterstitial()
		{
			// A loaded interstitial is kept. Otherwise the previous one is destroyed and a new
			// InterstitialAd replaces it on every request.
			if (IsInterstitialReady()) return;
			if (this.interstitial != null) {
				this.interstitial.Destroy();
			}

			// Initialize an InterstitialAd.
			this.interstitial = new InterstitialAd(AdRotatorAdSettings.Admob_Android_Interstitial_Id);
			// Register for ad events.
			this.interstitial.OnAdLoaded += this.OnInterstitialLoaded;
			this.interstitial.OnAdFailedToLoad += this.OnInterstitialFailed;
			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder().Build();
			for (int i = 0; i < TestDevices.Length; i++) {
				request.TestDevices.Add (TestDevices[i]);
			}
			// Load the interstitial with the request.
			this.interstitial.LoadAd(request);
		}

		public void ShowInterstitial()
		{
			if (IsInterstitialReady()) {
				this.interstitial.Show ();
			}
		}

		public bool IsInterstitialReady()
		{
			if (this.interstitial == null)return false;
			return this.interstitial.IsLoaded();
		}

		public void RequestVideo()
		{
			if (IsVideoReady()) return;

			// The flag, not a null check, keeps handlers on the shared instance from being added
			// more than once by this component.
			if (!rewardVideoInit) {
				rewardVideoInit = true;
				// Get singleton reward based video ad reference.
				this.rewardVideo = RewardBasedVideoAd.Instance;
				// RewardBasedVideoAd is a singleton, so handlers should only be registered once.
				this.rewardVideo.OnAdLoaded += this.OnVideoLoaded;
				this.rewardVideo.OnAdFailedToLoad += this.OnVideoFailed;
				this.rewardVideo.OnAdRewarded += this.OnVideoReward;
			}

			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder().Build();
			for (int i = 0; i < TestDevices.Length; i++) {
				request.TestDevices.Add (TestDevices[i]);
			}
			// Load the rewarded video ad with the request.
			this.rewardVideo.LoadAd(request, AdRotatorAdSettings.Admob_Android_Video_Id);
		}

		public bool IsVideoReady()
		{
			if (this.rewardVideo == null) return false;
			return this.rewardVideo.IsLoaded();
		}

		public void ShowVideo()
		{
			if (IsVideoReady()) {
				this.rewardVideo.Show ();
			}
		}
			
		public bool IsBannerEnabled(){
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
			if (!isEnabled) {
				return false;
			}
			return true;
		}

		private AdPosition GetPosition()
		{
			// BannerAlign Top places the banner at the top. Any other value places it at the bottom.
			if (MyAdRotator.current.BannerAlign == MyAdRotator.VerticalAligns.Top) {
				return AdPosition.Top;
			} else {
				return AdPosition.Bottom;
			}
		}

		public void Destroy()
		{
		}

		/// <summary>
		/// Callback for notification the ad loaded.
		/// </summary>
		public void OnBannerLoaded(object sender, System.EventArgs args)
		{
			MyAdRotator.current.OnAdEvent ("admob-yes");
		}

		/// <summary>
		/// Callback for notification the ad failed to load.
		/// </summary>
		public void OnBannerFailed(object sender, AdFailedToLoadEventArgs args)
		{
			MyAdRotator.current.OnAdEvent ("admob-no");
		}

		public void OnInterstitialLoaded(object sender, System.EventArgs args)
		{
			MyAdRotator.current.OnAdEvent ("admob-interstitial-yes");
		}

		public void OnInterstitialFailed(object sender, AdFailedToLoadEventArgs args)
		{
			MyAdRotator.current.OnAdEvent ("admob-interstitial-no");
		}

		public void OnVideoLoaded(object sender, System.EventArgs args)
		{
			MyAdRotator.current.OnAdEvent ("admob-video-yes");
		}
		public void OnVideoFailed(object sender, AdFailedToLoadEventArgs args)
		{
			MyAdRotator.current.OnAdEvent ("admob-video-no");
		}
		public void OnVideoReward(object sender, Reward args)
		{
			// The reward amount is fixed at 3. The amount in Reward is not passed on.
			MyAdRotator.current.OnVideoReward (AdRotatorAdSettings.RewardPerVideo);
		}
	}
}
