/*
 * Native ad callback delegates, where the internal variants prepend an integer unique ID, plus a
 * validation callback reporting success as a bool.
 */
namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();

    public delegate void FBNativeAdBridgeErrorCallback(string error);

    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

    public delegate void FBNativeAdHandlerValidationCallback(bool success);
}
