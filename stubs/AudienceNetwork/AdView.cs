// Stand-in for the Audience Network SDK: a banner view that fills every load unless a test failed the network.
using UnityEngine;

namespace AudienceNetwork
{
	public class AdView
	{
		private AdHandler handler;
		private bool disposed;

		public FBAdViewBridgeCallback AdViewDidLoad { get; set; }
		public FBAdViewBridgeCallback AdViewWillLogImpression { get; set; }
		public FBAdViewBridgeErrorCallback AdViewDidFailWithError { get; set; }
		public FBAdViewBridgeCallback AdViewDidClick { get; set; }

		public AdView(string placementId, AdSize size)
		{
		}

		// Callbacks reach the game through this object's handler, on its next Update.
		public void Register(GameObject gameObject)
		{
			handler = gameObject.AddComponent<AdHandler>();
		}

		public void DisableAutoRefresh()
		{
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
				if (fails) {
					if (AdViewDidFailWithError != null) {
						AdViewDidFailWithError("No fill");
					}
				} else if (AdViewDidLoad != null) {
					AdViewDidLoad();
				}
			});
		}

		public bool Show(double y)
		{
			Host.Report("ads", "facebook banner");
			return true;
		}

		public void Dispose()
		{
			disposed = true;
			if (handler != null) {
				handler.removeFromParent();
				handler = null;
			}
		}
	}
}
