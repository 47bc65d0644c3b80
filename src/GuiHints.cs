/*
 * Shows a hint picture for the current level over a full-screen backdrop, and closes itself on a
 * tap or the Back key. Awake looks the picture up by level number and destroys the object when
 * none exists. Otherwise OnGUI lays the picture out from the sizes Awake computed.
 */
using UnityEngine;

public class GuiHints : MonoBehaviour
{
	public Texture background;

	Texture Board;
	float boardWidth;
	float boardHeight;
	float boardLeft;

	GameManager manager = null;

	void Awake()
	{
		manager = GameManager.getInstance ();
		Board = (Resources.Load ("hints/hint" + manager.getLevel ().getLevel ()) as Texture2D);

		if (Board) {
			boardWidth = Screen.width * 0.6f;
			// Height follows the texture's aspect ratio: on a 1000-pixel-wide screen, a 500×400
			// hint becomes 600×480 with its left edge at 200.
			boardHeight = Board.height*boardWidth/Board.width;
			boardLeft = (Screen.width-boardWidth)/2;
		} else {
			Resources.UnloadAsset(Board);
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			Destroy(gameObject);
		}
	}

	void Update()
	{
		if ( Application.platform == RuntimePlatform.Android || RuntimePlatform.WP8Player == Application.platform ) {
			if( Input.GetKeyDown(KeyCode.Escape) )
			{
					  SoundManager.current.PlayClickSound();
					  Destroy(this.gameObject);
			}
		}
	}

	void OnGUI()
	{
		GUI.depth = 11;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),background);

		Rect r = new Rect (boardLeft, (Screen.height-50-boardHeight)/2, boardWidth, boardHeight);
        GUI.DrawTexture(r, Board, ScaleMode.ScaleToFit, true);

		GUIStyle style = new GUIStyle ();
		
		// A GUIStyle with no textures and empty text draws nothing, so this is an invisible hit
		// area over the lower part of the board.
		if( GUI.Button( new Rect(boardLeft+boardWidth*0.29f, r.y+boardHeight*0.8f, boardWidth*0.38f,Screen.height*0.14f), string.Empty, style) )
		{
			SoundManager.current.PlayClickSound();
			Destroy(this.gameObject);
		}
		
		
	}

}
