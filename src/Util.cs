using UnityEngine;
using System.Text;

/// <summary>
/// Shared helpers: screen-scaled font sizes, the MD5 digest the server checks, the store link of
/// this build's market and the advertising id.
/// </summary>
public class Util
{
	public enum FontSizeMode { Small, Medium, Big, Bigger };

	static string advertisingId = null;

	/// <summary>
	/// Font sizes follow the screen width, so a 1080 wide screen gives 36, 49, 60 and 77.
	/// </summary>
	public static int getFontSize(FontSizeMode mode)
	{
		float factor = 1f / 30f;
		if (mode == FontSizeMode.Medium) factor = 1f / 22f;
		if (mode == FontSizeMode.Big) factor = 1f / 18f;
		if (mode == FontSizeMode.Bigger) factor = 1f / 14f;

		return Mathf.FloorToInt(Screen.width * factor);
	}

	/// <summary>
	/// MD5 of the UTF-8 bytes as 32 lowercase hex digits.
	/// </summary>
	public static string MD5(string text)
	{
		byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder result = new StringBuilder();
		for (int i = 0; i < hash.Length; i++) {
			result.Append(hash[i].ToString("x2"));
		}
		return result.ToString();
	}

	/// <summary>
	/// The store page of this app on the build's market: Amazon or Samsung builds link their own
	/// store, other Android builds Google Play. Empty where the market has no page for a bundle id
	/// (Nokia, iPhone, Windows Phone).
	/// </summary>
	public static string GetRateLink()
	{
		string bundle = Application.bundleIdentifier;

		if (LevelFactory.IsForNokia || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player) {
			return string.Empty;
		}
		if (LevelFactory.IsForAmazon) {
			return "amzn://apps/android?p=" + bundle;
		}
		if (LevelFactory.IsForSamsung) {
			return "samsungapps://ProductDetail/" + bundle;
		}
		return "market://details?id=" + bundle;
	}

	/// <summary>
	/// The device's advertising id once the platform has answered; empty until then, or where
	/// tracking is off or unsupported.
	/// </summary>
	public static string GetAdvertisingId()
	{
		if (advertisingId == null) {
			advertisingId = string.Empty;
			Application.RequestAdvertisingIdentifierAsync((string id, bool trackingEnabled, string error) => {
				if (trackingEnabled) {
					advertisingId = id;
				}
			});
		}
		return advertisingId;
	}
}
