/*
 * Opens the menu's settings window with the game server and drives the volumes, the account and
 * the cloud save through button presses. Bars counts the five bar objects active for a volume, and
 * Shown checks that a window is active in the hierarchy. Saved progress stays on the server
 * between starts, so a second OpenSettings acts as a fresh device on the same account. The last
 * test instead answers the load request from its own HttpListener, sending WWW there through a
 * private static field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's settings window: volumes, the Facebook account and the cloud save.
/// </summary>
public class SettingsTests
{
	/// <summary>
	/// Flat key, value pairs. An int value is stored with SetInt by Play.Start.
	/// </summary>
	static Dictionary<string, object> Prefs(params object[] pairs)
	{
		var prefs = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2) {
			prefs[(string)pairs[i]] = pairs[i + 1];
		}
		return prefs;
	}

	static void OpenSettings(Dictionary<string, object> prefs = null)
	{
		Play.Start(prefs, withServer: true);
		Play.Press("Settings");
	}

	static int Bars(string kind)
	{
		// Bars 1 to 5 are looked up by name, one per 20 percent: 60 shows 3 and 0 shows none.
		return Enumerable.Range(1, 5).Count(i => Host.Find(kind + "Bar" + i).activeSelf);
	}

	static bool Shown(string name)
	{
		return Host.Find(name).activeInHierarchy;
	}

	[Fact]
	public void VolumesStepByTwentyWithTheirBarsAndAreSavedAndTheAccountConnectsAndLogsOutAfterConfirm()
	{
		OpenSettings(Prefs("Sound-Volume", 60, "Music-Volume", 40));
		Assert.Equal(3, Bars("Sound"));
		Assert.Equal(2, Bars("Music"));

		// Each press moves a volume by 20, sound from 60 to 40 and music from 40 to 60. Music at
		// 60 plays at 0.6 on the menu's audio source.
		Play.Press("SoundDown");
		Play.Press("MusicUp");
		Assert.Equal(2, Bars("Sound"));
		Assert.Equal(3, Bars("Music"));
		Assert.Equal(40, PlayerPrefs.GetInt("Sound-Volume"));
		Assert.Equal(60, PlayerPrefs.GetInt("Music-Volume"));
		Assert.Equal(0.6f, Play.Find<MenuGui>().GetComponent<AudioSource>().volume, 3);

		// Connect logs in account 100001 and swaps the connect button for logout.
		Play.Press("SettingsConnect");
		Assert.Contains("facebook login 100001", Play.Reports);
		Assert.True(Shown("SettingsLogout"));
		Assert.False(Shown("SettingsConnect"));

		Play.Press("SettingsLogout");
		Assert.True(Shown("ConfirmLogout"));
		// No keeps the session logged in.
		Play.Press("ConfirmNo");
		Assert.True(SocialConnect.getInstance().IsLoggedIn());

		Play.Press("SettingsLogout");
		Play.Press("ConfirmYes");
		Host.Step();
		Assert.Contains("facebook logout", Play.Reports);
		Assert.True(Shown("SettingsConnect"));
		Assert.False(Shown("SettingsLogout"));

		Play.Press("CloseSettings");
		Host.Step();
		Assert.Contains("Play", Host.ActiveButtons());
	}

	[Fact]
	public void VolumesStayWithinZeroAndHundred()
	{
		OpenSettings(Prefs("Sound-Volume", 100, "Music-Volume", 20));
		// Up from 100 and down twice from 20 clamp at 100 and at 0.
		Play.Press("SoundUp");
		Play.Press("MusicDown");
		Play.Press("MusicDown");

		Assert.Equal(100, LevelFactory.SoundVolume);
		Assert.Equal(0, LevelFactory.MusicVolume);
		Assert.Equal(5, Bars("Sound"));
		Assert.Equal(0, Bars("Music"));
		Assert.Equal(0, PlayerPrefs.GetInt("Music-Volume"));
	}

	// Progress of a player with levels 1, 2 and 4 done (6 stars), 3 skipped, 5 open and 7 rubies.
	static Dictionary<string, object> Progress()
	{
		return Prefs("levels", 5, "level-1", "900,3,40", "level-2", "500,2,50", "level-4", "300,1,60", "ruby", 7);
	}

	static void Load(string answer = "ConfirmYes")
	{
		// Load asks first. The answer's button is pressed and one frame runs.
		Play.Press("LoadGame");
		Assert.True(Shown("ConfirmLoad"));
		Play.Press(answer);
		Host.Step();
	}

	[Fact]
	public void CloudSaveConnectsAndPostsTheProgressAndLoadRestoresItOnAnotherDevice()
	{
		// Saving logs in first when needed, then posts the progress.
		OpenSettings(Progress());
		Play.Press("SaveGame");
		Assert.Contains("facebook login 100001", Play.Reports);
		Assert.True(Shown("GameSaved"));
		Play.Press("ConfirmClose");
		Host.Step();

		// The same account on a fresh device.
		OpenSettings();
		Load();
		Assert.True(Shown("GameLoaded"));
		Assert.Equal(7, LevelFactory.RubyCount);
		// Open past the highest saved level, not past the count of saved levels.
		Assert.Equal(5, LevelFactory.lastUnlockedLevel);
		// 3 + 2 + 1 stars from levels 1, 2 and 4 make 6.
		Assert.Equal(6, LevelFactory.getTotalStars());
		Assert.Equal(500, LevelFactory.GetLevelResult(2).score);
		Assert.Equal(7, PlayerPrefs.GetInt("ruby"));
	}

	[Fact]
	public void CloudSaveShowsFailedWhenTheServerRefuses()
	{
		OpenSettings(Progress());
		// The server rejects a request signed with a different value. The value is restored in
		// finally because the server is shared across the run.
		Play.Server.Secret = "another-secret";
		try {
			Play.Press("SaveGame");
		} finally {
			Play.Server.Secret = "YOUR_SHARED_SECRET";
		}
		Assert.True(Shown("Failed"));
		Assert.False(Shown("GameSaved"));
	}

	[Fact]
	public void CloudLoadKeepsTheLocalProgressWhenDeclinedWithoutASaveOrWithMoreLocalStars()
	{
		OpenSettings(Progress());
		Play.Press("SaveGame");
		// The back key closes the answer as its close button does: the next question has its buttons.
		Play.Key(KeyCode.Escape);

		// More stars here than in the save.
		LevelFactory.SaveLevelResult(new AssemblyCSharp.LevelResult { levelNumber = 3, score = 100, stars = 1, seconds = 9 }, true);
		LevelFactory.RubyCount = 2;
		Load();
		Assert.True(Shown("Failed"));
		Assert.Equal(2, LevelFactory.RubyCount);
		Play.Press("ConfirmClose");
		Host.Step();

		// "No" to the question fetches nothing.
		OpenSettings();
		// No closes the question window, and the rubies stay at the fresh start's 0.
		Load("ConfirmNo");
		Assert.False(Shown("ConfirmWindow"));
		Assert.Equal(0, LevelFactory.RubyCount);

		// An account with no save.
		Facebook.Unity.AccessToken.CurrentAccessToken = new Facebook.Unity.AccessToken("token-without-save", "100002");
		Load();
		Assert.True(Shown("Failed"));
		Assert.Equal(0, LevelFactory.getTotalStars());
	}

	[Fact]
	public void CloudLoadRestoresNothingWhenTheAnswersHashIsWrong()
	{
		// Binding to port 0 finds a free port, which is released for HttpListener to take.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		var http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/");
		http.Start();
		// The body holds the Base64 data, then a fixed hash that does not match it, then a count.
		string data = Convert.ToBase64String(Encoding.ASCII.GetBytes("ruby:50;level1:900,3,40;"));
		bool asked = false;
		// Answers one request on a worker thread and records whether it came to the load path.
		Task.Run(() => {
			var context = http.GetContext();
			asked = context.Request.Url.AbsolutePath.EndsWith("load.php");
			byte[] body = Encoding.UTF8.GetBytes(data + " 0123456789abcdef0123456789abcdef 3");
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		});
		try {
			OpenSettings();
			Play.Press("SettingsConnect");
			// WWW's private static redirect sends the load request to this listener instead of the
			// game server.
			typeof(WWW).GetField("redirect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, "http://127.0.0.1:" + port);
			Load();
		} finally {
			http.Close();
		}
		Assert.True(asked);
		Assert.True(Shown("Failed"));
		// Nothing is restored: no rubies, no stars and no saved result for level 1.
		Assert.Equal(0, LevelFactory.RubyCount);
		Assert.Equal(0, LevelFactory.getTotalStars());
		Assert.Equal(string.Empty, PlayerPrefs.GetString("level-1"));
	}
}
