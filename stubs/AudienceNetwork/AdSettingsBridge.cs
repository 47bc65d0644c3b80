// Stand-in for the Audience Network SDK: the settings bridge (settings change nothing here) and the screen height helper.
using UnityEngine;

namespace AudienceNetwork
{
	internal class AdSettingsBridge : IAdSettingsBridge
	{
		public static readonly IAdSettingsBridge Instance = new AdSettingsBridge();

		public void addTestDevice(string deviceID)
		{
		}

		public void setUrlPrefix(string urlPrefix)
		{
		}
	}
}

namespace AudienceNetwork.Utility
{
	public class AdUtility
	{
		public static double height()
		{
			return Screen.height;
		}
	}
}
