// Stand-in for the Audience Network SDK: an interstitial that fills every load unless a test failed the network.
using UnityEngine;

namespace AudienceNetwork
{
	public class InterstitialAd
	{
		private AdHandler handler;
		private bool loaded;
		private bool disposed;

		public FBInterstitialAdBridgeCallback InterstitialAdDidLoad { get; set; }
		public FBInterstitialAdBridgeCallback InterstitialAdWillLogImpression { get; set; }
		public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError { get; set; }
		public FBInterstitialAdBridgeCallback InterstitialAdDidClick { get; set; }

		public InterstitialAd(string placementId)
		{
		}

		// Callbacks reach the game through this object's handler, on its next Update.
		public void Register(GameObject gameObject)
		{
			handler = gameObject.AddComponent<AdHandler>();
		}

		public void LoadAd()
		{
			if (handler == null) {
				return;
			}
			bool fails = TestHooks.FailAdLoads.Contains("facebook");
			handler.executeOnMainThread(() => {
				if (disposed) {
					return;
				}
				loaded = !fails;
				if (fails) {
					if (InterstitialAdDidFailWithError != null) {
						InterstitialAdDidFailWithError("No fill");
					}
				} else if (InterstitialAdDidLoad != null) {
					InterstitialAdDidLoad();
				}
			});
		}

		// A loaded ad shows once.
		public bool Show()
		{
			if (!loaded) {
				return false;
			}
			loaded = false;
			Host.Report("ads", "facebook interstitial");
			return true;
		}

		public void Dispose()
		{
			disposed = true;
			loaded = false;
			if (handler != null) {
				handler.removeFromParent();
				handler = null;
			}
		}
	}
}
