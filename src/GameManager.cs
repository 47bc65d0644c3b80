using UnityEngine;
using System.Collections;

/// <summary>
/// Runs one level in the LevelGame scene: loads LevelFactory.CurrentLevel, builds its board from
/// the prefabs (cell column, row at world x, y), shows the objectives board and the hint, then
/// counts the time down and ends the level with the complete or the failed board.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Playing while the start boards are up, Ready while the level is played (time runs, pieces
	/// move), Paused under the pause board; the rest end the level.
	/// </summary>
	public enum GameStatusList { Playing, Ready, Paused, TimeUp, OutOfMoves, MissionFailed, LevelComplete }

	private static GameManager instance;

	public GameStatusList GameStatus = GameStatusList.Playing;
	public bool allowMove = true;
	public bool isSwapping = false;

	// Board pieces. FruitPrefab: Fruit and FruitTagMaterial; BombPrefab: Fruit and Bomb.
	public GameObject FruitPrefab;
	public GameObject BombPrefab;
	public GameObject GlassPrefab;
	public GameObject BrickPrefab;
	public GameObject IceCubePrefab;
	public GameObject AngryStonePrefab;
	public GameObject AngryWallPrefab;
	public GameObject PumpkinPrefab;
	public GameObject GhostPrefab;
	public GameObject BlackGhostPrefab;

	// The header and the overlays.
	public GameObject HeaderPrefab;
	public GameObject ObjectivesPrefab;
	public GameObject HintsPrefab;
	public GameObject NoLivesPrefab;
	public GameObject PausePrefab;
	public GameObject MissionFailedPrefab;
	public GameObject LevelCompletePrefab;
	// ScoreText with its two sheets, as GetScoreText hands it out.
	public GameObject ScoreTextPrefab;

	public Texture PauseButton;
	public AudioClip WallHealSound;
	public AudioClip BombExplodeSound;

	private static readonly string[] colors = { "blue", "green", "red", "orange", "white", "yellow" };

	private Level level;
	private GamePlayHeader header;
	private GameObject endBoard;

	void Awake ()
	{
		instance = this;
		level = LevelFactory.LoadLevel(LevelFactory.CurrentLevel);
	}

	void Start ()
	{
		BuildBoard();
		header = Instantiate(HeaderPrefab, Vector3.zero, Quaternion.identity).GetComponent<GamePlayHeader>();
		SessionManager.current.GamePlays++;
		Achievements.getInstance().OnLevelLoad();
		StartCoroutine(ShowStartBoards());
	}

	/// <summary>
	/// The no-lives board, or the objectives board and then the level's hint; once both are gone
	/// the header shows and play starts.
	/// </summary>
	IEnumerator ShowStartBoards ()
	{
		if (LevelFactory.lives <= 0) {
			Instantiate(NoLivesPrefab, Vector3.zero, Quaternion.identity);
			yield break;
		}
		GameObject board = Instantiate(ObjectivesPrefab, Vector3.zero, Quaternion.identity);
		while (board != null) {
			yield return null;
		}
		board = Instantiate(HintsPrefab, Vector3.zero, Quaternion.identity);
		while (board != null) {
			yield return null;
		}
		header.Show();
		GameStatus = GameStatusList.Ready;
	}

	void BuildBoard ()
	{
		Camera.main.transform.position = new Vector3((level.GetColumns() - 1) / 2f, (level.GetRows() - 1) / 2f, Camera.main.transform.position.z);
		for (int column = 0; column < level.GetColumns(); column++) {
			for (int row = 0; row < level.GetRows(); row++) {
				int code = level.getLevelMapItemAtLocation(column, row);
				// Codes 20 to 50 are blocks standing in place of a fruit.
				if (code != 0 && (code < 20 || code > 50)) {
					AddFruit(column, row, code == 6);
				}
				if (code >= 10 && code <= 12) {
					Glass glass = AddPiece(GlassPrefab, column, row, 0.9f).GetComponent<Glass>();
					glass.column = column;
					glass.row = row;
					glass.health = code - 9;
				} else if (code >= 21 && code <= 24) {
					Brick brick = AddPiece(BrickPrefab, column, row, 1f).GetComponent<Brick>();
					brick.column = column;
					brick.row = row;
					brick.health = code - 20;
					// The looks Brick.onHit steps through; health 4 keeps the prefab's own.
					Material[] looks = { brick.BrokenMat, brick.WallMat, brick.ChainedWalMat };
					if (brick.health < 4) {
						brick.GetComponent<Renderer>().material = looks[brick.health - 1];
					}
				} else if (code == 30 || code == 31) {
					IceCube ice = AddPiece(IceCubePrefab, column, row, 1f).GetComponent<IceCube>();
					ice.column = column;
					ice.row = row;
					ice.angry = code == 31;
				} else if (code == 40) {
					AngryStone stone = AddPiece(AngryStonePrefab, column, row, 1f).GetComponent<AngryStone>();
					stone.column = column;
					stone.row = row;
				} else if (code == 41) {
					AngryWall wall = AddPiece(AngryWallPrefab, column, row, 1f).GetComponent<AngryWall>();
					wall.column = column;
					wall.row = row;
				} else if (code == 50) {
					Pumpkin pumpkin = AddPiece(PumpkinPrefab, column, row, 1f).GetComponent<Pumpkin>();
					pumpkin.column = column;
					pumpkin.row = row;
				} else if (code == 58) {
					Ghost ghost = AddGhost(GhostPrefab, column, row).GetComponent<Ghost>();
					ghost.column = column;
					ghost.row = row;
				} else if (code == 61 || code == 62) {
					BlackGhost ghost = AddGhost(BlackGhostPrefab, column, row).GetComponent<BlackGhost>();
					ghost.column = column;
					ghost.row = row;
					ghost.DropGhost = code == 62;
				}
			}
		}
	}

	/// <summary>
	/// A new fruit, or bomb, of a random colour.
	/// </summary>
	void AddFruit (int column, int row, bool bomb)
	{
		GameObject fruitObject = Instantiate(bomb ? BombPrefab : FruitPrefab, Vector3.zero, Quaternion.identity);
		fruitObject.tag = colors[Random.Range(0, colors.Length)];
		Fruit fruit = fruitObject.GetComponent<Fruit>();
		fruit.transform.parent = transform;
		fruit.Place(column, row);
		level.setFruitLocation(column, row, fruit);
	}

	GameObject AddPiece (GameObject prefab, int column, int row, float z)
	{
		GameObject piece = Instantiate(prefab, new Vector3(column, row, z), Quaternion.identity);
		piece.transform.parent = transform;
		level.setGameObjectLocation(column, row, piece);
		return piece;
	}

	GameObject AddGhost (GameObject prefab, int column, int row)
	{
		GameObject ghost = Instantiate(prefab, new Vector3(column, row, 0.6f), Quaternion.identity);
		ghost.transform.parent = transform;
		level.setGhostLocation(column, row, ghost);
		return ghost;
	}

	void Update ()
	{
		if (GameStatus != GameStatusList.Ready) {
			return;
		}
		if (level.getMaxTimeLimit() > 0) {
			level.timeLimit = Mathf.Max(0f, level.timeLimit - Time.deltaTime);
		}
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Pause();
			}
		}
		CheckGameOver();
	}

	void OnGUI ()
	{
		if (GameStatus != GameStatusList.Ready) {
			return;
		}
		float size = Screen.width * 0.12f;
		Rect r = new Rect(Screen.width - size * 1.2f, Screen.height - size * 1.2f, size, size);
		GUI.DrawTexture(r, PauseButton);
		if (GUI.Button(r, string.Empty, new GUIStyle())) {
			Pause();
		}
	}

	void Pause ()
	{
		SoundManager.current.PlayClickSound();
		GameStatus = GameStatusList.Paused;
		Instantiate(PausePrefab, Vector3.zero, Quaternion.identity);
	}

	/// <summary>
	/// While Ready: objectives met opens the complete board; else time gone is TimeUp and moves
	/// gone OutOfMoves, each a failure.
	/// </summary>
	public void CheckGameOver ()
	{
		if (GameStatus != GameStatusList.Ready) {
			return;
		}
		if (level.objectivesMet()) {
			GameStatus = GameStatusList.LevelComplete;
			endBoard = Instantiate(LevelCompletePrefab, Vector3.zero, Quaternion.identity);
		} else if (level.getMaxTimeLimit() > 0 && level.getTimeLimit() <= 0) {
			Fail(GameStatusList.TimeUp);
		} else if (level.getMaxMoves() > 0 && level.getMoves() <= 0) {
			Fail(GameStatusList.OutOfMoves);
		}
	}

	/// <summary>
	/// The bomb went off: the level fails as mission failed, once.
	/// </summary>
	public void GameOver ()
	{
		if (endBoard == null) {
			Fail(GameStatusList.MissionFailed);
		}
	}

	void Fail (GameStatusList status)
	{
		GameStatus = status;
		LevelFactory.lives--;
		endBoard = Instantiate(MissionFailedPrefab, Vector3.zero, Quaternion.identity);
	}

	/// <summary>
	/// Stops the clock and the other pieces while the exploding bomb plays out.
	/// </summary>
	public void OnBombExplode ()
	{
		GameStatus = GameStatusList.MissionFailed;
		PlaySound(BombExplodeSound, 1f);
	}

	public void OnWallHeal ()
	{
		PlaySound(WallHealSound, 1f);
	}

	public void PlaySound (AudioClip clip, float volume)
	{
		if (clip != null) {
			AudioSource.PlayClipAtPoint(clip, transform.position, volume * LevelFactory.SoundVolume / 100f);
		}
	}

	public void Retry ()
	{
		Kill();
		Application.LoadLevel("LevelGame");
	}

	/// <summary>
	/// Stops the game and removes it with the board built under it, before a scene change.
	/// </summary>
	public void Kill ()
	{
		allowMove = false;
		StopAllCoroutines();
		Destroy(gameObject);
	}

	/// <summary>
	/// A score popup for the swap engine: a pooled one shown again (the pool keeps them hidden),
	/// else a new one of the prefab under the manager.
	/// </summary>
	public ScoreText GetScoreText ()
	{
		ScoreText scoreText = PoolManager.getInstance().TakeScoreText();
		if (scoreText == null) {
			scoreText = Instantiate(ScoreTextPrefab, Vector3.zero, Quaternion.identity).GetComponent<ScoreText>();
			scoreText.transform.parent = transform;
		}
		scoreText.gameObject.SetActive(true);
		return scoreText;
	}

	public Level getLevel ()
	{
		return level;
	}

	public static GameManager getInstance ()
	{
		return instance;
	}
}
