/*
 * Draws a notice panel on every GUI pass. A background texture is placed relative to the screen
 * size, and the message is drawn over it in white, word-wrapped and centred at the top.
 */
using UnityEngine;

public class Alert : MonoBehaviour {

	public string message = "You are not yet ready to play this level, you need to have 300 stars to proceed";

	public Texture background;
	public Font font;
	public Texture Button;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnGUI() {
		
		
		// Left and top sit at 20% of the screen. Width and height both use 60% of the screen
		// width, so a 1000x800 screen gives the rect (200, 160, 600, 600).
		Rect backGroundRect = new Rect (
			Screen.width*0.2f,
			Screen.height*0.2f,
			Screen.width*0.6f,
			Screen.width*0.6f
		);
		GUI.DrawTexture(
			backGroundRect, 
			background
		);

		GUIStyle myStyle = new GUIStyle();
		myStyle.font = font;
		myStyle.alignment = TextAnchor.UpperCenter;
		myStyle.fontSize = Util.getFontSize( Util.FontSizeMode.Bigger );
		myStyle.normal.textColor = Color.white;
		myStyle.wordWrap = true;
		// Each side is padded by 10% of the screen width, so that same screen leaves a text column
		// 400 pixels wide.
		myStyle.padding = new RectOffset( Mathf.FloorToInt(Screen.width*0.1f), Mathf.FloorToInt(Screen.width*0.1f), Mathf.FloorToInt(Screen.width*0.1f), Mathf.FloorToInt(Screen.width*0.1f) );


		GUI.Label (
			backGroundRect,
			message,
			myStyle
	        );


	}

}
