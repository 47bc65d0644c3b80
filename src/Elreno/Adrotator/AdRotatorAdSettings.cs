/*
 * Static, assignable settings for the ad rotator: how much one rewarded video grants, and the
 * identifiers each ad network needs on Android and iOS for its banner, interstitial or video
 * formats. Amazon differs: it takes one app key per platform and has a test-mode switch.
 */
using UnityEngine;

namespace Elreno.Adrotator
{
	class AdRotatorAdSettings
	{
	   /// <summary>
	   /// These fields are internal and not readonly, so any code in the assembly can change them
	   /// at run time. This class only holds values and has no logic.
	   /// </summary>
	   internal static int RewardPerVideo = 3; 	
	 
		//AdMob System ADS IDS 
		internal static string Admob_Android_Banner_Id = "ADMOB_ANDROID_BANNER_ID";
		internal static string Admob_Android_Interstitial_Id = "ADMOB_ANDROID_INTERSTITIAL_ID";
		internal static string Admob_Android_Video_Id = "ADMOB_ANDROID_VIDEO_ID";
		internal static string Admob_iOS_Banner_Id = "ADMOB_IOS_BANNER_ID";
		internal static string Admob_iOS_Interstitial_Id = "ADMOB_IOS_INTERSTITIAL_ID";
		internal static string Admob_iOS_Video_Id = "ADMOB_IOS_VIDEO_ID";

		//Amazon System ADS IDS 
		internal static string Amazon_Android_App_Key =  "AMAZON_ANDROID_APP_KEY";
		internal static string Amazon_iOS_App_Key =  "AMAZON_IOS_APP_KEY";		
		internal static bool Amazon_Test_Mode = false;

		//FaceBook Placement IDs
		internal static string Facebook_Android_Banner_Id = "FACEBOOK_ANDROID_BANNER_ID";
		internal static string Facebook_Android_Interstitial_Id = "FACEBOOK_ANDROID_INTERSTITIAL_ID";
		internal static string Facebook_iOS_Banner_Id = "FACEBOOK_IOS_BANNER_ID";
		internal static string Facebook_iOS_Interstitial_Id = "FACEBOOK_IOS_INTERSTITIAL_ID";

		//Unity ADS IDS
		internal static string UnityAds_Android_Game_ID = "UNITYADS_ANDROID_GAME_ID"; 
		/// <summary>
		/// The picture zone has the same value on both platforms. The Unity Ads game ID and video
		/// zone are set separately for each platform.
		/// </summary>
		internal static string UnityAds_Android_Picture_Zone_Id = "defaultVideoAndPictureZone";
		internal static string UnityAds_Android_Video_Zone_Id = "UNITYADS_ANDROID_VIDEO_ZONE_ID";	
		internal static string UnityAds_iOS_Game_ID = "UNITYADS_IOS_GAME_ID"; 
		internal static string UnityAds_iOS_Picture_Zone_Id =  "defaultVideoAndPictureZone";
		internal static string UnityAds_iOS_Video_Zone_Id = "UNITYADS_IOS_VIDEO_ZONE_ID";

	}
}
