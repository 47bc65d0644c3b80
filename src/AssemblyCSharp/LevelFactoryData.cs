using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

/// <summary>
/// The saved side of LevelFactory: level results, unlocks, rubies, volumes, purchases and chapter
/// locks, kept in PlayerPrefs.
/// </summary>
public partial class LevelFactory
{
	/// <summary>
	/// Best result per level number, as loaded or last saved.
	/// </summary>
	static Dictionary<int, LevelResult> SavedLevelResults = new Dictionary<int, LevelResult>();

	public static int getTotalStars()
	{
		int total = 0;
		foreach (LevelResult result in SavedLevelResults.Values) {
			total += result.stars;
		}
		return total;
	}

	public static int getTotalScore()
	{
		int total = 0;
		foreach (LevelResult result in SavedLevelResults.Values) {
			total += result.score;
		}
		return total;
	}

	/// <summary>
	/// Minutes and two-digit seconds: 75.6 gives "1:15". Negative time reads as "0:00".
	/// </summary>
	public static string FormatTime(float seconds)
	{
		int total = Mathf.FloorToInt(Mathf.Max(seconds, 0f));
		int sec = total % 60;
		return (total / 60) + ":" + (sec < 10 ? "0" : string.Empty) + sec;
	}

	/// <summary>
	/// The saved result of a level. A level never completed gives a default result, whose
	/// levelNumber is 0 and so differs from the level asked.
	/// </summary>
	public static LevelResult GetLevelResult(int levelNumber)
	{
		LevelResult result;
		if (SavedLevelResults.TryGetValue(levelNumber, out result)) {
			return result;
		}
		return new LevelResult();
	}

	/// <summary>
	/// Keeps the result, writes it to "level-N" as "score,stars,seconds" (no ':' or ';', which the
	/// cloud save uses as separators) and unlocks the next level. commit also writes the prefs
	/// file.
	/// </summary>
	public static void SaveLevelResult(LevelResult result, bool commit)
	{
		SavedLevelResults[result.levelNumber] = result;
		LevelHistory.Add(new LevelHistoryEntry(result.levelNumber, result.stars, result.seconds));
		PlayerPrefs.SetString("level-" + result.levelNumber, result.score + "," + result.stars + "," + result.seconds);

		if (lastUnlockedLevel < result.levelNumber + 1) {
			lastUnlockedLevel = result.levelNumber + 1;
		}
		PlayerPrefs.SetInt("levels", lastUnlockedLevel);

		if (commit) {
			PlayerPrefs.Save();
		}
	}

	public static void LoadGameData()
	{
		lastUnlockedLevel = PlayerPrefs.GetInt("levels", 1);
		RubyCount = PlayerPrefs.GetInt("ruby", 0);
		SoundVolume = PlayerPrefs.GetInt("Sound-Volume", 100);
		MusicVolume = PlayerPrefs.GetInt("Music-Volume", 100);
		RubyCountDown = PlayerPrefs.GetFloat("Ruby-CountDown", 0f);
		TotalPurchases = PlayerPrefs.GetFloat("Total-Purchases", 0f);
		IsGhostTownLocked = PlayerPrefs.GetInt("GhostTown-Locked", 1) == 1;
		IsBlueOceanLocked = PlayerPrefs.GetInt("BlueOcean-Locked", 1) == 1;

		SavedLevelResults.Clear();
		for (int i = 1; i <= MaxLevels; i++) {
			string[] values = PlayerPrefs.GetString("level-" + i, string.Empty).Split(',');
			if (values.Length == 3) {
				LevelResult result = new LevelResult();
				result.levelNumber = i;
				int.TryParse(values[0], out result.score);
				int.TryParse(values[1], out result.stars);
				int.TryParse(values[2], out result.seconds);
				SavedLevelResults[i] = result;
			}
		}
	}

	public static void SaveData()
	{
		PlayerPrefs.SetInt("levels", lastUnlockedLevel);
		PlayerPrefs.SetInt("ruby", RubyCount);
		PlayerPrefs.SetInt("Sound-Volume", SoundVolume);
		PlayerPrefs.SetInt("Music-Volume", MusicVolume);
		PlayerPrefs.SetFloat("Ruby-CountDown", RubyCountDown);
		PlayerPrefs.SetFloat("Total-Purchases", TotalPurchases);
		PlayerPrefs.SetInt("GhostTown-Locked", IsGhostTownLocked ? 1 : 0);
		PlayerPrefs.SetInt("BlueOcean-Locked", IsBlueOceanLocked ? 1 : 0);

		foreach (LevelResult result in SavedLevelResults.Values) {
			PlayerPrefs.SetString("level-" + result.levelNumber, result.score + "," + result.stars + "," + result.seconds);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The highest level the player may open: the last unlocked one, at most MaxLevels.
	/// </summary>
	public static int getLastUnlockedLevel()
	{
		return Mathf.Min(lastUnlockedLevel, MaxLevels);
	}

	/// <summary>
	/// Number of levels in the chapters before CurrentChapter.
	/// </summary>
	public static int GetLevelChapterOffset()
	{
		if (CurrentChapter == 2) {
			return Ch1Levels;
		}
		if (CurrentChapter == 3) {
			return Ch1Levels + Ch2Levels;
		}
		return 0;
	}

	public static int getChapterLevelCount(int chapter)
	{
		if (chapter == 1) {
			return Ch1Levels;
		}
		if (chapter == 2) {
			return Ch2Levels;
		}
		if (chapter == 3) {
			return Ch3Levels;
		}
		return 0;
	}

	/// <summary>
	/// Chapter 1 is never locked; chapters 2 and 3 stay locked until their unlock is bought.
	/// </summary>
	public static bool IsChapterLocked(int chapter)
	{
		if (chapter == 2) {
			return IsGhostTownLocked;
		}
		if (chapter == 3) {
			return IsBlueOceanLocked;
		}
		return false;
	}
}
