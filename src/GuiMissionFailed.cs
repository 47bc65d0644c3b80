/*
 * Shows the failure screen for a time-up, out-of-moves or other lost level, with retry, exit and,
 * when allowed, skipping the level for rubies. Start picks the board texture and sounds from the
 * game status, sizes the board, reports the failure and starts dropDown. dropDown slides the board
 * in, then slides the button strip out from under it. OnGUI enables buttons only once the board
 * rests at y 0, and shows a confirmation panel while isSkipActive is set. Every exit goes through
 * onExitClick, which slides the board away and loads the level map.
 */
using UnityEngine;
using System.Collections;

public class GuiMissionFailed : MonoBehaviour
{
	public Texture GrayBackground;

	public Texture TimeUpTexture;
	public Texture OutOfMovesTexture;
	public Texture MissionFailedTexture;

	public Texture SkipButtonsTexture;
	public Texture RetryButtonsTexture;

	public Texture SkipLevelConfirm;

	Texture Board;

	GameManager manager = null;

	Rect BoardRect = new Rect(0,0,0,0);
	float ButtonsPositionY = 0;
	
	/// <summary>
	/// Pixels per 0.01-second step for the exit slide; Start sets it to a tenth of the screen
	/// height.
	/// </summary>
	float dropSpeed = 20;

	bool isExitClicked = false;

	bool isSkipActive = false;
	bool isSkipClicked = false;

	void Awake()
	{
		manager = GameManager.getInstance ();
	}

	void Start()
	{

		if (manager.GameStatus == GameManager.GameStatusList.TimeUp) {
			SoundManager.current.PlayHumanTimeUpSound ();
			SoundManager.current.PlayTimeUpMusic();
			Board = TimeUpTexture;
		} else if (manager.GameStatus == GameManager.GameStatusList.OutOfMoves) {
			SoundManager.current.PlayHumanOutOfMovesSound ();
			SoundManager.current.PlayOutOfMovesMusic();
			Board = OutOfMovesTexture;
		} else {
			SoundManager.current.PlayHumanMissionFailedSound ();

			SoundManager.current.PlayOutOfMovesMusic();

			Board = MissionFailedTexture;
		}

		dropSpeed = Screen.height*0.1f;

		float rectWidth = Screen.width*0.9f;
		float rectHeight = rectWidth*Board.height/Board.width;
		// The board fills 90% of the width with its aspect kept, capped at 45% of the height: on a
		// 1600×900 screen an 800×600 texture gives 1440×1080, cut to 540×405.
		if (rectHeight>Screen.height*0.45f) {
			rectHeight = Screen.height*0.45f;
			rectWidth = rectHeight*Board.width/Board.height;
		}
		BoardRect = new Rect ((Screen.width-rectWidth)/2, 0, rectWidth, rectHeight);
		BoardRect.y = -BoardRect.height;

		// The starting offset uses the texture's pixel height; dropDown grows it to 95% of the
		// on-screen board height.
		ButtonsPositionY = Board.height*0.3f;
		
		StartCoroutine ( dropDown() );

		SocialConnect.getInstance().SubmitStats( manager.getLevel().getLevel(), 0, 0, false, Mathf.FloorToInt(manager.getLevel().getTimeLimit()), manager.getLevel().getMoves()  );
		Achievements.getInstance().OnLevelFailed( manager.getLevel().getLevel() );

		// Counts repeated failures only on the newest unlocked level; GuiLevelComplete resets the
		// counter.
		if ( manager.getLevel().getLevel() == LevelFactory.lastUnlockedLevel ) {
			SessionManager.current.LastLevelFails++;
		}

	}

	void Update()
	{
		if ( Application.platform == RuntimePlatform.Android || RuntimePlatform.WP8Player == Application.platform ) {
			if( Input.GetKeyDown(KeyCode.Escape) )
			{
				  StartCoroutine(onExitClick());
				
			}
			
		}
	}

