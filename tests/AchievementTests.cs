using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Achievements: unlocks from level results and board pieces, the banner, the achievements screen
/// and the Game Center path on iPhone.
/// </summary>
public class AchievementTests
{
	[Fact]
	public void HighScoreUnlocksWithABannerAndTheScreenListsProgress()
	{
		// GhostBuster's stored 120 is read back as 60% further down, because its goal is 200 (199
		// gives 99.5% in the piece-counter test).
		GameManager game = LevelTests.Open(1, new Dictionary<string, object> { { "Ach-EasyRunner", 100f }, { "Ach-GhostBuster", 120f } });
		LevelTests.TapToPlay();
		// The score as the swap engine would leave it; the glass pieces' own hits end the level.
		game.getLevel().score = 50000;
		// The glass && check ends the loop once a hit has destroyed the piece, because a destroyed
		// Unity object tests false.
		foreach (Glass glass in Object.FindObjectsOfType<Glass>()) {
			while (glass && glass.health > 0) {
				glass.onHit();
			}
		}
		// The loop is capped at 900 frames, so a banner that never appears fails the assertions
		// below instead of hanging the test.
		for (int i = 0; i < 900 && Play.Drawn("Achievements").Count == 0; i++) {
			Host.Step();
		}
		// A score of 50000 unlocks EarlyBird. In the threshold test, 49999 does not unlock it and
		// 50000 does.
		Assert.Equal(100f, PlayerPrefs.GetFloat("Ach-EarlyBird"));
		Assert.True(Play.Reported("sound achievement"));
		Assert.Contains(Play.Drawn("Achievements"), r => r.Text == "Early Bird");
		Assert.Contains(Play.Drawn("Achievements"), r => r.Texture == "Achievements/EarlyBirdUnlocked");
		Rect banner = Play.Drawn("Achievements").First(r => r.Texture == "AchievementNotification").Rect;
		// The banner starts left of the screen and slides in. After two seconds it rests at 5% of
		// the screen width.
		Assert.True(banner.x < 0);
		Play.Wait(2);
		Assert.Equal(Screen.width * 0.05f, Play.Drawn("Achievements").First(r => r.Texture == "AchievementNotification").Rect.x);

		Play.Go("Menu");
		Play.Press("Achievements");
		Host.Step();
		MenuGui menu = Play.Find<MenuGui>();
		Assert.False(menu.IsActive);
		var labels = Play.Drawn("GuiAchivements").Where(r => r.Kind == "label").Select(r => r.Text).ToList();
		// Each achievement's percentage is the label drawn just after its name, so this depends on
		// the drawing order.
		Assert.Equal("100%", labels[labels.IndexOf("Early Bird") + 1]);
		Assert.Equal("60%", labels[labels.IndexOf("Ghost Buster") + 1]);
		Assert.Equal("0%", labels[labels.IndexOf("Rock Star") + 1]);
		Assert.Contains(Play.Drawn("GuiAchivements"), r => r.Texture == "Achievements/EarlyBirdUnlocked");
		Play.TapButton("GuiAchivements");
		Host.Step();
		Assert.Null(Play.Find<GuiAchivements>());
		Assert.True(menu.IsActive);
	}

	[Fact]
	public void OnIPhoneGameCenterShowsAndReceivesTheAchievements()
	{
		// On IPhonePlayer, pressing Achievements signs in to Game Center, pushes each stored
		// progress, and opens the native screen instead of GuiAchivements.
		Play.Start(new Dictionary<string, object> { { "Ach-EarlyBird", 100f } }, platform: "IPhonePlayer");
		Play.Press("Achievements");
		Assert.True(Play.Reported("gamecenter authenticate"));
		Assert.True(Play.Reported("gamecenter progress EarlyBird 100"));
		Assert.True(Play.Reported("gamecenter progress RockStar 0"));
		Assert.True(Play.Reported("gamecenter show achievements"));
		Assert.Equal("yes", PlayerPrefs.GetString("GameCenterLoggedIn"));
		Host.Step();
		Assert.Empty(Play.Drawn("GuiAchivements"));

		// An unlock goes to Game Center instead of the banner.
		Achievements.getInstance().OnLevelFailed(1);
		Host.Step(5);
		Assert.True(Play.Reported("gamecenter progress MasterOfDisaster 100"));
		Assert.Empty(Play.Drawn("Achievements"));
	}

