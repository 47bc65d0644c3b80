/*
 * Drives the level map through Play. Each test seeds PlayerPrefs, sets the chapter on
 * LevelFactory, loads the LevelMap scene and then reads back what LevelMapGui drew in the last
 * frame. Levels, Cell, Label and Arrow all filter that one frame's GUI records, so they see only
 * the page on screen after the preceding wait. Taps use the rects of those records. Scene, chapter
 * lock and purchase results are read from Host, LevelFactory and PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level map: its paged grid, opening levels and the chapter unlock panel.
/// </summary>
public class MapTests
{
	/// <summary>
	/// Pairs a flat argument list as key, value, key, value, and a repeated key keeps the later
	/// value. The boxed type matters, because Play.Start stores an int with SetInt, a float with
	/// SetFloat and anything else as a string.
	/// </summary>
	static Dictionary<string, object> Prefs(params object[] pairs)
	{
		var prefs = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2) {
			prefs[(string)pairs[i]] = pairs[i + 1];
		}
		return prefs;
	}

	// Opens a chapter's map and waits until the grid has slid in.
	static void OpenMap(int chapter)
	{
		LevelFactory.CurrentChapter = chapter;
		Play.Go("LevelMap");
		Play.Wait(2);
	}

	// The level numbers the map shows in its grid.
	static List<int> Levels()
	{
		// Labels made only of digits are taken as level numbers. Distinct drops a number drawn
		// more than once, and the order stays the drawing order.
		return Play.Drawn("LevelMapGui").Where(r => r.Kind == "label" && r.Text.All(char.IsDigit)).Select(r => int.Parse(r.Text)).Distinct().ToList();
	}

	static GuiRecord Cell(string texture)
	{
		// First throws when no record has the texture, so a cell that was never drawn fails the
		// test here.
		return Play.Drawn("LevelMapGui").First(r => r.Texture == texture);
	}

	static Rect Label(int level)
	{
		// Last picks the final label with that number drawn in the frame, and that label's rect is
		// what gets tapped.
		return Play.Drawn("LevelMapGui").Last(r => r.Kind == "label" && r.Text == level.ToString()).Rect;
	}

	// The next and previous arrows sit in the bottom fifth of the screen, next on the right.
	static GuiRecord Arrow(string texture)
	{
		// Returns null when the arrow was not drawn, which is how the tests check that the first
		// or last page has none.
		return Play.Drawn("LevelMapGui").FirstOrDefault(r => r.Texture == texture);
	}

	[Fact]
	public void MapShowsAPageOfTwentyLevelsWithStarsLocksAndPages()
	{
		// With 23 levels open, level 23 lies on the second page, 21 to 40. Levels 1, 21 and 22
		// carry results with 3, 2 and 1 stars.
		Play.Start(Prefs("levels", 23, "level-1", "900,3,40", "level-21", "500,2,50", "level-22", "300,1,60"));
		OpenMap(1);

		// It opens on the page of the last unlocked level.
		Assert.Equal(Enumerable.Range(21, 3), Levels());
		var drawn = Play.Drawn("LevelMapGui");
		// Page two has 20 cells, and 21 to 23 are open, so 20 - 3 = 17 are locked.
		Assert.Equal(17, drawn.Count(r => r.Texture == "Locked"));
		Assert.Single(drawn, r => r.Texture == "Level2Star");
		Assert.Single(drawn, r => r.Texture == "Level1Star");
		// Level 23 has no saved result, so it is drawn with zero stars.
		Assert.Single(drawn, r => r.Texture == "Level0Star");

		Play.Tap(Arrow("Previous").Rect);
		// 1.5 s lets the page slide finish before the grid is read again.
		Play.Wait(1.5f);
		Assert.Equal(Enumerable.Range(1, 20), Levels());
		Assert.Single(Play.Drawn("LevelMapGui"), r => r.Texture == "Level3Star");
		Assert.Null(Arrow("Previous"));

		Play.Tap(Arrow("Next").Rect);
		Play.Wait(1.5f);
		Assert.Equal(Enumerable.Range(21, 3), Levels());
	}

	[Fact]
	public void ThePageAfterTheLastOfTheLastChapterSaysMoreLevelsAreComingAndBackOpensTheChapters()
	{
		// 620 levels reach the last page of chapter 3, 601 to 620. A lock value of 0 leaves that
		// chapter open.
		Play.Start(Prefs("levels", 620, "BlueOcean-Locked", 0));
		OpenMap(3);
		Assert.Equal(Enumerable.Range(601, 20), Levels());

		Play.Tap(Arrow("Next").Rect);
		Play.Wait(1.5f);
		Assert.Contains(Play.Drawn("LevelMapGui"), r => r.Text == "More Levels Coming Soon...");
		Assert.Empty(Levels());

		// A tap in the top-left corner leaves this page, and 0.6 s lets the scene change.
		Play.Tap(new Rect(0, 0, 100, 100));
		Play.Wait(0.6f);
		Assert.Equal("Chapters", Host.CurrentScene);
	}

	/// <summary>
	/// Each row opens a whole chapter, so the last page starts 19 levels below its end: 160 - 19 =
	/// 141 and 400 - 19 = 381.
	/// </summary>
	[Theory]
	[InlineData(1, 160, 141)]
	[InlineData(2, 400, 381)]
	public void AFullyPlayedChapterOpensOnItsLastPageWithNoNextPage(int chapter, int levels, int first)
	{
		Play.Start(Prefs("levels", levels, "GhostTown-Locked", 0));
		OpenMap(chapter);
		Assert.Equal(Enumerable.Range(first, 20), Levels());
		Assert.Null(Arrow("Next"));
	}

	[Fact]
	public void AnOpenLevelLoadsBehindTheLoadingScreenAndALockedOneDoesNothing()
	{
		// Three open levels leave 1 to 3 playable and the rest of page one locked.
		Play.Start(Prefs("levels", 3));
		OpenMap(1);

		Play.Tap(Cell("Locked").Rect);
		Play.Wait(1);
		Assert.Equal("LevelMap", Host.CurrentScene);
		Assert.DoesNotContain(Play.Drawn("Loading"), r => r.Text == "Loading...");

		Play.Tap(Label(2));
		// A single frame is enough for the loading text to appear. The 0.6 s wait that follows
		// lets LevelGame load.
		Host.Step();
		Assert.Contains(Play.Drawn("Loading"), r => r.Text == "Loading...");
		Play.Wait(0.6f);
		Assert.Equal("LevelGame", Host.CurrentScene);
		Assert.Equal(2, LevelFactory.CurrentLevel);
		Assert.NotNull(Play.Find<GameManager>());
	}

	// The unlock panel's buy and close areas, as fractions of the panel the map drew.
	static void TapPanel(float x, float y)
	{
		// The tap point scales with whatever rect the map gave the panel, so the fractions hold at
		// any panel size.
		Rect panel = Cell("GamePlay/unlock-ghost").Rect;
		Play.Tap(new Rect(panel.x + panel.width * x, panel.y + panel.height * y, 1, 1));
	}

	[Fact]
	public void ALockedChapterIsBoughtWhenTheStoreApprovesAndCloseReturnsToTheChapters()
	{
		// After a fresh start chapter 2 is locked, so its map draws the unlock panel.
		Play.Start();
		OpenMap(2);
		TapPanel(0.95f, 0.05f);
		Play.Wait(0.6f);
		Assert.Equal("Chapters", Host.CurrentScene);

		OpenMap(2);
		UnityEngine.Purchasing.UnityPurchasing.ApproveNextPurchaseForTest();
		TapPanel(0.7f, 0.75f);
		// The next purchase is approved, and two frames let the result reach LevelFactory and
		// PlayerPrefs.
		Host.Step(2);
		Assert.False(LevelFactory.IsChapterLocked(2));
		Assert.Equal(0, PlayerPrefs.GetInt("GhostTown-Locked"));
		Assert.True(Play.Reported("sound purchase"));
		Assert.DoesNotContain(Play.Drawn("LevelMapGui"), r => r.Texture == "GamePlay/unlock-ghost");
	}

	[Fact]
	public void ADeclinedPurchaseChangesNothingAndTheLockedGridTakesNoTaps()
	{
		// 200 levels reach into chapter 2, but its lock stays set, so the panel covers the page
		// 181 to 200.
		Play.Start(Prefs("levels", 200));
		OpenMap(2);

		Play.Tap(Label(181));
		Play.Tap(Arrow("Next").Rect);
		TapPanel(0.7f, 0.75f);
		// No approval is set, so the store declines. The grid must ignore the label and arrow
		// taps, and no purchase state may change.
		Play.Wait(1.5f);

		Assert.Equal("LevelMap", Host.CurrentScene);
		Assert.Equal(Enumerable.Range(181, 20), Levels());
		Assert.True(LevelFactory.IsChapterLocked(2));
		Assert.Equal(0f, LevelFactory.TotalPurchases);
		Assert.Equal("no", PlayerPrefs.GetString("RemoveAds", "no"));
		Assert.False(Play.Reported("sound purchase"));
		Assert.False(Play.Reported("facebook purchase"));
	}
}
