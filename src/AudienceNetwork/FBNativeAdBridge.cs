/*
 * Native ad callback signatures, shaped like the interstitial ones: the internal forms take an
 * integer id before any error string.
 */
namespace AudienceNetwork
{
	public delegate void FBNativeAdBridgeCallback ();
	public delegate void FBNativeAdBridgeErrorCallback (string error);
	internal delegate void FBNativeAdBridgeExternalCallback (int uniqueId);
	internal delegate void FBNativeAdBridgeErrorExternalCallback (int uniqueId, string error);
} // namespace AudienceNetwork