	[Fact]
	public void LevelResultsUnlockAtTheirThresholds()
	{
		// 499 stars saved.
		var prefs = new Dictionary<string, object>();
		// Levels 1 to 166 are saved with 3 stars and level 167 with 1: 166 × 3 + 1 = 499 stars.
		for (int level = 1; level <= 167; level++) {
			prefs["level-" + level] = "0," + (level < 167 ? 3 : 1) + ",0";
		}
		Play.Start(prefs);
		Achievements achievements = Achievements.getInstance();
		string[] keys = { "LateRunner", "MatchHero", "EarlyBird", "SmartMatcher", "TopRanker", "RockStar", "ScoreLegend", "StarNewbie" };

		// At 49999, only EasyRunner unlocks, whichever value the last argument takes.
		achievements.OnLevelCompleted(1, 49999, 1, 1, -1);
		achievements.OnLevelCompleted(1, 49999, 1, 1, 3);
		Assert.Equal(new[] { "EasyRunner" }, keys.Append("EasyRunner").Where(k => achievements.GetAchivementStatus(k) == 100f));

		// Saving level 168 with 1 star raises the total to 500. Completing it with 50000 then
		// unlocks four more.
		LevelFactory.SaveLevelResult(new AssemblyCSharp.LevelResult { levelNumber = 168, score = 3000, stars = 1 }, true);
		achievements.OnLevelCompleted(168, 50000, 1, 0, 2);
		Assert.Equal(new[] { "LateRunner", "MatchHero", "EarlyBird", "StarNewbie" }, keys.Where(k => achievements.GetAchivementStatus(k) == 100f));
		Assert.Equal(50f, achievements.GetAchivementStatus("StarHunter"));

		// A score of 500000 unlocks the remaining four, so every key is stored as 100.
		achievements.OnLevelCompleted(168, 500000, 1, 1, -1);
		Assert.All(keys, k => Assert.Equal(100f, PlayerPrefs.GetFloat("Ach-" + k)));
	}

	[Fact]
	public void PieceCountersUnlockInALevelOrAcrossCompletedLevels()
	{
		Play.Start(new Dictionary<string, object> { { "Ach-GhostBuster", 198f }, { "Ach-IceSmasher", 499f } });
		Achievements achievements = Achievements.getInstance();
		// Five rubies in one level; a new level starts the count again.
		for (int i = 0; i < 4; i++) {
			achievements.OnRubyCreate();
		}
		achievements.OnLevelLoad();
		achievements.OnRubyCreate();
		Assert.Equal(0f, achievements.GetAchivementStatus("RubyMaster"));
		for (int i = 0; i < 4; i++) {
			achievements.OnRubyCreate();
		}
		Assert.Equal(100f, PlayerPrefs.GetFloat("Ach-RubyMaster"));

		// Ghost busts add up over completed levels, kept between them.
		achievements.OnGhostBust();
		// A ghost bust is added to the stored count only when a level is completed: 198 + 1 = 199,
		// or 99.5%.
		achievements.OnLevelCompleted(1, 0, 1, 1, -1);
		Assert.Equal(199f, PlayerPrefs.GetFloat("Ach-GhostBuster"));
		Assert.Equal(99.5f, achievements.GetAchivementStatus("GhostBuster"));
		achievements.OnGhostBust();
		achievements.OnIceCrash(true);
		// A second bust brings GhostBuster to 200, and one ice crash brings IceSmasher from 499 to
		// 500. Both read back as 100%.
		achievements.OnLevelCompleted(1, 0, 1, 1, -1);
		Assert.Equal(100f, achievements.GetAchivementStatus("GhostBuster"));
		Assert.Equal(100f, achievements.GetAchivementStatus("IceSmasher"));

		// Both stay unlocked at the next launch.
		Play.Start(new Dictionary<string, object> { { "Ach-GhostBuster", PlayerPrefs.GetFloat("Ach-GhostBuster") }, { "Ach-IceSmasher", PlayerPrefs.GetFloat("Ach-IceSmasher") } });
		Assert.Equal(100f, Achievements.getInstance().GetAchivementStatus("GhostBuster"));
		Assert.Equal(100f, Achievements.getInstance().GetAchivementStatus("IceSmasher"));
	}
}
