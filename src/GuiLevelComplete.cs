/*
 * Runs the level-complete screen: the board slides down, the score counts up, leftover seconds and
 * moves become bonus points, and stars are awarded against the level's goal. The result is then
 * saved and reported. Start sizes everything and launches dropDown, which hands off to
 * countScores. Only after countScores finishes does the continue sign slide out, and the continue
 * button and Back key wait for that. LoadLevelMap frees the board texture and leaves the scene.
 */
using UnityEngine;
using System.Collections;
using AssemblyCSharp;

public class GuiLevelComplete : MonoBehaviour {

	public Texture Background;

	Texture Board;
	public GameObject RateUsPrefab;
	public GameObject RemoveAdsPrefab;

	public Texture Continue;
	public Texture Clock;
	public Texture Moves;

	public Texture Star;
	public Texture StarGray;

	float yPosition = 0;
	float yPositionContinue = 0;
	float dropSpeed = 100;
	float displayScore = 0;

	bool displayClock = false;
	float displayClockSeconds = 0;
	
	bool displayMoves = false;
	int displayMovesCount = 0;
	
	bool displayStars = false;
	int starCount = 0;
	Rect star1Rect;
	Rect star2Rect;
	Rect star3Rect;
	
	float boardWidth;
	float boardHeight;
	float boardLeft;

	public Font font;

	GameManager manager = null;

	void Awake()
	{
		manager = GameManager.getInstance ();
	}

	/// <summary>
	/// Set by the first continue click or Back press, so LoadLevelMap starts only once.
	/// </summary>
	bool continueClicked = false;
	float continueWidth;
	float continueHeight;
	
	// Use this for initialization
	void Start () 
	{
		Board = Resources.Load ("GamePlay/LevelCompletedBoard") as Texture;
		// The board covers 65% of screen height; the next line derives width from it to keep the
		// aspect ratio.
		boardHeight = Screen.height*0.65f;
		boardWidth = Board.width*boardHeight/Board.height;
		boardLeft = (Screen.width - boardWidth)/2;

		// Three board heights per second: starting a full screen height above, the board lands in
		// about half a second.
		dropSpeed = boardHeight * 3;

		yPosition = -Screen.height;

		continueWidth = boardWidth*0.6f;
		continueHeight = continueWidth*Continue.height/Continue.width;

		// The sign starts one sign height up, hidden behind the board; countScores later slides it
		// down to 0.
		yPositionContinue = -continueHeight;

		// Clears the failure counter only for the newest unlocked level, the same level for which
		// GuiMissionFailed increments it.
		if ( manager.getLevel().getLevel() == LevelFactory.lastUnlockedLevel ) {
			SessionManager.current.LastLevelFails = 0;
		}

		StartCoroutine ( dropDown() );
	}

	void Update()
	{
		if ( Application.platform == RuntimePlatform.Android || RuntimePlatform.WP8Player == Application.platform ) {
			// Like the continue button: only once the sign has dropped, after the result is saved.
			if( Input.GetKeyDown(KeyCode.Escape) && yPositionContinue == 0 && !continueClicked )
			{
				continueClicked = true;
				StartCoroutine( LoadLevelMap() );
			}
		}
	}


