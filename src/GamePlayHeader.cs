/*
 * Draws a header bar stretched across the top of the main camera view, showing score, ruby count,
 * moves and timer. Awake stores a static instance for getInstance, and Start spawns the text and
 * icon objects hidden. Show must run after Start: it sizes the bar from the camera, places every
 * element relative to it, and reveals only the elements the level uses. Update polls
 * LevelFactory.RubyCount and the level's moves and time, and rewrites text only on a change.
 * SetScore counts the shown score up over several frames.
 */
using UnityEngine;
using System.Collections;

public class GamePlayHeader : MonoBehaviour
{
	private static GamePlayHeader instance;
	
	/// <summary>
	/// Width divided by height of the bar; Show derives the height as screen width / ratio.
	/// </summary>
	float ratio = 3.4835f;
	private GameManager manager;
	
	public GameObject ScoreTextPrefab;
	public GameObject RubyTextPrefab;
	public GameObject MovesPrefab;
	public GameObject ClockPrefab;
	
	private TextMesh ScoreText;
	private TextMesh RubyText;
	private GameObject MovesIcon;
	private TextMesh MovesText;
	private GameObject ClockIcon;
	private TextMesh TimerText;
	
	/// <summary>
	/// displayScore is the value on screen and score is the target; showScoreEffect closes the gap
	/// between them.
	/// </summary>
	private int displayScore;
	private int score;
	
	private int displayRubyCount;
	
	private int displayMoves;
	
	private float displayTime;
	
	void Awake() {
		// The instance is set in Awake so other scripts can reach the header from their own Start.
		instance = this;
		manager = GameManager.getInstance();
	}
	
	// Use this for initialization
	void Start ()
	{
		GetComponent<Renderer>().enabled = false;
		// Every element spawns at the same placeholder point and is moved in Show. The moves and
		// timer labels reuse the score text prefab.
		ScoreText = Instantiate(ScoreTextPrefab, new Vector3(10, 4, 0.3f), Quaternion.identity).GetComponent<TextMesh>();
		RubyText = Instantiate(RubyTextPrefab, new Vector3(10, 4, 0.3f), Quaternion.identity).GetComponent<TextMesh>();
		
		MovesIcon = Instantiate(MovesPrefab, new Vector3(10, 4, 0.3f), Quaternion.identity);
		MovesText = Instantiate(ScoreTextPrefab, new Vector3(10, 4, 0.3f), Quaternion.identity).GetComponent<TextMesh>();
		
		ClockIcon = Instantiate(ClockPrefab, new Vector3(10, 4, 0.3f), Quaternion.identity);
		TimerText = Instantiate(ScoreTextPrefab, new Vector3(10, 4, 0.3f), Quaternion.identity).GetComponent<TextMesh>();
		
		ScoreText.GetComponent<Renderer>().enabled = false;
		RubyText.GetComponent<Renderer>().enabled = false;
		MovesIcon.GetComponent<Renderer>().enabled = false;
		MovesText.GetComponent<Renderer>().enabled = false;
		ClockIcon.GetComponent<Renderer>().enabled = false;
		TimerText.GetComponent<Renderer>().enabled = false;
	}
	
	void Update()
	{
		// Because displayRubyCount starts at 0, the ruby text is not written while the count stays
		// 0.
		if (LevelFactory.RubyCount != displayRubyCount) {
			displayRubyCount = LevelFactory.RubyCount;
			RubyText.text = displayRubyCount.ToString();
		}
		
		// Moves are tracked only when the level has a move limit, and a negative count is shown as
		// 0.
		if (manager.getLevel().getMaxMoves() > 0 && displayMoves != manager.getLevel().getMoves())
		{
			displayMoves = manager.getLevel().getMoves();
			if (displayMoves < 0)
			{ // less than 0 has an issue
				displayMoves = 0;
			}
			MovesText.text = displayMoves.ToString();
		}
		
		// The timer redraws on any change of the level's remaining time, and a negative time is
		// shown as a formatted zero.
		if (manager.getLevel().getMaxTimeLimit() > 0 && displayTime != manager.getLevel().getTimeLimit())
		{
			displayTime = manager.getLevel().getTimeLimit();
			if (displayTime < 0)
			{
				TimerText.text = LevelFactory.FormatTime(0f);
			} else 
			{
				TimerText.text = LevelFactory.FormatTime( displayTime );
			}
		}
	}
	
