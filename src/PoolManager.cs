using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hides fruit and score popups that left the board, and keeps the popups so that
/// GameManager.GetScoreText reuses them instead of instantiating new ones. One per scene;
/// getInstance makes it when the scene has none.
/// </summary>
public class PoolManager : MonoBehaviour
{
	private static PoolManager instance = null;

	private List<ScoreText> scoreTexts = new List<ScoreText>();

	void Awake()
	{
		instance = this;
	}

	public void cacheFruit(Fruit fruit)
	{
		fruit.gameObject.SetActive(false);
	}

	public void CacheScoreText(ScoreText scoreText)
	{
		scoreText.gameObject.SetActive(false);
		if (!scoreTexts.Contains(scoreText)) {
			scoreTexts.Add(scoreText);
		}
	}

	/// <summary>
	/// A cached score popup, still hidden, or null when none is left.
	/// </summary>
	public ScoreText TakeScoreText()
	{
		while (scoreTexts.Count > 0) {
			ScoreText scoreText = scoreTexts[scoreTexts.Count - 1];
			scoreTexts.RemoveAt(scoreTexts.Count - 1);
			if (scoreText != null) {
				return scoreText;
			}
		}
		return null;
	}

	public static PoolManager getInstance()
	{
		if (instance == null) {
			instance = new GameObject("PoolManager").AddComponent<PoolManager>();
		}
		return instance;
	}
}
