using UnityEngine;
using ChartboostSDK;

namespace Elreno.Adrotator
{
	/// <summary>
	/// Chartboost network with interstitials and rewarded video, no banners. Readiness is tracked
	/// here: cache callbacks set it and showing clears it.
	/// </summary>
	class ChartboostAds : MonoBehaviour, INetwork
	{
		public static ChartboostAds current = null;
		public bool isEnabled = true;
		public bool EnabledVideo = true;


		private bool IsInit = false;
		private bool isInterstitialReady = false;
		private bool isRewardVideoReady = false;

		void Awake()
		{
			if (current == null) {
				current = this;
			}
		}

		public string GetName(){
			return "chartboost";
		}

		public void SetEnabled(bool enabled)
		{
			isEnabled = enabled;
			// Enabling also initialises. Disabling leaves IsInit set.
			if(enabled) Init();
		}

		public void Init()
		{
			if (!IsInit) {
				// Auto-caching is off, so ads are fetched only when RequestInterstitial or
				// RequestVideo asks.
				Chartboost.setAutoCacheAds (false);
				IsInit = true;
			}
		}

		public void CreateBanner()
		{

		}

		public void Refresh(){

		}

		public void HideBanner(bool hide)
		{

		}

		public void DestroyBanner()
		{
		}

		// Add/Remove Chartboost event handlers on enable/disable
		void OnEnable()
		{
			// Handlers on the static Chartboost events are added here and removed in OnDisable, so
			// a disabled component gets no callbacks and re-enabling does not add them twice.
			Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
			Chartboost.didCacheInterstitial += didCacheInterstitial;

			Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
			Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
			Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		}

		void OnDisable()
		{
			Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
			Chartboost.didCacheInterstitial -= didCacheInterstitial;

			Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
			Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
			Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		}


		public void RequestInterstitial()
		{
			// Before Init a "no" event is sent at once, because no load callback will arrive.
			if (IsInit) {
				Chartboost.cacheInterstitial (CBLocation.Default);
			} else {
				MyAdRotator.current.OnAdEvent ("chartboost-interstitial-no");
			}
		}

		public bool IsInterstitialReady()
		{
			return isInterstitialReady;
		}

		public void ShowInterstitial()
		{
			if (IsInit&&IsInterstitialReady()) {
				// The flag is cleared before showing, so the same cached ad is never counted as
				// ready twice and another request is needed.
				isInterstitialReady = false;
				Chartboost.showInterstitial (CBLocation.Default);
			}
		}

		public void RequestVideo()
		{
			// EnabledVideo is checked only here. A failed check reports "no" at once.
			if (IsInit && EnabledVideo) {
				Chartboost.cacheRewardedVideo (CBLocation.Default);
			} else {
				MyAdRotator.current.OnAdEvent ("chartboost-video-no");
			}
		}

		public bool IsVideoReady()
		{
			if (isRewardVideoReady == true) {
				return true;
			} else {
				return false;
			}
		}

		public void ShowVideo()
		{
			if (IsVideoReady() == false)
				return;
			isRewardVideoReady = false;
			Chartboost.showRewardedVideo (CBLocation.Default);
		}


		public bool IsBannerEnabled() {
			if (!isEnabled) {
				return false;
			}
			// Chartboost doesn't support banners
			return false;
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

		public void Destroy()
		{
		}


		// MARK: Interstitial Delegate Implementations

		void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
		{
			// Called when an interstitial has failed to load. User can call specific
			// "Get Impression Error Text" API for human-readable error.
			// Reasons in which an interstitial can fail to load include, but are not limited to:
			// - Trying to present a interstitial when it is explicitly prohibited ("prohibited by you").
			//      This can be solved by adding Chartboost.prohibitImpression(location); in you code before
			//      calling Init().
			// - No network connection is available.
			// - No interstitial is currently available.
			isInterstitialReady = false;
			MyAdRotator.current.OnAdEvent ("chartboost-interstitial-no");
		}

		void didCacheInterstitial(CBLocation location)
		{
			// interstitial has been loaded succesfully and is ready for display!
			isInterstitialReady = true;
			MyAdRotator.current.OnAdEvent ("chartboost-interstitial-yes");
		}

		// MARK: Rewarded Video Event Implementations

		void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
		{
			isRewardVideoReady = false;
			MyAdRotator.current.OnAdEvent ("chartboost-video-no");
		}

		void didCacheRewardedVideo(CBLocation location)
		{
			// Readiness is confirmed with hasRewardedVideo for the default location. If none is
			// present, it counts as a failed load.
			if (Chartboost.hasRewardedVideo (CBLocation.Default)) {
				isRewardVideoReady = true;
				MyAdRotator.current.OnAdEvent ("chartboost-video-yes");
			}
			else {
				isRewardVideoReady = false;
				MyAdRotator.current.OnAdEvent ("chartboost-video-no");
			}
		}

		void didCompleteRewardedVideo(CBLocation location, int reward)
		{
			// The reward amount is passed on as Chartboost reports it.
			MyAdRotator.current.OnVideoReward (reward);
		}
	}
}
