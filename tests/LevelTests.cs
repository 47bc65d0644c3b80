using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A level from its start boards to its end boards: LevelGame as the map opens it, the pause
/// overlay, the failed and complete boards, skipping and the remove-ads prompt.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// From the menu into LevelGame with that level, as the level map opens it (chapter and level
	/// set, then the scene loaded).
	/// </summary>
	internal static GameManager Open(int level, Dictionary<string, object> prefs = null, bool withServer = false)
	{
		Play.Start(prefs, withServer);
		LevelFactory.CurrentChapter = level > 400 ? 3 : level > 160 ? 2 : 1;
		LevelFactory.CurrentLevel = level;
		Play.Go("LevelGame");
		return GameManager.getInstance();
	}

	/// <summary>Taps the objectives board away once it has landed, then the hint where there is one.</summary>
	internal static void TapToPlay()
	{
		Play.Wait(4);
		Play.TapButton("GuiObjectives");
		Play.Wait(4);
		if (Play.Drawn("GuiHints").Count > 0) {
			Play.TapButton("GuiHints");
		}
		Host.Step(2);
		Assert.Equal(GameManager.GameStatusList.Ready, GameManager.getInstance().GameStatus);
	}

	/// <summary>
	/// Ends the level as the swap engine would leave it (score and moves left set on the level),
	/// clears level 1's glass with the glass pieces' own hits, and waits the given seconds: by
	/// default until the complete board has counted up and dropped its continue sign.
	/// </summary>
	internal static void Complete(GameManager game, int score, int movesLeft, float seconds = 12)
	{
		game.getLevel().score = score;
		game.getLevel().moves = movesLeft;
		foreach (Glass glass in Object.FindObjectsOfType<Glass>()) {
			while (glass && glass.health > 0) {
				glass.onHit();
			}
		}
		Play.Wait(seconds);
		Assert.Equal(GameManager.GameStatusList.LevelComplete, game.GameStatus);
	}

	/// <summary>Ends the level out of moves, as the swap engine would; the failed board drops.</summary>
	internal static void RunOutOfMoves(GameManager game)
	{
		game.getLevel().moves = 0;
		Play.Wait(3);
		Assert.Equal(GameManager.GameStatusList.OutOfMoves, game.GameStatus);
	}

	/// <summary>
	/// Stops the server's log and gives the fields of the one stats post it logged, after checking
	/// their hash as the server does.
	/// </summary>
	static Dictionary<string, string> PostedStats(StringWriter log)
	{
		Play.Server.Log = null;
		string line = log.ToString().Split('\n').Single(l => l.Contains("/stats.php "));
		var stats = line.Substring(line.IndexOf(".php ") + 5).Trim().Split('&').Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
		Assert.Equal(GameServer.Server.Md5(stats["level"] + ":" + stats["score"] + ":" + stats["lb"] + ":" + Play.Server.HashKey), stats["hash"], ignoreCase: true);
		return stats;
	}

	static string Label(string owner, string start)
	{
		return Play.Drawn(owner).Where(r => r.Kind == "label" && r.Text.StartsWith(start)).Select(r => r.Text).FirstOrDefault();
	}

	static int StarsDrawn()
	{
		return Play.Drawn("GuiLevelComplete").Count(r => r.Texture == "Star");
	}

	static string[] HeaderTexts()
	{
		return Object.FindObjectsOfType<TextMesh>().Where(t => t.GetComponent<Renderer>().enabled).Select(t => t.text).ToArray();
	}

	[Fact]
	public void LevelStartsWithItsObjectivesHintAndHeader()
	{
		GameManager game = Open(401, new Dictionary<string, object> { { "levels", 401 }, { "ruby", 7 } });
		Play.Wait(4);
		var tasks = Play.Drawn("GuiObjectives").Where(r => r.Kind == "label").Select(r => r.Text).ToList();
		Assert.Contains("Level: 401", tasks);
		Assert.Contains("Catch 6 Fish", tasks);
		Assert.Contains("Stop Seahorses", tasks);
		Assert.Contains("Hunt the Crab", tasks);
		Assert.Equal(GameManager.GameStatusList.Playing, game.GameStatus);

		Play.TapButton("GuiObjectives");
		Play.Wait(4);
		Assert.Empty(Play.Drawn("GuiObjectives"));
		Assert.Contains(Play.Drawn("GuiHints"), r => r.Texture == "hints/hint401");
		Play.TapButton("GuiHints");
		Host.Step(2);
		Assert.Equal(GameManager.GameStatusList.Ready, game.GameStatus);
		// Score, rubies, moves and the timer, which runs from 1:40 once play starts.
		Assert.Equal(new[] { "0", "7", "25", "1:39" }, HeaderTexts().Where(t => t != string.Empty).OrderBy(t => t.Length).ThenBy(t => t));

		// A level without a hint goes from the objectives straight to play.
		Open(4);
		TapToPlay();
		Assert.Empty(Play.Drawn("GuiHints"));
	}

	[Fact]
	public void NoLivesLeftShowsTheNoLivesBoardThatReturnsToTheMap()
	{
		Play.Start();
		// Each fail takes a life and nothing gives one back: as after five fails.
		LevelFactory.lives = 0;
		Play.Go("LevelGame");
		Play.Wait(1);
		Assert.Empty(Play.Drawn("GuiObjectives"));
		Play.TapButton("GuiNoLives");
		Play.Wait(1);
		Assert.Equal("LevelMap", Host.CurrentScene);
	}

	[Fact]
	public void PauseOverlayResumesRetriesAndExitsToTheMap()
	{
		GameManager game = Open(1);
		TapToPlay();
		Play.TapButton("GameManager");
		Assert.Equal(GameManager.GameStatusList.Paused, game.GameStatus);
		Host.Step();
		Assert.Equal(3, Play.Drawn("GuiPause").Count(r => r.Kind == "button"));
		Play.TapButton("GuiPause", 0);
		Host.Step();
		Assert.Equal(GameManager.GameStatusList.Ready, game.GameStatus);
		Assert.Null(Play.Find<GuiPause>());

		Play.Key(KeyCode.Escape);
		Host.Step();
		Assert.Equal(GameManager.GameStatusList.Paused, game.GameStatus);
		Play.TapButton("GuiPause", 1);
		Host.Step(3);
		Assert.NotSame(game, GameManager.getInstance());
		Assert.Equal(GameManager.GameStatusList.Playing, GameManager.getInstance().GameStatus);

		TapToPlay();
		Play.Key(KeyCode.Escape);
		Host.Step();
		Play.TapButton("GuiPause", 2);
		Play.Wait(1);
		Assert.Equal("LevelMap", Host.CurrentScene);
	}

	[Fact]
	public void FailingTheNewestLevelShowsTheBoardPostsStatsAndCountsTheFail()
	{
		GameManager game = Open(1, null, true);
		var log = new StringWriter();
		Play.Server.Log = TextWriter.Synchronized(log);
		TapToPlay();
		RunOutOfMoves(game);
		Assert.Contains(Play.Drawn("GuiMissionFailed"), r => r.Texture == "OutOfMoves");
		Assert.True(Play.Reported("sound voice-out-of-moves"));
		var stats = PostedStats(log);
		Assert.Equal("1", stats["level"]);
		Assert.Equal("0", stats["result"]);
		Assert.Equal(1, SessionManager.current.LastLevelFails);
		Assert.Equal(4, LevelFactory.lives);
		Assert.Equal(100f, PlayerPrefs.GetFloat("Ach-MasterOfDisaster"));

		Play.TapButton("GuiMissionFailed", 0);
		Host.Step(3);
		Assert.NotSame(game, GameManager.getInstance());
		Assert.Equal(GameManager.GameStatusList.Playing, GameManager.getInstance().GameStatus);
	}

	[Fact]
	public void TimeUpShowsItsBoardAndExitGoesToTheMap()
	{
		GameManager game = Open(2, new Dictionary<string, object> { { "levels", 3 } });
		TapToPlay();
		Play.Wait(46);
		Assert.Equal(GameManager.GameStatusList.TimeUp, game.GameStatus);
		Play.Wait(2);
		Assert.Contains(Play.Drawn("GuiMissionFailed"), r => r.Texture == "TimeUp");
		// Not the newest level: no skip, and the fail is not counted.
		Assert.Equal(2, Play.Drawn("GuiMissionFailed").Count(r => r.Kind == "button"));
		Assert.Equal(0, SessionManager.current.LastLevelFails);
		Play.TapButton("GuiMissionFailed", 1);
		Play.Wait(1);
		Assert.Equal("LevelMap", Host.CurrentScene);
	}

	[Fact]
	public void SkippingTheNewestLevelCostsTenRubiesAndUnlocksTheNext()
	{
		GameManager game = Open(1, new Dictionary<string, object> { { "ruby", 10 } });
		TapToPlay();
		RunOutOfMoves(game);
		Play.TapButton("GuiMissionFailed", 1);
		Host.Step();
		Assert.Contains(Play.Drawn("GuiMissionFailed"), r => r.Texture == "SkipLevelConfirm");
		Play.TapButton("GuiMissionFailed", 1);
		Assert.Equal(0, PlayerPrefs.GetInt("ruby"));
		Assert.Equal(2, PlayerPrefs.GetInt("levels"));
		Play.Wait(1);
		Assert.Equal("LevelMap", Host.CurrentScene);
	}

	[Fact]
	public void CompletingALevelCountsTheBonusSavesUnlocksPostsAndShares()
	{
		Play.Start(null, true);
		Play.Press("Connect");
		LevelFactory.CurrentLevel = 1;
		Play.Go("LevelGame");
		GameManager game = GameManager.getInstance();
		var log = new StringWriter();
		Play.Server.Log = TextWriter.Synchronized(log);
		TapToPlay();
		Complete(game, 1000, 3);

		// 3 moves left at 1000*3/22 each: 1408, above 135% of the goal.
		Assert.Equal("Score: 1408", Label("GuiLevelComplete", "Score"));
		Assert.Equal(2, StarsDrawn());
		Assert.StartsWith("1408,2,", PlayerPrefs.GetString("level-1"));
		Assert.Equal(2, PlayerPrefs.GetInt("levels"));
		Assert.Equal(2, LevelFactory.UnlockEffectLevel);
		Assert.Equal(100f, PlayerPrefs.GetFloat("Ach-EasyRunner"));
		var stats = PostedStats(log);
		Assert.Equal(new[] { "1", "1408", "2", "1" }, new[] { stats["level"], stats["score"], stats["stars"], stats["result"] });
		using (var http = new System.Net.Http.HttpClient()) {
			string board = http.GetStringAsync("http://127.0.0.1:" + Play.Server.Port + "/leaderboards.php?ac=load").Result;
			Assert.Contains("\t1408\t2\t1\n", board);
		}

		Play.TapButton("GuiLevelComplete", 1);
		Assert.True(Play.Reported("facebook feed I just completed Level 1"));
		Play.TapButton("GuiLevelComplete", 0);
		Play.Wait(2);
		Assert.Equal("LevelMap", Host.CurrentScene);
		Assert.True(Play.Reported("sound level-unlock"));
		Assert.Equal(-1, LevelFactory.UnlockEffectLevel);
	}

	[Fact]
	public void StarsNeedMoreThan135And188PercentOfTheGoal()
	{
		foreach (int[] scoreStars in new[] { new[] { 1350, 1 }, new[] { 1351, 2 }, new[] { 1880, 2 }, new[] { 1881, 3 } }) {
			GameManager game = Open(1);
			TapToPlay();
			Complete(game, scoreStars[0], 0);
			Assert.Equal(scoreStars[1], StarsDrawn());
			Assert.Equal(scoreStars[0] + "," + scoreStars[1] + ",-1", PlayerPrefs.GetString("level-1"));
		}
	}

	[Fact]
	public void TimeLeftAddsOnePercentOfTheGoalASecondWithoutAMoveLimit()
	{
		GameManager game = Open(2);
		TapToPlay();
		foreach (Pumpkin pumpkin in Object.FindObjectsOfType<Pumpkin>()) {
			pumpkin.Hit();
		}
		Play.Wait(1);
		// Score and time as the swap engine would leave them; the next frame takes 1/30 s off.
		game.getLevel().timeLimit = 10.02f;
		game.getLevel().score = 2000;
		foreach (Brick brick in Object.FindObjectsOfType<Brick>()) {
			while (brick && brick.health > 0) {
				brick.onHit();
			}
		}
		Play.Wait(12);
		Assert.Equal(GameManager.GameStatusList.LevelComplete, game.GameStatus);
		Assert.Equal("Score: 2200", Label("GuiLevelComplete", "Score"));
		Assert.Equal("2200,1,9", PlayerPrefs.GetString("level-2"));
	}

	[Fact]
	public void OnlyMoreStarsOrAHigherScoreWithAsManyStarsReplaceTheBestResult()
	{
		// Each saved result against a new 1408 with 2 stars.
		foreach (string[] savedKept in new[] { new[] { "500,3,-1", "500,3,-1" }, new[] { "2000,2,-1", "2000,2,-1" }, new[] { "1000,2,-1", "1408,2,-1" } }) {
			GameManager game = Open(1, new Dictionary<string, object> { { "levels", 2 }, { "level-1", savedKept[0] } });
			TapToPlay();
			Complete(game, 1000, 3);
			Assert.Equal(savedKept[1], PlayerPrefs.GetString("level-1"));
			Assert.Equal(-1, LevelFactory.UnlockEffectLevel);
		}
	}

	[Fact]
	public void CompletingLevel160ContinuesToTheChaptersWithTheBackKeyOnceTheResultIsSaved()
	{
		GameManager game = Open(160, new Dictionary<string, object> { { "levels", 160 } });
		TapToPlay();
		Complete(game, 3000, 0, 2);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("level-160"));
		Play.Key(KeyCode.Escape);
		Play.Wait(10);
		Assert.Equal("LevelGame", Host.CurrentScene);
		Assert.StartsWith("3000,", PlayerPrefs.GetString("level-160"));
		Play.Key(KeyCode.Escape);
		Play.Wait(1);
		Assert.Equal("Chapters", Host.CurrentScene);
	}

	[Fact]
	public void RemoveAdsPromptAtEveryTwentiethLevelOpensTheShop()
	{
		GameManager game = Open(20, new Dictionary<string, object> { { "levels", 40 } });
		TapToPlay();
		Complete(game, 3000, 0);
		Assert.NotEmpty(Play.Drawn("RemoveAds"));
		Assert.DoesNotContain(Play.Drawn("GuiLevelComplete"), r => r.Kind == "button");
		Play.TapButton("RemoveAds", 0);
		Host.Step();
		Assert.Empty(Play.Drawn("RemoveAds"));
		Assert.NotEmpty(Play.Drawn("Shop"));
		Play.TapButton("Shop", 0);
		Play.Wait(3);
		Assert.Equal(2, Play.Drawn("GuiLevelComplete").Count(r => r.Kind == "button"));

		// Not after a purchase, nor when the last unlocked level is no multiple of 20.
		foreach (var prefs in new[] { new Dictionary<string, object> { { "levels", 40 }, { "Total-Purchases", 0.99f } }, new Dictionary<string, object> { { "levels", 41 } } }) {
			game = Open(20, prefs);
			TapToPlay();
			Complete(game, 3000, 0);
			Assert.Empty(Play.Drawn("RemoveAds"));
			Assert.Equal(2, Play.Drawn("GuiLevelComplete").Count(r => r.Kind == "button"));
		}
	}

	[Fact]
	public void RatePromptComesOnEveryFifteenthLevelAndLevel115UntilDeclined()
	{
		foreach (int level in new[] { 15, 115, 16 }) {
			GameManager game = Open(level, new Dictionary<string, object> { { "levels", 201 } });
			TapToPlay();
			Complete(game, 3000, 0);
			Assert.Equal(level != 16, Play.Drawn("RateUs").Count > 0);
		}
		GameManager declined = Open(15, new Dictionary<string, object> { { "levels", 201 }, { RateUs.RateSaveKey, "no" } });
		TapToPlay();
		Complete(declined, 3000, 0);
		Assert.Empty(Play.Drawn("RateUs"));
		Assert.Equal(2, Play.Drawn("GuiLevelComplete").Count(r => r.Kind == "button"));
	}
}
