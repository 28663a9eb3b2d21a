using UnityEngine;

namespace AudienceNetwork
{
	/// <summary>
	/// Default is BANNER_HEIGHT_50, the first member.
	/// </summary>
	public enum AdSize
	{
		/// A 320x50 ad.  This is a fixed-size banner-sized ad.
		BANNER_HEIGHT_50,
		/// A 728x90 ad.  This is a fixed-size banner-sized ad.
		BANNER_HEIGHT_90,
		/// A 300x250 ad.  This is a fixed-size rectangular ad.
		RECTANGLE_HEIGHT_250
	} // enum AdSize
	
	public delegate void FBAdViewBridgeCallback ();
	public delegate void FBAdViewBridgeErrorCallback (string error);
	/// <summary>
	/// Internal callbacks carry a uniqueId so a shared native callback can find the matching ad
	/// view instance.
	/// </summary>
	internal delegate void FBAdViewBridgeExternalCallback (int uniqueId);
	internal delegate void FBAdViewBridgeErrorExternalCallback (int uniqueId, string error);
} // namespace AudienceNetwork