	void OnGUI()
	{
		if ( Board == null ) {
			return;
		}

		GUI.DrawTexture ( new Rect(0,0,Screen.width,Screen.height), Background, ScaleMode.StretchToFill, true );

		// The sign's top sits at the board's bottom edge plus yPositionContinue. Because the board
		// is drawn afterwards, it covers the sign until the sign slides out.
		Rect continueRect = new Rect (boardLeft + (boardWidth-continueWidth)/2, yPosition+boardHeight+yPositionContinue, continueWidth, continueHeight);
		GUI.DrawTexture( continueRect, Continue, ScaleMode.ScaleToFit, true );

		if ( yPositionContinue == 0 ) {

			GUIStyle clearButtonStyle = new GUIStyle ();

			if( GUI.Button( new Rect(continueRect.x, continueRect.y+continueRect.height*0.2f, continueRect.width,continueRect.height*0.4f), "  ", clearButtonStyle) && !continueClicked )
			{
				continueClicked = true;
				StartCoroutine(LoadLevelMap());
			}

			// The lower part of the sign (from 0.7 of its height) shares the result; the upper
			// band (0.2 to 0.6) continues.
			if( GUI.Button( new Rect(continueRect.x, continueRect.y+continueRect.height*0.7f, continueRect.width,continueRect.height*0.3f), "  ", clearButtonStyle) && !continueClicked )
			{
				SoundManager.current.PlayClickSound();
				SocialConnect.getInstance().LevelCompleteShare(manager.getLevel().getLevel(),starCount, Mathf.FloorToInt(displayScore));
			}

		}


		GUI.DrawTexture(new Rect(boardLeft, yPosition,boardWidth,boardHeight), Board, ScaleMode.StretchToFill, true);

		GUIStyle labelStyle = new GUIStyle();
		labelStyle.normal.textColor = Color.black;
		labelStyle.font = font;
		labelStyle.alignment = TextAnchor.MiddleLeft;
		labelStyle.fontSize = Mathf.FloorToInt(boardHeight/20);

		// Labels are placed relative to yPosition, so they slide in with the board.
		Rect scoreRect = new Rect (boardLeft + boardWidth*0.15f, yPosition+boardHeight*0.72f, boardWidth*0.75f,boardHeight*0.16f);
		GUI.Label(scoreRect, "Score: " + Mathf.FloorToInt(displayScore), labelStyle);

		if (displayClock) {
			Rect clockRect = new Rect (boardLeft + boardWidth*0.3f, yPosition+boardHeight*0.5f, boardWidth*0.2f,boardHeight*0.2f);
			GUI.DrawTexture(clockRect, Clock, ScaleMode.ScaleToFit, true);
			clockRect.x += boardWidth*0.3f;
			GUI.Label(clockRect, LevelFactory.FormatTime(displayClockSeconds), labelStyle);
		}

		if (displayMoves) {
			Rect movesRect = new Rect (boardLeft + boardWidth*0.3f, yPosition+boardHeight*0.5f, boardWidth*0.2f,boardHeight*0.2f);
			GUI.DrawTexture(movesRect, Moves, ScaleMode.ScaleToFit, true);
			movesRect.x += boardWidth*0.3f;
			GUI.Label(movesRect, "x " + displayMovesCount, labelStyle);
		}

		if (displayStars) {
			if(starCount>=1){
				GUI.DrawTexture(star1Rect, Star, ScaleMode.ScaleToFit, true);
			}
			if(starCount>=2){
				GUI.DrawTexture(star2Rect, Star, ScaleMode.ScaleToFit, true);
			}
			if(starCount>=3){
				GUI.DrawTexture(star3Rect, Star, ScaleMode.ScaleToFit, true);
			}
		}
	}

	IEnumerator dropDown()
	{
		// Each step advances by dropSpeed times the frame time; the assignment after the loop
		// removes any overshoot past 0.
		while ( yPosition<0 ) {
			yPosition += dropSpeed*Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
		}
		yPosition = 0;

		StartCoroutine( countScores() );
		yield return null;
	}

