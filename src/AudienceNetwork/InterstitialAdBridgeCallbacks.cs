/*
 * Interstitial ad callback delegates: the public ones take nothing or an error string, and the
 * internal ones prepend an integer unique ID.
 */
namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();

    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
}
