// Stand-in for the Facebook SDK: FB calls answer at once; login signs in a local user.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		// Test switch: the next login is cancelled (and the switch cleared).
		internal static bool CancelNextLogin;

		private static int posts;

		public static bool IsInitialized { get; internal set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			// No Facebook screen ever covers the game, so onHideUnity is not called.
			IsInitialized = true;
			if (onInitComplete != null) {
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LoginResult result = new LoginResult();
			if (CancelNextLogin) {
				CancelNextLogin = false;
				result.Cancelled = true;
				Host.Report("facebook", "login cancelled");
			} else {
				// The local user; the token is made from its id, so it stays the same between runs.
				AccessToken.CurrentAccessToken = new AccessToken("local-token-100001", "100001");
				result.AccessToken = AccessToken.CurrentAccessToken;
				Host.Report("facebook", "login " + AccessToken.CurrentAccessToken.UserId);
			}
			if (callback != null) {
				callback(result);
			}
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			Host.Report("facebook", "logout");
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			Host.Report("facebook", "feed " + linkName + " " + link);
			ShareResult result = new ShareResult();
			result.PostId = "post-" + (++posts);
			if (callback != null) {
				callback(result);
			}
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Host.Report("facebook", "request " + title + ": " + message);
			AppRequestResult result = new AppRequestResult();
			result.RequestID = "request-" + (++posts);
			result.To = to ?? new string[0];
			if (callback != null) {
				callback(result);
			}
		}

		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
		{
			string text = "purchase " + logPurchase.ToString(CultureInfo.InvariantCulture) + " " + currency;
			if (parameters != null) {
				foreach (KeyValuePair<string, object> p in parameters) {
					text += " " + p.Key + "=" + p.Value;
				}
			}
			Host.Report("facebook", text);
		}

		internal static void Reset()
		{
			IsInitialized = false;
			CancelNextLogin = false;
			AccessToken.CurrentAccessToken = null;
		}
	}
}