	void OnGUI()
	{
		bool HasSkipButton = false;
		// Skip is offered only below the maximum level and when the last unlocked level is not
		// past the current one: on level 10 it shows with 10 unlocked, but not with 12.
		if (LevelFactory.lastUnlockedLevel < LevelFactory.MaxLevels && LevelFactory.lastUnlockedLevel<manager.getLevel().getLevel()+1) {
			HasSkipButton = true;
		}

		// While any object tagged shop exists, nothing here is drawn or clickable, so the shop
		// stays on top.
		if ( GameObject.FindGameObjectsWithTag("shop").Length > 0 ) {
			return;
		}

		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), GrayBackground, ScaleMode.StretchToFill, true);
		if (Board != null) {
			
			// The button strip is drawn before the board, so the board hides the strip until
			// ButtonsPositionY slides it down.
			if( BoardRect.y==0 ) {
				
				if( HasSkipButton ) {
				GUI.DrawTexture(new Rect(BoardRect.x+BoardRect.width*0.25f, BoardRect.y+ButtonsPositionY, BoardRect.width*0.5f, BoardRect.height*0.8f), SkipButtonsTexture, ScaleMode.StretchToFill, true);
				} else {
					GUI.DrawTexture(new Rect(BoardRect.x+BoardRect.width*0.25f, BoardRect.y+ButtonsPositionY, BoardRect.width*0.5f, BoardRect.height*0.55f), RetryButtonsTexture, ScaleMode.StretchToFill, true);
				}
			}
			
			GUI.DrawTexture(BoardRect, Board, ScaleMode.StretchToFill, true,Board.width/Board.height );
			
		}
		
		
		GUIStyle style = new GUIStyle ();

		if (!isSkipActive) {
			
			if ( BoardRect.y==0 ) {
				// Hit areas are offset by ButtonsPositionY, matching the strip drawn above.
				if( GUI.Button( new Rect(BoardRect.x+BoardRect.width*0.27f, BoardRect.y+BoardRect.height*0.09f+ButtonsPositionY, BoardRect.width*0.48f,BoardRect.height*0.2f), " ", style) )
				{
					SoundManager.current.PlayClickSound();
					manager.Retry ();
					Destroy(this.gameObject);
				}
				
				if( HasSkipButton ) {
					if( GUI.Button( new Rect(BoardRect.x+BoardRect.width*0.27f, BoardRect.y+BoardRect.height*0.35f+ButtonsPositionY, BoardRect.width*0.44f,BoardRect.height*0.2f),string.Empty, style) )
					{
						SoundManager.current.PlayClickSound();
						if (LevelFactory.lastUnlockedLevel < LevelFactory.MaxLevels && !isSkipActive) {
							isSkipActive = true;
						}
					}
				
					if( GUI.Button( new Rect(BoardRect.x+BoardRect.width*0.27f, BoardRect.y+BoardRect.height*0.6f+ButtonsPositionY, BoardRect.width*0.44f,BoardRect.height*0.2f), string.Empty, style) && !isExitClicked )
					{
						StartCoroutine(onExitClick());
					}
				} else if( GUI.Button( new Rect(BoardRect.x+BoardRect.width*0.27f, BoardRect.y+BoardRect.height*0.35f+ButtonsPositionY, BoardRect.width*0.44f,BoardRect.height*0.2f), string.Empty, style) && !isExitClicked )
				{
					StartCoroutine(onExitClick());
				}
			}
			
		} else {

			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), GrayBackground, ScaleMode.StretchToFill, true);

			Rect confirmRect = new Rect (Screen.width*0.1f, Screen.height*0.2f, Screen.width*0.8f, Screen.height*0.5f);
			confirmRect.height = confirmRect.width*SkipLevelConfirm.height/SkipLevelConfirm.width;
			confirmRect.y = (Screen.height-confirmRect.height)/2;

			GUI.DrawTexture(confirmRect, SkipLevelConfirm, ScaleMode.StretchToFill, true);

			if( GUI.Button( new Rect(confirmRect.x+confirmRect.width*0.85f, confirmRect.y, confirmRect.width*0.15f,confirmRect.height*0.15f), string.Empty, style) )
			{
				SoundManager.current.PlayClickSound();
				isSkipActive = false;
			}

			if( GUI.Button( new Rect(confirmRect.x+confirmRect.width*0.24f, confirmRect.y + confirmRect.height*0.52f, confirmRect.width*0.55f,confirmRect.height*0.38f), string.Empty, style) )
			{

				// Skipping costs 10 rubies, and the new ruby count and unlocked level are written
				// to PlayerPrefs at once. isSkipClicked keeps repeated clicks from charging twice.
				// Without enough rubies, the shop prefab opens instead.
				if ( LevelFactory.RubyCount >= 10 ) {

					if ( !isSkipClicked ) {
						isSkipClicked = true;
						LevelFactory.RubyCount-=10;
						LevelFactory.lastUnlockedLevel += 1;
						
						PlayerPrefs.SetInt("levels", LevelFactory.lastUnlockedLevel );
						PlayerPrefs.SetInt("ruby", LevelFactory.RubyCount );
						PlayerPrefs.Save ();

						StartCoroutine(onExitClick());
					}

				} else {
					SoundManager.current.PlayClickSound();
					Instantiate (Resources.Load ("Prefabs/Shop") as GameObject, transform.position, Quaternion.identity);
				}

			}


		}
	}

	IEnumerator dropDown()
	{
		while ( BoardRect.y<0 ) {
			BoardRect.y += Time.deltaTime*1500f;
			yield return new WaitForSeconds(0.01f);
		}
		BoardRect.y = 0;

		SoundManager.current.PlayBoardDropSound ();

		// After the board lands, the button strip slides down at the same 1500 pixels per second
		// until it hangs at 95% of the board height.
		while ( ButtonsPositionY< BoardRect.height*0.95f ) {
			ButtonsPositionY += Time.deltaTime*1500f;
			yield return new WaitForSeconds(0.01f);
		}
		ButtonsPositionY = BoardRect.height*0.95f;

		// The interstitial appears only past level 5 and when an ad rotator exists.
		if ( manager.getLevel().getLevel()>5 && Elreno.Adrotator.MyAdRotator.current!=null) {
			Elreno.Adrotator.MyAdRotator.current.ShowInterstitials(false);
		}



		yield return null;
	}

	IEnumerator onExitClick()
	{
		// Repeated Back presses or clicks start the exit only once.
		if ( isExitClicked ) {
			yield break;
		}
		isExitClicked = true;
		SoundManager.current.PlayClickSound ();
		Resources.UnloadAsset(Board);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		// The board moves up by dropSpeed pixels each step until it is fully above the screen;
		// then the game manager is torn down and the level map loaded.
		while ( BoardRect.y > -BoardRect.height ) {
			BoardRect.y -= dropSpeed;
			yield return new WaitForSeconds(0.01f);
		}
		manager.Kill ();
		Application.LoadLevel ("LevelMap");
	}
}