	// sizes the header
	public void Show()
	{
		GetComponent<Renderer>().enabled = true;
		// Viewport points (0,1) and (1,1) are the screen's top corners, so their x distance is the
		// visible world width. A width of 10 gives a height of about 10 / 3.4835 = 2.87.
		Vector3 topLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0));
		Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
		float newWidth = topRight.x - topLeft.x;
		float newHeight = newWidth / ratio;
		transform.localScale = new Vector3(newWidth,newHeight,1);
		// The bar is centred on the camera horizontally and dropped by half its height, so its top
		// edge meets the top of the screen.
		transform.position = new Vector3(Camera.main.transform.position.x, topLeft.y-  (newHeight/2), 0.33f);
		
		// Each element's position is a fraction of the bar's width or height from its centre, and
		// text scale is the bar height divided by about 18, so the layout scales with the screen.
		ScoreText.transform.position = new Vector3(transform.position.x,transform.position.y-(0.225f*newHeight),0.3f);
		ScoreText.GetComponent<Renderer>().enabled = true;
		ScoreText.transform.localScale = new Vector3(transform.localScale.y/18,transform.localScale.y/18,1);
		
		RubyText.transform.position = new Vector3(transform.position.x+(newWidth*0.04f),transform.position.y+(0.18f*newHeight),0.3f);
		RubyText.GetComponent<Renderer>().enabled = true;
		RubyText.transform.localScale = new Vector3(transform.localScale.y/19,transform.localScale.y/19,1);
		
		MovesIcon.transform.position = new Vector3(transform.position.x - (newWidth/2.6f), transform.position.y - (newHeight/7), 0.3f);
		// iconRatio keeps the icon's aspect: the width becomes height/2 and the height
		// height/(2*iconRatio). Repeated Show calls therefore keep the same ratio.
		float iconRatio = MovesIcon.transform.localScale.x/MovesIcon.transform.localScale.y;
		
		MovesIcon.transform.localScale = new Vector3(transform.localScale.y/2, transform.localScale.y/(2*iconRatio), 1);
		
		MovesText.transform.position = new Vector3(transform.position.x - (newWidth/3.7f), transform.position.y - (newHeight/6), 0.3f);
		MovesText.transform.localScale = new Vector3(transform.localScale.y/18, transform.localScale.y/18, 1);
		// Moves visibility follows the level's move limit, while timer visibility below follows
		// the current remaining time.
		if (manager.getLevel().getMaxMoves() > 0)
		{
			MovesText.GetComponent<Renderer>().enabled = true;
			MovesText.text = manager.getLevel().getMoves().ToString();
			MovesIcon.GetComponent<Renderer>().enabled = true;
		} else 
		{
			MovesText.GetComponent<Renderer>().enabled = false;
			MovesIcon.GetComponent<Renderer>().enabled = false;
		}
		
		ClockIcon.transform.position = new Vector3(transform.position.x - (newWidth/2.36f), transform.position.y + (newHeight/4), 0.3f);
		ClockIcon.transform.localScale = new Vector3(transform.localScale.y/3, transform.localScale.y/3, 1);
		
		TimerText.transform.position = new Vector3(transform.position.x - (newWidth/3.3f), transform.position.y + (newHeight/4), 0.3f);
		TimerText.transform.localScale = new Vector3(transform.localScale.y/18, transform.localScale.y/18,1);
		if (manager.getLevel().getTimeLimit() > 0f)
		{
			TimerText.GetComponent<Renderer>().enabled = true;
			ClockIcon.GetComponent<Renderer>().enabled = true;
			TimerText.text = LevelFactory.FormatTime(manager.getLevel().getTimeLimit());
		} else 
		{
			TimerText.GetComponent<Renderer>().enabled = false;
			ClockIcon.GetComponent<Renderer>().enabled = false;
		}
	}
	
	public void Hide() {
		// Only the bar and the score text are hidden; the ruby, moves and timer elements keep
		// their renderer state.
		GetComponent<Renderer>().enabled = false;
		ScoreText.GetComponent<Renderer>().enabled = false;
	}
	
	public void SetScore(int newScore) {
		score = newScore;
		// A call made while a count-up is running starts a second coroutine stepping the same
		// displayScore, so the count finishes sooner.
		StartCoroutine(showScoreEffect());
	}
	
	public void SetMoves(int moves) {
		// Writes the label directly without touching displayMoves, so Update rewrites it once the
		// level's count differs from displayMoves.
		MovesText.text = moves.ToString();
	}
	
	public void SetTime(string time)
	{
		TimerText.text = time;
	}
	
	IEnumerator showScoreEffect() {
		
		// Each frame adds floor(gap/20) + 1, so the count slows near the target. From 0 to 100 it
		// shows 6, then 11, and so on, ending in steps of 1. A lower target skips the loop and is
		// clamped at once.
		while (displayScore < score) {
			float difference = score - displayScore;
			displayScore = displayScore + Mathf.FloorToInt(difference/20);
			displayScore++;
			ScoreText.text = displayScore.ToString();
			yield return null;
		}
		
		if (displayScore > score) {
			displayScore = score;
		}
		
		ScoreText.text = displayScore.ToString();
		
		yield return null;
	}
	
	public static GamePlayHeader getInstance () {
		return instance;
	}
}
