using UnityEngine;

namespace AudienceNetwork
{
	/// <summary>
	/// Static wrappers that forward each setting to AdSettingsBridge.Instance.
	/// </summary>
	public class AdSettings
	{
		// Remember to remove all references to AddTestDevice before release
		public static void AddTestDevice(string deviceID)
		{
			AdSettingsBridge.Instance.addTestDevice(deviceID);
		}

		public static void SetUrlPrefix(string urlPrefix)
		{
			AdSettingsBridge.Instance.setUrlPrefix(urlPrefix);
		}
	}
}
