/*
 * Shows a rating prompt as a modal panel over a gray full-screen cover. Tapping the rate area
 * stores "no" under RateSaveKey, opens the link from Util.GetRateLink and destroys the prompt; the
 * close corner or the back key frees the panel texture and destroys it.
 */
using UnityEngine;
using System;

public class RateUs : MonoBehaviour {

	public Texture GrayBackground;
	public static string RateSaveKey = "RateUs-1194";
	private Texture RateUsTexture;

	public AudioClip ClickSound;
    
    void Start () {
		RateUsTexture = Resources.Load("GamePlay/rate-us") as Texture;
	}

	void Update() {

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				CloseThis();
			}
		}

	}
    
    void OnGUI () {
		
		// Depth 0 draws this over GUI with a higher depth, such as the level map.
		GUI.depth = 0;

		GUI.DrawTexture(new Rect(0, 0 , Screen.width, Screen.height), GrayBackground, ScaleMode.StretchToFill, true);
		
		float w = Screen.width * 0.8f;
		// The panel is 80% of screen width and centred, with its height taken from the texture's
		// aspect ratio; the buttons are placed as fractions of it.
		float h = RateUsTexture.height * w / RateUsTexture.width;
		
		Rect PanelArea = new Rect(Screen.width * 0.1f, (Screen.height - h) / 2,w,h);
		
		GUI.DrawTexture(PanelArea, RateUsTexture, ScaleMode.ScaleToFit, true);
		
		
		GUIStyle TransparentButton = new GUIStyle();

		// The rate button covers 45% to 90% of the panel's width and 70% to 90% of its height.
		Rect rect = new Rect( 
		    PanelArea.x + (PanelArea.width * 0.45f),
		    PanelArea.y + (PanelArea.height * 0.70f),
		    PanelArea.width * 0.45f,
		    PanelArea.height * 0.2f );

		if(GUI.Button(rect, string.Empty, TransparentButton)) {
			
			PlaySound(ClickSound);
			
			PlayerPrefs.SetString( RateSaveKey, "no");
			
			Application.OpenURL(Util.GetRateLink());
			
			Destroy( gameObject );
		}
 		
		
		if(GUI.Button( new Rect(PanelArea.x + (PanelArea.width * 0.85f), 
		                        PanelArea.y, 
		                        PanelArea.width * 0.15f, 
		                        PanelArea.height * 0.15f),
		              string.Empty, TransparentButton )) {
			CloseThis();
		}
		
	}
	
	private void CloseThis() {
		
		PlaySound(ClickSound);
		
		// Unloads the texture from Start, then asks Unity and the .NET collector to free what is
		// now unused before the object goes.
		Resources.UnloadAsset( RateUsTexture );
		
		Resources.UnloadUnusedAssets();
		
		GC.Collect();
		
		Destroy( gameObject );
	}
	
	private void PlaySound(AudioClip sound) {
		// PlayClipAtPoint plays on a temporary source of its own, so the click keeps playing after
		// Destroy; SoundVolume is treated as a percentage.
		AudioSource.PlayClipAtPoint( sound, transform.position, LevelFactory.SoundVolume / 100.0f );
	}
}
