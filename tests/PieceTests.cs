/*
 * Plays real levels and hits board pieces directly, checking their hit counts, looks, effects and
 * the level-map values they leave behind. StartLevel brings a level to the Ready state by
 * dismissing the objectives board and any hint, then returns the Level that the tests query cell
 * by cell. Pieces are found by world position, looks by material name, and effects by counting
 * unpaused, visible UVAnimation objects, so each hit shows as a rise of one. Private achievement
 * counters are read by reflection. Timed behaviour runs through Play.Wait or WaitFor at 30 frames
 * a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The board pieces that GameManager placed from the level data, hit and left to run as in play,
/// and the score popups and header.
/// </summary>
public class PieceTests
{
	// Opens the level as the map does and taps its objectives board (and hint) away: play is on.
	static Level StartLevel(int number)
	{
		// Play.Start resets the statics and prefs, so every level begins from a first launch.
		// GameManager builds the level number set before LevelGame loads.
		Play.Start();
		LevelFactory.CurrentLevel = number;
		Play.Go("LevelGame");
		// 4 s lets the board build and the objectives appear. 3.5 s after they are dismissed lets
		// any hint come up.
		Play.Wait(4);
		Play.TapButton("GuiObjectives");
		Play.Wait(3.5f);
		if (Play.Find<GuiHints>() != null) {
			Play.TapButton("GuiHints");
			Play.Wait(0.5f);
		}
		Assert.Equal(GameManager.GameStatusList.Ready, GameManager.getInstance().GameStatus);
		return GameManager.getInstance().getLevel();
	}

	static T At<T>(int column, int row) where T : Component
	{
		// Exact float equality works because pieces sit at whole-number positions. Single throws
		// when there is no piece of the type there, or more than one.
		return UnityEngine.Object.FindObjectsOfType<T>().Single(p => p.transform.position.x == column && p.transform.position.y == row);
	}

	static string Look(Component piece)
	{
		// Unity names the copy made by .material with an " (Instance)" suffix, which is stripped
		// so the name compares with the plain material name.
		return piece.GetComponent<Renderer>().material.name.Replace(" (Instance)", string.Empty);
	}

	static int EffectsPlaying()
	{
		return UnityEngine.Object.FindObjectsOfType<UVAnimation>().Count(a => !a.Paused && a.GetComponent<Renderer>().enabled);
	}

	static float Counter(string name)
	{
		// Reads a private float instance field from the Achievements singleton by name.
		return (float)typeof(Achievements).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Achievements.getInstance());
	}

	// Runs frames until the condition holds, at most for the given seconds.
	static bool WaitFor(Func<bool> condition, float seconds)
	{
		// At 30 frames a second, 3 s gives 90 steps. The loop stops early once the condition
		// holds, and the final check returns false on a timeout.
		for (int frames = (int)(seconds * 30); frames > 0 && !condition(); frames--) {
			Host.Step();
		}
		return condition();
	}

	[Fact]
	public void GlassBricksAndPumpkinsStepDownAndFreeTheirCell()
	{
		Level level = StartLevel(1);
		Glass glass = At<Glass>(2, 3);
		// In level 1 the chained glass at (2, 3) reads 12 in the map. Each hit lowers it by one,
		// 12 to 11 to 10, with the looks HardGlass and then SoftGlass.
		Assert.Equal(12, level.getLevelMapItemAtLocation(2, 3));
		Assert.Equal("ChainedGlass", Look(glass));
		string[] looks = { "HardGlass", "SoftGlass" };
		for (int i = 0; i < 2; i++) {
			int effects = EffectsPlaying();
			glass.onHit();
			Assert.Equal(effects + 1, EffectsPlaying());
			Assert.Equal(11 - i, level.getLevelMapItemAtLocation(2, 3));
			Assert.Equal(looks[i], Look(glass));
		}
		// The third hit still plays one effect. One frame later the glass is destroyed and its
		// cell reads 1.
		int playing = EffectsPlaying();
		glass.onHit();
		Assert.Equal(playing + 1, EffectsPlaying());
		Host.Step();
		// Unity's overloaded == makes a destroyed object compare equal to null.
		Assert.True(glass == null);
		Assert.Equal(1, level.getLevelMapItemAtLocation(2, 3));

		level = StartLevel(2);
		Brick brick = At<Brick>(4, 3);
		// Brick health goes 4, 3, 2, 1 over three hits, and the fourth hit removes the brick.
		Assert.Equal(4, brick.health);
		string[] brickLooks = { "ChainedWall", "Wall", "BrokenBrick" };
		for (int i = 0; i < 3; i++) {
			int effects = EffectsPlaying();
			brick.onHit();
			Assert.Equal(3 - i, brick.health);
			Assert.Equal(brickLooks[i], Look(brick));
			Assert.Equal(effects + 1, EffectsPlaying());
		}
		playing = EffectsPlaying();
		brick.onHit();
		Assert.Equal(playing + 1, EffectsPlaying());
		Host.Step();
		Assert.True(brick == null);
		Assert.Equal(1, level.getLevelMapItemAtLocation(4, 3));

		Pumpkin pumpkin = At<Pumpkin>(3, 4);
		int before = EffectsPlaying();
		// Hitting the pumpkin marks its cell 50 at once. Twelve frames later the pumpkin is gone
		// and the cell reads 1, with one effect played.
		pumpkin.Hit();
		Assert.Equal(50, level.getLevelMapItemAtLocation(3, 4));
		Host.Step(12);
		Assert.True(pumpkin == null);
		Assert.Equal(1, level.getLevelMapItemAtLocation(3, 4));
		Assert.Equal(before + 1, EffectsPlaying());
	}

	[Fact]
	public void IceFreezesNeighboursAfterItsDelayAndAHitCrashesIt()
	{
		Level level = StartLevel(3);
		Fruit[] fruits = UnityEngine.Object.FindObjectsOfType<Fruit>();
		IceCube[] cubes = UnityEngine.Object.FindObjectsOfType<IceCube>();
		IceCube angry = cubes.Single(c => c.angry);
		// Checks edge adjacency: the column and row differences must add up to 1.
		Func<IceCube, Fruit, bool> next = (c, f) => Math.Abs(c.column - f.column) + Math.Abs(c.row - f.row) == 1;

		// Plain ice freezes one neighbour, then every cube waits its delay again.
		Assert.True(WaitFor(() => fruits.Any(f => f.isLocked()), 3));
		// Single fails if more than one fruit froze within those 3 s.
		Fruit frozen = fruits.Single(f => f.isLocked());
		Assert.Contains(cubes, c => !c.angry && next(c, frozen));
		Play.Wait(5);
		Assert.Single(fruits, f => f.isLocked());

		int effects = EffectsPlaying();
		// Every plain cube frees its cell at once. After one frame four effects play, which leaves
		// the angry cube as the only one.
		foreach (IceCube cube in cubes.Where(c => !c.angry)) {
			cube.onHit();
			Assert.Equal(1, level.getLevelMapItemAtLocation(cube.column, cube.row));
		}
		Host.Step();
		Assert.Equal(effects + 4, EffectsPlaying());
		Assert.Equal(4f, Counter("LevelIceCrashCount"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType<IceCube>());

		// Angry ice freezes every neighbour at once.
		Assert.True(WaitFor(() => fruits.Count(f => f.isLocked()) > 1, 10));
		// All four neighbours of the angry cube are frozen, so fruit surrounds it on every side.
		Assert.Equal(4, fruits.Count(f => next(angry, f) && f.isLocked()));
		angry.onHit();
		Assert.Equal(1f, Counter("LevelAngryIceCrashCount"));
	}

	[Fact]
	public void AngryStoneAndWallHealAfterTheirDelayAndFreeTheCellAtZero()
	{
		Level level = StartLevel(4);
		AngryStone stone = At<AngryStone>(1, 6);
		AngryWall wall = At<AngryWall>(6, 6);
		// One hit takes the stone from 3 to 2 and the wall from 2 to 1.
		stone.OnHit();
		wall.OnHit();
		Assert.Equal(2, stone.health);
		Assert.Equal(1, wall.health);
		// Reports are cleared so that only heal sounds from now on count.
		Play.Reports.Clear();
		Play.Wait(4.5f);
		Assert.Equal(2, stone.health);
		Assert.Equal(1, wall.health);
		Assert.False(Play.Reported("sound wall-heal"));
		// The wall heals after its 5 s, the stone after its 7 s.
		Play.Wait(2);
		Assert.Equal(2, wall.health);
		Assert.Equal(2, stone.health);
		// By 6.5 s only the wall has healed, and exactly one heal sound has played.
		Assert.Single(Play.Reports, r => r.StartsWith("sound wall-heal"));
		Play.Reports.Clear();
		// By 8.5 s the stone is back at 3 with its own heal sound.
		Play.Wait(2);
		Assert.Equal(3, stone.health);
		Assert.True(Play.Reported("sound wall-heal"));

		// Three hits take the stone from 3 to 0 and two take the wall from 2 to 0. One frame later
		// both are gone and their cells read 1.
		for (int i = 0; i < 3; i++) {
			stone.OnHit();
		}
		wall.OnHit();
		wall.OnHit();
		Host.Step();
		Assert.True(stone == null && wall == null);
		Assert.Equal(1, level.getLevelMapItemAtLocation(1, 6));
		Assert.Equal(1, level.getLevelMapItemAtLocation(6, 6));
	}

	[Fact]
	public void GhostsRoamAndBustAfterThreeHitsAndBlackGhostsDropPieces()
	{
		Level level = StartLevel(161);
		Ghost ghost = At<Ghost>(1, 6);
		BlackGhost[] blackGhosts = UnityEngine.Object.FindObjectsOfType<BlackGhost>();
		int column = 1, row = 6, moves = 0;
		// Runs 60 s of frames. Each change of cell must be a single step onto a fruit, with the
		// level's ghost entry moved from the old cell to the new one.
		for (int frame = 0; frame < 30 * 60; frame++) {
			Host.Step();
			if (ghost.column != column || ghost.row != row) {
				// A step to the free fruit beside it, which it now holds.
				Assert.Equal(1, Math.Abs(ghost.column - column) + Math.Abs(ghost.row - row));
				Assert.NotNull(level.getFruitAtLocation(ghost.column, ghost.row));
				Assert.Same(ghost.gameObject, level.getGhostAtLocation(ghost.column, ghost.row));
				Assert.Null(level.getGhostAtLocation(column, row));
				column = ghost.column;
				row = ghost.row;
				moves++;
			}
		}
		Assert.True(moves > 1);
		foreach (BlackGhost black in blackGhosts) {
			Assert.NotNull(level.getFruitAtLocation(black.column, black.row));
			Assert.Same(black.gameObject, level.getGhostAtLocation(black.column, black.row));
		}
		// Waits up to 300 s until a pumpkin exists and more than two ghosts do. A pumpkin's cell
		// reads 50 and holds no fruit.
		Assert.True(WaitFor(() => UnityEngine.Object.FindObjectsOfType<Pumpkin>().Length > 0 && UnityEngine.Object.FindObjectsOfType<Ghost>().Length > 2, 300));
		Pumpkin pumpkin = UnityEngine.Object.FindObjectsOfType<Pumpkin>()[0];
		Assert.Equal(50, level.getLevelMapItemAtLocation(pumpkin.column, pumpkin.row));
		Assert.Null(level.getFruitAtLocation(pumpkin.column, pumpkin.row));

		Play.Reports.Clear();
		ghost.OnHit();
		ghost.OnHit();
		Assert.Equal(1, ghost.health);
		ghost.OnHit();
		Host.Step();
		Assert.True(ghost == null);
		Assert.Null(level.getGhostAtLocation(column, row));
		// Each report ends with a value after its last space. That value is cut off, so only the
		// sound names are compared, in order.
		Assert.Equal(new[] { "sound ghost-hit", "sound ghost-hit", "sound ghost-kill" }, Play.Reports.Where(r => r.StartsWith("sound ghost")).Select(r => r.Substring(0, r.LastIndexOf(' '))));
		Assert.Equal(1f, Counter("LevelGhostBustCount"));
	}

	[Fact]
	public void BombCountsDownExplodesAndFailsTheLevel()
	{
		StartLevel(5);
		Bomb bomb = UnityEngine.Object.FindObjectsOfType<Bomb>().Single();
		var phases = new SortedSet<int>();
		for (int frame = 0; frame < 30 * 60 && !bomb.isExploded; frame++) {
			Vector2 offset = bomb.GetComponent<Renderer>().material.mainTextureOffset;
			// Turns the texture offset back into a sheet frame, with 7 columns of width 1/7 and
			// rows 0.2 high counted down from 0.8. For example, offset (2/7, 0.6) gives column 2
			// and row 1, so frame 9 and phase 4.
			int sheetFrame = Mathf.FloorToInt(offset.x * 7 + 0.5f) + 7 * Mathf.FloorToInt((0.8f - offset.y) / 0.2f + 0.5f);
			// Two sheet frames make one phase, and phases 0 to 4 must all appear before the
			// explosion.
			phases.Add(sheetFrame / 2);
			Host.Step();
		}
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, phases);
		Assert.True(Play.Reported("sound bomb-explode"));
		// The failed board is not up at the moment of the explosion. It shows about 3 s later.
		Assert.Null(Play.Find<GuiMissionFailed>());
		Play.Wait(3);
		Assert.True(bomb == null);
		Assert.Contains(Play.Drawn("GuiMissionFailed"), r => r.Texture == "MissionFailed");
		Assert.Equal(GameManager.GameStatusList.MissionFailed, GameManager.getInstance().GameStatus);
		Assert.Equal(4, LevelFactory.lives);
		// The newest level's board: retry, skip, exit.
		Play.TapButton("GuiMissionFailed", 2);
		Play.Wait(1);
		Assert.Equal("LevelMap", Host.CurrentScene);
	}

	[Fact]
	public void ScorePopupsAndHeaderShowTheirValues()
	{
		Level level = StartLevel(4);
		Func<string[]> texts = () => UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(t => t.text).ToArray();
		Assert.Contains("30", texts());
		Assert.Contains(LevelFactory.FormatTime(level.getTimeLimit()), texts());
		level.moves = 17;
		Host.Step();
		Assert.Contains("17", texts());
		// The header counts up to the new score: 51 right after the call, 99 one frame later and
		// 1000 after 4 s.
		GamePlayHeader.getInstance().SetScore(1000);
		Assert.Contains("51", texts());
		Host.Step();
		Assert.Contains("99", texts());
		Play.Wait(4);
		Assert.Contains("1000", texts());

		// The popup the swap engine would ask the game for.
		ScoreText popup = GameManager.getInstance().GetScoreText();
		// The test expects this call to draw a strip cell one tenth wide at offset 0.4.
		popup.ShowScore(55, 2, 3);
		Material look = popup.GetComponent<Renderer>().material;
		Assert.Equal(new Vector2(0.4f, 0), look.mainTextureOffset);
		Assert.Equal(new Vector2(0.1f, 1), look.mainTextureScale);
		// 30 frames is 1 s. By then the popup has risen above y 3 and faded, and a second later it
		// is inactive. GetScoreText then hands back the same object, so popups are reused.
		Host.Step(30);
		Assert.True(popup.transform.position.y > 3 && popup.GetComponent<Renderer>().material.color.a < 1);
		Play.Wait(1);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Same(popup, GameManager.getInstance().GetScoreText());

		popup.ShowMessage(7);
		look = popup.GetComponent<Renderer>().material;
		Assert.StartsWith("Messages", look.name);
		// The message uses the Messages material at offset (0.75, 0.6) and appears at (3.5, 3.5).
		Assert.Equal(new Vector2(0.75f, 0.6f), look.mainTextureOffset);
		Assert.Equal(new Vector3(3.5f, 3.5f, 0.3f), popup.transform.position);
		Play.Wait(0.6f);
		// The message grows to a scale of 6 by 0.6 s and stays active until the 3 s wait ends.
		Assert.Equal(6f, popup.transform.localScale.x, 3);
		Assert.True(popup.gameObject.activeSelf);
		Play.Wait(3);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Same(popup, GameManager.getInstance().GetScoreText());
	}
}
