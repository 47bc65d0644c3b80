/*
 * Shows an out-of-lives screen with one button that plays a click, waits 0.3 seconds and returns
 * to the level map.
 */
using UnityEngine;
using System.Collections;

public class GuiNoLives : MonoBehaviour {

	GameManager manager = null;
	
	public Texture Background;
	
	bool isExitClicked = false; 
	
	public AudioClip ClickSound;
	
	void Awake()
	{
		manager = GameManager.getInstance ();
	}
	
	void OnGUI()
	{
		GUI.DrawTexture (new Rect(0,0,Screen.width,Screen.height), Background, ScaleMode.StretchToFill, true);
		
		if ( GUI.Button( new Rect(Screen.width*0.29f,Screen.height*0.78f, Screen.width*0.41f,Screen.height*0.16f), string.Empty) && !isExitClicked )
		{
			StartCoroutine(onExitClick());
		}
	}
	
	IEnumerator onExitClick()
	{
		// Keeps repeated clicks from killing the game manager or loading the map twice.
		if ( isExitClicked ) {
			yield break;
		}
		isExitClicked = true;
		manager.PlaySound (ClickSound, 1.0f);
		
		yield return new WaitForSeconds (0.3f);
		manager.Kill ();
		
		Application.LoadLevel ("LevelMap");
	}
}
