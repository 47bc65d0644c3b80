/*
 * Shows a remove-ads offer as a modal panel over a gray full-screen cover. Tapping the offer area
 * creates the Shop prefab at this object's position and then closes the panel. The close corner or
 * the back key just closes it and frees the panel texture.
 */
using UnityEngine;
using System;

public class RemoveAds : MonoBehaviour {

	public Texture GrayBackground;
	
	private Texture RemoveAdsTexture;

	public AudioClip ClickSound;
    
    void Start () {
		RemoveAdsTexture = Resources.Load("GamePlay/RemoveAds") as Texture;
	}

	void Update() {

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				CloseThis();
			}
		}

	}
    
    void OnGUI () {
		
		// Depth 0 keeps the panel above GUI drawn with a higher depth.
		GUI.depth = 0;

		GUI.DrawTexture(new Rect(0, 0 , Screen.width, Screen.height), GrayBackground, ScaleMode.StretchToFill, true);
		
		float w = Screen.width * 0.8f;
		float h = RemoveAdsTexture.height * w / RemoveAdsTexture.width;
		
		Rect PanelArea = new Rect(Screen.width * 0.1f, (Screen.height - h) / 2,w,h);
		
		GUI.DrawTexture(PanelArea, RemoveAdsTexture, ScaleMode.ScaleToFit, true);
		
		
		GUIStyle TransparentButton = new GUIStyle();

		// The offer button covers 40% to 92% of the panel's width and 60% to 90% of its height.
		Rect rect = new Rect( 		    
			PanelArea.x + (PanelArea.width * 0.40f),
			PanelArea.y + (PanelArea.height * 0.60f),
			PanelArea.width * 0.52f,
			PanelArea.height * 0.3f );

		if(GUI.Button(rect, string.Empty, TransparentButton)) {
			
			PlaySound(ClickSound);

			//Move to Shop
			GameObject shopPrefab = Resources.Load("Prefabs/Shop") as GameObject;
			// The shop is a separate object, so it stays after CloseThis destroys this panel.
			Instantiate(shopPrefab, transform.position, Quaternion.identity);
			CloseThis();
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
		
		// Unloads the texture from Start, then frees unused assets and runs garbage collection
		// before the panel is destroyed.
		Resources.UnloadAsset( RemoveAdsTexture );
		
		Resources.UnloadUnusedAssets();

		GC.Collect();

		Destroy( gameObject );
	}

	private void PlaySound(AudioClip sound) {
		// The clip plays on a temporary source at this position, so it outlives the destroyed
		// panel; the volume is SoundVolume read as a percentage.
		AudioSource.PlayClipAtPoint( sound, transform.position, LevelFactory.SoundVolume / 100.0f );
	}

}