	IEnumerator countScores()
	{

		bool ShowRateWindow = false;

		// Because && binds before ||, the rating prompt is considered on levels 15, 30, 45 and so
		// on, and on level 115. It is shown only when the saved answer is not "no" and a rate link
		// exists.
		if (manager.getLevel().getLevel() % 15 == 0 && manager.getLevel().getLevel() >= 15 || manager.getLevel().getLevel()==115) {
			
			if( PlayerPrefs.GetString(RateUs.RateSaveKey, string.Empty)!="no" && Util.GetRateLink()!=string.Empty) {
				ShowRateWindow = true;
			}
		}

		bool ShowInterstitial = false;

		// From level 5 on, an interstitial is requested here but shown only at the end. It never
		// runs in the same pass as the rating window.
		if (manager.getLevel().getLevel()>=5 && !ShowRateWindow) {
			ShowInterstitial = true;
			Elreno.Adrotator.MyAdRotator.current.RequestInterstitials();
		}

		int totalScore = manager.getLevel().getScore ();
		float secondsLeft = manager.getLevel().getTimeLimit ();
		int movesLeft = manager.getLevel().getMoves ();

		// Each remaining second is worth 0.5% of the score goal, raised to 1% when max moves is
		// -1: a goal of 2000 gives 10 or 20.
		float secondScore = Mathf.FloorToInt(manager.getLevel().getScoreGoal ()*0.005f);

		if ( manager.getLevel().getMaxMoves() == -1 ) {
			secondScore = Mathf.FloorToInt(manager.getLevel().getScoreGoal ()*0.01f);
		}

		// Each remaining move gets a share of the goal scaled by the move allowance, 3 times
		// instead of 2 when max time limit is -1: goal 2000 with 18 max moves gives 4000/20 = 200
		// or 6000/20 = 300.
		float moveScore = manager.getLevel().getScoreGoal ()*2/(manager.getLevel().getMaxMoves()+2);

		if ( manager.getLevel().getMaxTimeLimit() == -1 ) {
			moveScore = manager.getLevel().getScoreGoal ()*3/(manager.getLevel().getMaxMoves()+2);
		}

		int targetScore = manager.getLevel().getScoreGoal ();

		SoundManager.current.PlayScoreSound (true);

		// Each step closes a fifth of the remaining gap plus one point, so the count eases in and
		// never stalls. With 1000 to reach it shows 201, then about 362, and is clamped exactly at
		// 1000.
		while ( displayScore < totalScore ) {

			float difference = totalScore - displayScore;
			displayScore += difference/5;
			displayScore += 1;

			if (displayScore>totalScore) {
				displayScore = totalScore;
			}

			yield return new WaitForSeconds(0.01f);
		}

		if (secondsLeft>0 && manager.getLevel().getMaxTimeLimit()>0) {
			displayClock = true;

			// Each remaining second takes one 0.01-second step and adds one secondScore, in eight
			// parts.
			while (secondsLeft>0) {

				secondsLeft--;
				if (secondsLeft<0) { secondsLeft = 0; }

				displayClockSeconds = secondsLeft;
				for(int i=0;i<8;i++){
					displayScore += secondScore/8;
				}
				yield return new WaitForSeconds(0.01f);
			}
		}

		displayClock = false;

		// A negative move count skips the moves bonus; each remaining move adds moveScore split
		// over two frames.
		if (movesLeft>=0) {

			displayMoves = true;

			while (movesLeft>0) {
				movesLeft--;

				displayMovesCount = movesLeft;

				for(int i=0;i<2;i++){
					displayScore += moveScore/2;
					yield return null;
				}
				yield return new WaitForSeconds(0.01f);
			}
		}

		SoundManager.current.PlayScoreSound (false);

		displayMoves= false;

		// From here, stars and the saved result use the score including the time and move bonuses.
		totalScore = Mathf.FloorToInt(displayScore);

		yield return new WaitForSeconds(0.4f);

		starCount = 1;
		displayStars = true;
		SoundManager.current.PlayStarSound();
		
		// Each star shrinks from 3 board widths to 0.2 board widths over 15 steps of 0.03 seconds,
		// centred on a fixed point.
		for(int i=15;i>0;--i){
			float starSize = i*boardWidth*0.2f;
			star1Rect = new Rect(boardLeft + boardWidth*0.32f-starSize/2, yPosition+boardHeight*0.6f-starSize/2, starSize,starSize);
			yield return new WaitForSeconds (0.03f);
		}
		
		// With a goal of 1000, a score above 1350 earns a second star and above 1880 a third; the
		// first star is awarded unconditionally.
		if (totalScore>targetScore*1.35f) {
			starCount = 2;
			SoundManager.current.PlayStarSound();
			
			for(int i=15;i>0;--i){
				float starSize = i*boardWidth*0.2f;
				star2Rect = new Rect(boardLeft + boardWidth*0.52f-starSize/2, yPosition+boardHeight*0.6f-starSize/2, starSize,starSize);
				yield return new WaitForSeconds (0.03f);
			}
			
		}
		
		if (totalScore>targetScore*1.88f) {
			starCount = 3;
			SoundManager.current.PlayStarSound();
			
			for(int i=15;i>0;--i){
				float starSize = i*boardWidth*0.2f;
				star3Rect = new Rect(boardLeft + boardWidth*0.72f-starSize/2, yPosition+boardHeight*0.6f-starSize/2, starSize,starSize);
				yield return new WaitForSeconds (0.03f);
			}
			
		}

		// Saving happens after the final star count and before any popup or the continue sign.
		saveResults ();

		SocialConnect.getInstance().SubmitStats( manager.getLevel().getLevel(), Mathf.FloorToInt(displayScore), starCount, true, Mathf.FloorToInt(manager.getLevel().getTimeLimit()), manager.getLevel().getMoves() );


		if (ShowRateWindow) {

			GameObject rateObj = Instantiate(RateUsPrefab, transform.position, Quaternion.identity);

			// Unity's overloaded == makes a destroyed object compare equal to null, so this waits
			// until the popup destroys itself.
			while ( rateObj != null ) {
				yield return new WaitForSeconds(0.5f);
			}

		} else if (LevelFactory.lastUnlockedLevel % 20 == 0 && manager.getLevel ().getLevel() >= 1 && LevelFactory.TotalPurchases == 0 && LevelFactory.AllowRemoveAds) {
			
			// The remove-ads offer appears when the last unlocked level is a multiple of 20,
			// nothing has been bought and the offer is allowed. After it closes, the loop below
			// also waits until any opened shop is gone.
			GameObject removeAdsObj = Instantiate(RemoveAdsPrefab, transform.position, Quaternion.identity);
			
			while ( removeAdsObj != null ) {
				yield return new WaitForSeconds(0.5f);
			}

			yield return new WaitForSeconds(0.5f);

			while( Shop.IsShopActive ) {
				yield return null;
			}

		}


		SoundManager.current.PlaySignDropSound ();
		
		// The sign moves at a third of the board's speed. Once it reaches 0, the continue and
		// share buttons and the Back key become active.
		while ( yPositionContinue<0 )
		{
			yPositionContinue += (dropSpeed/3 )*Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
		}
		yPositionContinue = 0;

		if (ShowInterstitial) {
			Elreno.Adrotator.MyAdRotator.current.ShowInterstitials(false);
		}

		yield return null;
	}

