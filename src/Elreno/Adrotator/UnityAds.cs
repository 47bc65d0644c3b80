/*
 * Connects Unity Ads to the rotator's INetwork interface, serving interstitials and rewarded video
 * from two zones and no banners. Readiness is not queried on demand: Init starts a once-per-second
 * poll that stores Advertisement.IsReady for each zone in two flags, and the Is*Ready methods
 * return those flags. The request methods start no load; they initialize if needed and report a
 * "-no" event when the flag is false.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace Elreno.Adrotator
{
	class UnityAds : MonoBehaviour, INetwork
	{
		public static UnityAds current = null;
		public bool isEnabled = true;

		private bool isInit = false;
		private bool isInterstitialReady = false;
		private bool isVideoReady = false;

		void Awake()
		{
			if (current == null) {
				current = this;
			}
		}

		public string GetName(){
			return "unity";
		}

		public void SetEnabled(bool enabled)
		{
			isEnabled = enabled;
		}

		public void Init()
		{
			// On unsupported platforms isInit stays false, so every ready check returns false.
			if (!isInit&&Advertisement.isSupported) {
				Advertisement.Initialize (AdRotatorAdSettings.UnityAds_Android_Game_ID);
				// The first poll runs one second after Init, so a request made right after
				// initializing still reports "-no".
				InvokeRepeating ("CheckAdStatus", 1.0f, 1.0f);
				isInit = true;
			}
		}

		private void CheckAdStatus()
		{
			if (isInit) {
				isInterstitialReady = Advertisement.IsReady (AdRotatorAdSettings.UnityAds_Android_Picture_Zone_Id);
				isVideoReady = Advertisement.IsReady (AdRotatorAdSettings.UnityAds_Android_Video_Zone_Id);
			}
		}




		public void CreateBanner()
		{

		}

		public void Refresh()
		{

		}

		public void DestroyBanner()
		{
		}


		public void HideBanner(bool hide)
		{

		}

		public void RequestInterstitial()
		{
			if (!isInit) {
				Init ();
			}
			// Only failure is reported here; a ready ad produces no event.
			if (IsInterstitialReady() == false) {
				MyAdRotator.current.OnAdEvent ("unity-interstitial-no");
			}
		}

		public void ShowInterstitial()
		{
			// Unlike ShowVideo, this does not check the cached readiness flag.
			if (isInit) {
				Advertisement.Show (AdRotatorAdSettings.UnityAds_Android_Picture_Zone_Id);
			}
		}

		public bool IsInterstitialReady()
		{
			if (!isInit) {
				return false;
			}
			return isInterstitialReady;
		}


		public void RequestVideo()
		{
			if (!isInit) {
				Init ();
			}
			if (IsVideoReady() == false) {
				MyAdRotator.current.OnAdEvent ("unity-video-no");
			}
		}

		public bool IsVideoReady()
		{
			if (!isInit) {
				return false;
			}
			return isVideoReady;
		}

		public void ShowVideo()
		{
			if (!isInit) {
				Init ();
			}

			if (IsVideoReady()) {
				Advertisement.Show (AdRotatorAdSettings.UnityAds_Android_Video_Zone_Id, new ShowOptions {
					resultCallback = result => {
						// The reward is given only for a finished playback; skipped or failed
						// views give nothing.
						if(result == ShowResult.Finished) {
							MyAdRotator.current.OnVideoReward (AdRotatorAdSettings.RewardPerVideo);
						}
					}
				});
			}
		}


		public bool IsBannerEnabled() {
			// not supported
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
	}
}
