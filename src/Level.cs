using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One level as the board holds it: its settings and objectives from the level data, the map of
/// item codes (Resources/Levels/codes.txt) and the fruit, ghost and piece on each cell, by column
/// and row (row 0 at the bottom). A cell off the board holds nothing: null, or code 0.
/// </summary>
public class Level
{
	/// <summary>
	/// Pieces that must be cleared (glass, bricks, ice, angry ice, angry stone and wall, pumpkin),
	/// and the creatures that only the objectives board counts.
	/// </summary>
	static readonly int[] BlockCodes = { 10, 11, 12, 21, 22, 23, 24, 30, 31, 40, 41, 50 };
	static readonly int[] CreatureCodes = { 52, 55, 56, 57, 59, 60, 67, 69, 70, 71 };

	// Set by LevelFactory.LoadLevel; GameManager counts the time down while the level is played.
	internal int moves = -1;
	internal int maxMoves = -1;
	internal float timeLimit = -1;
	internal float maxTimeLimit = -1;
	internal int score;
	internal int scoreGoal;
	internal bool scoreObjective;
	internal int difficulty = 1;
	internal int cherries;
	internal int puzzleIndex = -1;
	internal int fans;
	internal int vegetables;
	internal int fish;

	int number;
	int[,] map;
	Fruit[,] fruits;
	GameObject[,] ghosts;
	GameObject[,] objects;

	public Level(int number, int columns, int rows)
	{
		this.number = number;
		map = new int[columns, rows];
		fruits = new Fruit[columns, rows];
		ghosts = new GameObject[columns, rows];
		objects = new GameObject[columns, rows];
	}

	public int getLevel() { return number; }
	public int GetColumns() { return map.GetLength(0); }
	public int GetRows() { return map.GetLength(1); }

	bool isOnBoard(int column, int row)
	{
		return column >= 0 && row >= 0 && column < GetColumns() && row < GetRows();
	}

	public int getLevelMapItemAtLocation(int column, int row)
	{
		return isOnBoard(column, row) ? map[column, row] : 0;
	}

	public void setLevelMapItemAtLocation(int column, int row, int code)
	{
		if (isOnBoard(column, row)) {
			map[column, row] = code;
		}
	}

	public int getItemCountInMap(int code)
	{
		int count = 0;
		foreach (int item in map) {
			if (item == code) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Cells still holding a piece the "Clear All Blocks" objective asks to clear.
	/// </summary>
	public int getTotalBlocks()
	{
		int count = 0;
		foreach (int item in map) {
			if (System.Array.IndexOf(BlockCodes, item) >= 0) {
				count++;
			}
		}
		return count;
	}

	public Fruit getFruitAtLocation(int column, int row)
	{
		return isOnBoard(column, row) ? fruits[column, row] : null;
	}

	public void setFruitLocation(int column, int row, Fruit fruit)
	{
		if (isOnBoard(column, row)) {
			fruits[column, row] = fruit;
		}
	}

	public GameObject getGhostAtLocation(int column, int row)
	{
		return isOnBoard(column, row) ? ghosts[column, row] : null;
	}

	public void setGhostLocation(int column, int row, GameObject ghost)
	{
		if (isOnBoard(column, row)) {
			ghosts[column, row] = ghost;
		}
	}

	public void setGameObjectLocation(int column, int row, GameObject piece)
	{
		if (isOnBoard(column, row)) {
			objects[column, row] = piece;
		}
	}

	/// <summary>
	/// A random fruit of the board, or null when none fits. withoutGhost skips fruit under a
	/// ghost, free skips locked (frozen) and destroyed fruit.
	/// </summary>
	public Fruit getRandomFruit(bool withoutGhost, bool free)
	{
		List<Fruit> found = new List<Fruit>();
		for (int column = 0; column < GetColumns(); column++) {
			for (int row = 0; row < GetRows(); row++) {
				Fruit fruit = fruits[column, row];
				if (fruit && (!withoutGhost || !ghosts[column, row]) && (!free || (!fruit.isLocked() && !fruit.isDestroyed()))) {
					found.Add(fruit);
				}
			}
		}
		return found.Count > 0 ? found[Random.Range(0, found.Count)] : null;
	}

	/// <summary>
	/// The fruit left, right, below and above the cell, and with diagonal also on its corners.
	/// </summary>
	public List<Fruit> getNeighborFruits(int column, int row, bool diagonal)
	{
		List<Fruit> found = new List<Fruit>();
		for (int x = -1; x <= 1; x++) {
			for (int y = -1; y <= 1; y++) {
				Fruit fruit = getFruitAtLocation(column + x, row + y);
				if ((x != 0 || y != 0) && (diagonal || x == 0 || y == 0) && fruit) {
					found.Add(fruit);
				}
			}
		}
		return found;
	}

	public int getMoves() { return moves; }
	public int getMaxMoves() { return maxMoves; }
	public float getTimeLimit() { return timeLimit; }
	public float getMaxTimeLimit() { return maxTimeLimit; }
	public int getScore() { return score; }
	public int getScoreGoal() { return scoreGoal; }
	public bool IsScoreObjective() { return scoreObjective; }
	public int getDifficulty() { return difficulty; }
	public int GetCherriesCount() { return cherries; }
	public int GetPuzzleIndex() { return puzzleIndex; }
	public int GetFanCount() { return fans; }
	public int GetMaxVegetables() { return vegetables; }
	public int GetLevelTargetFish() { return fish; }

	/// <summary>
	/// True when every objective is met: the score goal where it is one, no blocks, fans or ghosts
	/// left. Cherries, puzzles, vegetables, fish and creatures have nothing here that clears them,
	/// so a level asking for them stays unmet.
	/// </summary>
	public bool objectivesMet()
	{
		int left = getTotalBlocks() + fans + cherries + vegetables + fish;
		foreach (int code in CreatureCodes) {
			left += getItemCountInMap(code);
		}
		foreach (GameObject ghost in ghosts) {
			if (ghost) {
				left++;
			}
		}
		return left == 0 && puzzleIndex < 0 && (!scoreObjective || score >= scoreGoal);
	}
}
