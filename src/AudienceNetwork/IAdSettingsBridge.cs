namespace AudienceNetwork
{
	/// <summary>
	/// Platform-specific settings implementation behind the audience network API.
	/// </summary>
	internal interface IAdSettingsBridge
	{
		void addTestDevice (string deviceID);
		void setUrlPrefix (string urlPrefix);
	} // interface IAdSettingsBridge
} // namespace AudienceNetwork