	void saveResults()
	{
		LevelResult levelResult = new LevelResult();
		levelResult.levelNumber = manager.getLevel().getLevel ();
		levelResult.score = Mathf.FloorToInt(displayScore);
		levelResult.seconds = Mathf.FloorToInt(manager.getLevel().getTimeLimit());
		levelResult.stars = starCount;
		
		LevelResult previousLevelResult = LevelFactory.GetLevelResult ( manager.getLevel().getLevel () );
		
		// A stored result with this level number is overwritten only by more stars, or equal stars
		// and a higher score; 2 stars at 5000 stay against 2 stars at 4800. Otherwise the result
		// is saved as new and the next level is marked for the unlock effect.
		if ( previousLevelResult.levelNumber == levelResult.levelNumber ) {
			if ( previousLevelResult.stars<levelResult.stars || 
			    ( previousLevelResult.stars==levelResult.stars && previousLevelResult.score<levelResult.score ) ) {
				LevelFactory.SaveLevelResult (levelResult, true);
			}
			
		} else {
			LevelFactory.SaveLevelResult (levelResult, true);
			LevelFactory.UnlockEffectLevel = levelResult.levelNumber+1;
		}

		Achievements.getInstance().OnLevelCompleted( manager.getLevel().getLevel(), Mathf.FloorToInt(displayScore), starCount,manager.getLevel().getMoves(), Mathf.FloorToInt(manager.getLevel().getTimeLimit()) );

		SocialConnect.getInstance().SubmitScore( Mathf.FloorToInt(displayScore), starCount, manager.getLevel().getLevel() );
	}

	IEnumerator LoadLevelMap()
	{
		SoundManager.current.PlayClickSound ();
		Resources.UnloadAsset(Board);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return new WaitForSeconds (0.5f);
		// Levels 160 and 400 go to the Chapters scene instead of the level map.
		if ( manager.getLevel().getLevel () == 160 || manager.getLevel().getLevel () == 400 ) {
			manager.Kill ();
			Application.LoadLevel ("Chapters");
		} else {
			manager.Kill ();
			Application.LoadLevel ("LevelMap");
		}
	}
}
