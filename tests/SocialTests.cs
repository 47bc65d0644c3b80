/*
 * Drives the game's menu through the Play and Host helpers to check its social features:
 * connecting, the leaderboard screen reached from two buttons, friend invites, and the external
 * page links. Each test starts the game with preset preferences, presses buttons, steps the host,
 * then inspects reports, active buttons and drawn labels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's Facebook buttons, the leaderboard screen and the links to the game's pages.
/// </summary>
public class SocialTests
{
	/// <summary>
	/// Arguments must alternate key then value, so Prefs("levels", 2) yields {"levels": 2}; a
	/// repeated key keeps its last value.
	/// </summary>
	static Dictionary<string, object> Prefs(params object[] pairs)
	{
		var prefs = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2) {
			prefs[(string)pairs[i]] = pairs[i + 1];
		}
		return prefs;
	}

	/// <summary>
	/// Taps the board's own button and steps once, so the checks that follow see the board after it
	/// has handled the tap.
	/// </summary>
	static void CloseBoard()
	{
		Play.TapButton("Leaderboard");
		Host.Step();
	}

	[Fact]
	public void ConnectShowsTheServersLeaderboardAndHighScoresAndInvitesFriends()
	{
		Play.Start(Prefs("levels", 2, "level-1", "4321,3,20"), withServer: true);
		Play.Press("Connect");
		Assert.Contains("facebook login 100001", Play.Reports);
		Assert.Contains("HighScores", Host.ActiveButtons());
		Assert.DoesNotContain("Connect", Host.ActiveButtons());

		// The level-complete board posts the score so.
		SocialConnect.getInstance().SubmitScore(4321, 3, 1);
		Play.Press("Leaderboards");
		Host.Step();
		Assert.DoesNotContain("Invite", Host.ActiveButtons());
		// Keeps only label texts from "Level" onward, so the score is looked for past that label.
		var row = Play.Drawn("Leaderboard").Where(r => r.Kind == "label").Select(r => r.Text).SkipWhile(t => t != "Level").ToList();
		Assert.Contains("4321", row);
		CloseBoard();
		Assert.True(Play.Find<Leaderboard>() == null);

		Play.Press("HighScores");
		Host.Step();
		Assert.Contains(Play.Drawn("Leaderboard"), r => r.Text == "4321");
		CloseBoard();

		Play.Press("Invite");
		Assert.True(Play.Reported("facebook request Invite Friends"));
	}

	[Fact]
	public void LeaderboardsAsksForALoginAndOpensEvenWhenItIsCancelled()
	{
		Play.Start(withServer: true);
		// Cancels the next login, so the test checks that the board opens anyway and Connect stays
		// offered.
		Facebook.Unity.FB.CancelNextLogin = true;
		Play.Press("Leaderboards");
		Host.Step();
		Assert.Contains("facebook login cancelled", Play.Reports);
		Assert.NotNull(Play.Find<Leaderboard>());
		CloseBoard();
		Assert.Contains("Connect", Host.ActiveButtons());
		Assert.DoesNotContain("HighScores", Host.ActiveButtons());
	}

	[Fact]
	public void LinksOpenTheGamesPagesAndTheLikePageFallsBackToTheWeb()
	{
		Play.Start(Prefs(RateUs.RateSaveKey, "no"));
		Play.Press("Like");
		// After 0.6 seconds only the app link has been opened; the web page is expected only after
		// a further second.
		Play.Wait(0.6f);
		Assert.Contains("url fb://page/000000000000000", Play.Reports);
		Assert.False(Play.Reported("url https://www.facebook.com"));
		Play.Wait(1);
		Assert.Contains("url https://www.facebook.com/ExampleGamePage", Play.Reports);

		Play.Press("Twitter");
		Play.Press("GooglePlus");
		Assert.Contains("url https://twitter.com/examplegamepage", Play.Reports);
		Assert.Contains("url https://plus.google.com/000000000000000000000", Play.Reports);
	}
}
