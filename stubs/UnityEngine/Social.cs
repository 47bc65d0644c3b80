// Engine stand-in (not Unity): Social as the Game Center stand-in - sign-in always succeeds and every call is reported as ("gamecenter", ...).
using System;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		internal class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				// Sign-in always succeeds here, with no platform call, and the callback always
				// gets true; in Unity, Authenticate goes to the active platform and can pass false
				// to the callback.
				authenticated = true;
				Host.Report("gamecenter", "authenticate");
				if (callback != null)
				{
					callback(true);
				}
			}
		}

		internal static LocalUser user = new LocalUser();

		public static ILocalUser localUser => user;

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Host.Report("gamecenter", "score " + board + " " + score);
			Answer(callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Host.Report("gamecenter", "progress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			Answer(callback);
		}

		public static void ShowAchievementsUI()
		{
			Host.Report("gamecenter", "show achievements");
		}

		public static void ShowLeaderboardUI()
		{
			Host.Report("gamecenter", "show leaderboard");
		}

		static void Answer(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(user.authenticated);
			}
		}
	}
}
