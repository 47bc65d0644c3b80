namespace Elreno.Adrotator
{
	/// <summary>
	/// What the rotator calls on every ad network wrapper: banners, interstitials and videos, each
	/// with its enabled and ready checks.
	/// </summary>
	public interface INetwork
	{
		string GetName();

		void CreateBanner();
		void HideBanner(bool hide);
		bool IsBannerEnabled();

		void RequestInterstitial();
		void ShowInterstitial();
		bool IsInterstitialReady();
		bool IsInterstitialEnabled();

		void RequestVideo();
		void ShowVideo();
		bool IsVideoReady();
		bool IsVideoEnabled();
	}
}
