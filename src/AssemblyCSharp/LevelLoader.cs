using UnityEngine;

/// <summary>
/// The level loader: reads a level from the level data, Resources/Levels/levels.txt (format at
/// its top, item codes in codes.txt beside it).
/// </summary>
public partial class LevelFactory
{
	/// <summary>
	/// The level of that number from the data. A number the data lacks opens as a 7x7 board of
	/// plain fruit cells with 20 moves and a score goal.
	/// </summary>
	public static Level LoadLevel(int number)
	{
		TextAsset data = Resources.Load("Levels/levels") as TextAsset;
		Level level = null;
		bool found = false;
		int row = 0;
		foreach (string line in data.text.Split('\n')) {
			string[] words = line.Split('#')[0].Split(new char[] { ' ', '\t', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			if (words[0] == "level") {
				if (found) {
					break;
				}
				found = int.Parse(words[1]) == number;
				continue;
			}
			if (!found) {
				continue;
			}
			switch (words[0]) {
				case "size":
					level = new Level(number, int.Parse(words[1]), int.Parse(words[2]));
					row = level.GetRows();
					break;
				case "moves":
					level.moves = level.maxMoves = int.Parse(words[1]);
					break;
				case "time":
					level.timeLimit = level.maxTimeLimit = int.Parse(words[1]);
					break;
				case "goal":
					level.scoreGoal = int.Parse(words[1]);
					break;
				case "difficulty":
					level.difficulty = int.Parse(words[1]);
					break;
				case "objectives":
					// Objective names, each but "score" followed by its count (the puzzle by its index).
					for (int i = 1; i < words.Length; i++) {
						switch (words[i]) {
							case "score": level.scoreObjective = true; break;
							case "cherries": level.cherries = int.Parse(words[++i]); break;
							case "puzzle": level.puzzleIndex = int.Parse(words[++i]); break;
							case "fans": level.fans = int.Parse(words[++i]); break;
							case "vegetables": level.vegetables = int.Parse(words[++i]); break;
							case "fish": level.fish = int.Parse(words[++i]); break;
						}
					}
					break;
				case "map":
					break;
				default:
					// A map row, top row first, its codes from column 0.
					row--;
					for (int column = 0; column < words.Length; column++) {
						level.setLevelMapItemAtLocation(column, row, int.Parse(words[column]));
					}
					break;
			}
		}
		if (level == null) {
			level = new Level(number, 7, 7);
			for (int column = 0; column < 7; column++) {
				for (row = 0; row < 7; row++) {
					level.setLevelMapItemAtLocation(column, row, 1);
				}
			}
			level.moves = level.maxMoves = 20;
			level.scoreGoal = 3000;
			level.scoreObjective = true;
		}
		return level;
	}
}
