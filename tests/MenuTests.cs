/*
 * Starts the game into the menu with seeded PlayerPrefs and checks what the menu sets up and where
 * its buttons lead. Each Host report begins with a kind word, so Play.Reported("sound ...") or
 * "url ..." matches what the game asked the platform to do. Two tests use the run-wide game
 * server. Its AdConfig text is what the ad rotator loads, and its Log records every request. Both
 * restore that shared server state in finally blocks so that later tests see the default setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Elreno.Adrotator;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene: start-up, the way to the chapters, the rate pop-up, the promoted game and the
/// session counters.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Flat key, value pairs. Play.Start chooses SetInt, SetFloat or SetString from each value's
	/// boxed type.
	/// </summary>
	static Dictionary<string, object> Prefs(params object[] pairs)
	{
		var prefs = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2) {
			prefs[(string)pairs[i]] = pairs[i + 1];
		}
		return prefs;
	}

	static string Base64(string text)
	{
		// Encodes as ASCII before Base64, so any non-ASCII character would turn into '?'.
		return Convert.ToBase64String(Encoding.ASCII.GetBytes(text));
	}

	[Fact]
	public void GameStartsIntoTheMenuWithSavedMusicAchievementsFacebookAndBanners()
	{
		// The saved music volume of 60 is reported as 0.6. The single achievement counter saved at
		// 100 makes the achievement count exactly 1.
		Play.Start(Prefs("Music-Volume", 60, "Ach-RubyMaster", 100f));

		Assert.Equal("Menu", Host.CurrentScene);
		Assert.True(Play.Reported("sound menu-music 0.6"));
		Assert.Equal(1, Achievements.getInstance().GetAchivementCount());
		Assert.True(Facebook.Unity.FB.IsInitialized);
		Assert.Equal("yes", PlayerPrefs.GetString("Facebook-Init"));
		Assert.Contains("Rate", Host.ActiveButtons());
		Assert.DoesNotContain("Like", Host.ActiveButtons());
		Assert.False(Play.Reported("ads "));

		// The configuration loads after a second, the first banner a second or two later.
		Play.Wait(3.5f);
		Assert.True(MyAdRotator.current.IsReady);
		Assert.True(Play.Reported("ads amazon banner"));
	}

	[Fact]
	public void FacebookInitialisesOnLaterLaunchesOnlyAfterAnEarlierInit()
	{
		// The first-init flag reads no, so the SDK starts only when an earlier launch saved
		// Facebook-Init as yes.
		Play.Start(Prefs("FacebookFirstInit", "no"));
		Assert.False(Facebook.Unity.FB.IsInitialized);

		// A second Start clears the prefs file and the statics, so only the prefs passed here
		// count.
		Play.Start(Prefs("FacebookFirstInit", "no", "Facebook-Init", "yes"));
		Assert.True(Facebook.Unity.FB.IsInitialized);
	}

	[Fact]
	public void PlayOpensTheChaptersAndAChapterOpensItsLevelMap()
	{
		Play.Start();
		Play.Press("Play");
		Host.Step();
		Assert.Equal("Chapters", Host.CurrentScene);

		Play.TapButton("ChaptersGui", text: "Blue Ocean");
		Play.Wait(0.6f);

		Assert.Equal("LevelMap", Host.CurrentScene);
		Assert.Equal(3, LevelFactory.CurrentChapter);
		Assert.Contains(Play.Drawn("LevelMapGui"), r => r.Texture == "BlueOceanBackground");
	}

	[Fact]
	public void RateOpensTheMarketAndStopsAskingWhileCloseJustCloses()
	{
		Play.Start();
		Play.Press("Rate");
		Host.Step();
		// While the rate pop-up is open, the Play button is not active.
		Assert.DoesNotContain("Play", Host.ActiveButtons());

		// Button 1 closes the pop-up without opening a link and leaves the save key empty, so the
		// menu keeps offering Rate.
		Play.TapButton("RateUs", 1);
		Play.Wait(0.6f);
		Assert.True(Play.Find<RateUs>() == null);
		Assert.False(Play.Reported("url "));
		Assert.Equal(string.Empty, PlayerPrefs.GetString(RateUs.RateSaveKey));

		Play.Press("Rate");
		Host.Step();
		Play.TapButton("RateUs", 0);
		// The market link carries the bundle id that Play.Start configures.
		Assert.Contains("url market://details?id=com.example.game", Play.Reports);
		Assert.Equal("no", PlayerPrefs.GetString(RateUs.RateSaveKey));

		// Back in the menu the like button takes the rate button's place.
		Play.Go("Chapters");
		Play.Go("Menu");
		Assert.Contains("Like", Host.ActiveButtons());
		Assert.DoesNotContain("Rate", Host.ActiveButtons());
	}

	[Fact]
	public void PromotedGameIconShowsAndATapOpensItsLinkOnce()
	{
		// Every field is a prefix followed by Base64 text, and the fields are separated by spaces.
		Play.Server.AdConfig = "bcfg-am ngi-" + Base64("http://promo.example/icon.png") + " ngl-" + Base64("market://details?id=other.game")
			+ " ngt-" + Base64("Other Game") + " ngc-" + Base64("othergame");
		try {
			Play.Start(withServer: true, adConfig: "http://config.example/adconfig");
			Assert.DoesNotContain("NewGame", Host.ActiveButtons());

			// 1.5 s covers the configuration load, after which the icon button appears. The icon's
			// URL serves as the sprite name.
			Play.Wait(1.5f);
			Assert.Contains("NewGame", Host.ActiveButtons());
			Assert.Equal("http://promo.example/icon.png", Play.Find<MenuGui>().NewGameIcon.sprite.name);

			Play.Press("NewGame");
			Assert.Contains("url market://details?id=other.game", Play.Reports);
			Assert.DoesNotContain("NewGame", Host.ActiveButtons());
			// A tap counts one click and hides the button, and it stays hidden after a round trip
			// through the scenes.
			Assert.Equal(1, SessionManager.current.NewGameAdClicks);

			Play.Go("Chapters");
			Play.Go("Menu");
			Assert.DoesNotContain("NewGame", Host.ActiveButtons());

			// Another game's icon shows; back to the tapped game, it hides again.
			string tapped = Play.Server.AdConfig;
			Play.Server.AdConfig = "bcfg-am ngi-" + Base64("http://promo.example/third/icon.png") + " ngl-" + Base64("market://details?id=third.game")
				+ " ngt-" + Base64("Third Game") + " ngc-" + Base64("third");
			MyAdRotator.current.LoadConfiguration();
			Play.Wait(1.5f);
			Assert.Contains("NewGame", Host.ActiveButtons());
			Play.Server.AdConfig = tapped;
			// LoadConfiguration reads the server's AdConfig again, so putting back the tapped
			// game's text hides the icon once more.
			MyAdRotator.current.LoadConfiguration();
			Play.Wait(1.5f);
			Assert.DoesNotContain("NewGame", Host.ActiveButtons());
		} finally {
			// Puts back the default configuration for the tests that follow.
			Play.Server.AdConfig = GameServer.Server.DefaultAdConfig;
		}
	}

	[Fact]
	public void SessionCountersAreSavedAndSentWithTheAdConfigurationRequest()
	{
		var log = new StringWriter();
		// The log is synchronized because the server writes to it from its own thread while the
		// test reads it.
		Play.Server.Log = TextWriter.Synchronized(log);
		try {
			// This launch raises the session count from 4 to 5. The waited 10.5 s adds about 10 to
			// both the session length, giving 109 to 111, and the ruby countdown, giving 59 to 61.
			Play.Start(Prefs("Session-Count", 4, "Session-Length", 100, "Session-GamePlays", 2, "Session-NewGameAdClicks", 3, "Ruby-CountDown", 50f),
				withServer: true, adConfig: "http://config.example/adconfig");
			Play.Wait(10.5f);

			Assert.Equal(5, PlayerPrefs.GetInt("Session-Count"));
			Assert.InRange(PlayerPrefs.GetInt("Session-Length"), 109, 111);
			Assert.True(PlayerPrefs.GetInt("Session-BannerViews") >= 1);
			Assert.InRange(PlayerPrefs.GetFloat("Ruby-CountDown"), 59f, 61f);

			Play.Go("LevelGame");
			// Entering the game adds one play to the saved 2.
			Assert.Equal(3, SessionManager.current.GamePlays);

			MyAdRotator.current.LoadConfiguration();
			// Takes the last logged request for the config path and URL-decodes it, so the query
			// can be matched as plain text.
			string request = WebUtility.UrlDecode(log.ToString().Split('\n').Last(l => l.Contains("/adconfig")));
			Assert.Contains("sessions=5&", request);
			Assert.Contains("gameplays=3&", request);
			Assert.Contains("banners=" + SessionManager.current.BannerAdViews + "&", request);
			Assert.Contains("newgameadclicks=3", request);
		} finally {
			Play.Server.Log = null;
		}
	}
}
