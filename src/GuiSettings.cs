/*
 * Settings panel drawn over a gray full-screen layer. It offers sound and music volume in steps of
 * 20 from 0 to 100, shown as bar textures with a mute icon at 0, plus a social login button and a
 * close button. Volume presses write LevelFactory's static values directly and save them at once.
 * When the user is logged in, the login button opens a confirmation overlay, and while that
 * overlay is shown OnGUI returns early so the panel's other buttons cannot be pressed.
 * CloseSettings re-enables the parent menu when one is set and destroys this object.
 */
using UnityEngine;

public class GuiSettings : MonoBehaviour {

	public Texture Background;
	public Texture GrayBackground;
    public Texture FacebookConnect;
    public Texture FacebookLogout;
    public Texture ConfirmLogout;
    /// <summary>
    /// Set by the logout button. While it is true, only the two confirmation buttons respond.
    /// </summary>
    private bool showConfirmLogout = false;
	/// <summary>
	/// Indexed by volume / 20, so six entries are read for 0, 20, 40, 60, 80 and 100.
	/// </summary>
	public Texture[] VolumeBars;
	public Texture MuteIcon;

	/// <summary>
	/// Menu to re-enable on close. It may be left unset.
	/// </summary>
	public MenuGui parentMenu;
	
	// Update is called once per frame
	void Update () {
        // On Android and WP8 the back key closes the panel, including while the confirmation
        // overlay is open.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CloseSettings();
            }
        } 
	}
	void OnGUI(){
		
		// Depth 0 draws above GUI with larger depth values.
		GUI.depth = 0;
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), GrayBackground, ScaleMode.StretchToFill, true);
		
		float boardWidth = Screen.width * 0.9f; 
		// The board is 90% of the screen width, keeps the texture's aspect ratio and is centred
		// both ways.
		float boardHeight = boardWidth * Background.height / Background.width;
		
		Rect boardRect = new Rect ((Screen.width - boardWidth) / 2, (Screen.height - boardHeight) / 2, boardWidth, boardHeight);
		GUI.DrawTexture (boardRect, Background, ScaleMode.ScaleToFit, true);
		GUIStyle text = new GUIStyle ();
		

		// For example, SoundVolume 60 gives 60 / 20 = 3, the fourth bar texture. Both bars take
		// their height from the board width.
		GUI.DrawTexture(new Rect(boardRect.x + boardRect.width * 0.46f, boardRect.y + boardRect.height * 0.22f, boardRect.width * 0.3f, boardRect.width * 0.1f), VolumeBars[Mathf.FloorToInt(LevelFactory.SoundVolume / 20)], ScaleMode.StretchToFill, true);
		GUI.DrawTexture(new Rect(boardRect.x + boardRect.width * 0.46f, boardRect.y + boardRect.height * 0.38f, boardRect.width * 0.3f, boardRect.width * 0.1f), VolumeBars[Mathf.FloorToInt(LevelFactory.MusicVolume / 20)], ScaleMode.StretchToFill, true);

        if (LevelFactory.SoundVolume == 0)
        {
            GUI.DrawTexture(new Rect(boardRect.x + boardRect.width * 0.10f, boardRect.y + boardRect.height * 0.20f, boardRect.width * 0.14f, boardRect.width * 0.14f), MuteIcon, ScaleMode.ScaleToFit, true);
        }
        if (LevelFactory.MusicVolume == 0)
        {
            GUI.DrawTexture(new Rect(boardRect.x + boardRect.width * 0.10f, boardRect.y + boardRect.height * 0.36f, boardRect.width * 0.14f, boardRect.width * 0.14f), MuteIcon, ScaleMode.ScaleToFit, true);
        }
        // The overlay adds a second gray layer and a smaller board set 5% of the screen height
        // below centre. The return at the end skips the main panel's buttons so no click reaches
        // them underneath.
        if (showConfirmLogout)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), GrayBackground, ScaleMode.StretchToFill, true);

            float confirmBoardWidth = Screen.width * 0.7f;
            float confirmBoardHeight = confirmBoardWidth * ConfirmLogout.height / ConfirmLogout.width;

            Rect confirmBoardRect = new Rect((Screen.width - confirmBoardWidth) / 2, (Screen.height - confirmBoardHeight) / 2 + Screen.height * 0.05f, confirmBoardWidth, confirmBoardHeight);
            GUI.DrawTexture(confirmBoardRect, ConfirmLogout, ScaleMode.StretchToFill, true);

            float btnWidth = confirmBoardWidth * 0.2f;
            // The left button cancels and only hides the overlay.
            if (GUI.Button(new Rect(confirmBoardRect.x + confirmBoardRect.width * 0.25f, confirmBoardRect.y + confirmBoardRect.height * 0.65f, btnWidth, btnWidth), string.Empty, text))
            {
                showConfirmLogout = false;
                SoundManager.current.PlayClickSound();
            }
            // The right button logs out through MenuGui.current, hides the overlay and closes
            // settings.
            if (GUI.Button(new Rect(confirmBoardRect.x + confirmBoardRect.width * 0.54f, confirmBoardRect.y + confirmBoardRect.height * 0.65f, btnWidth, btnWidth), string.Empty, text))
            {
                SoundManager.current.PlayClickSound();
                MenuGui.current.LogoutFacebook();
                showConfirmLogout = false;
                CloseSettings();
            }
            return;
        }


        // The close button covers the lower middle of the board art.
        if(GUI.Button(new Rect(boardRect.x + boardRect.width * 0.32f, boardRect.y + boardRect.height * 0.76f, boardRect.width * 0.37f, boardRect.height * 0.17f), string.Empty, text))
        {
            CloseSettings();
        }


        Rect buttonFacebookRect = new Rect(boardRect.x + boardRect.width * 0.25f, boardRect.y + boardRect.height * 0.55f, boardRect.width * 0.5f, boardRect.width * 0.14f);
        // When logged in, the logout art is drawn and its button opens the confirmation overlay.
        // Otherwise the connect art is drawn with a button that plays the click sound.
        if (SocialConnect.getInstance().IsLoggedIn())
        {
            GUI.DrawTexture(buttonFacebookRect, FacebookLogout, ScaleMode.StretchToFill, true);
            
            if(GUI.Button(buttonFacebookRect, string.Empty, text))
            {
                showConfirmLogout = true;
                SoundManager.current.PlayClickSound();
            }

        }
        else
        {
            GUI.DrawTexture(buttonFacebookRect, FacebookConnect, ScaleMode.StretchToFill, true);
            if (GUI.Button(buttonFacebookRect, string.Empty, text))
            {
                SoundManager.current.PlayClickSound();
            }
        }


		// The left button lowers sound volume and the right one raises it, by 20 each press and
		// clamped to 0..100, then saves. A press down at 0 stays at 0, and a press up at 100 stays
		// at 100.
		if (GUI.Button (new Rect (boardRect.x + boardRect.width * 0.30f, boardRect.y + boardRect.height * 0.19f, boardRect.width * 0.16f, boardRect.width * 0.16f), string.Empty, text)) {
            LevelFactory.SoundVolume -= 20;
			if(LevelFactory.SoundVolume < 0)
                LevelFactory.SoundVolume = 0;
			SoundManager.current.PlayClickSound();
			LevelFactory.SaveData();
			
		}
		if (GUI.Button(new Rect(boardRect.x + boardRect.width * 0.78f, boardRect.y + boardRect.height * 0.19f, boardRect.width * 0.16f, boardRect.width * 0.16f), string.Empty, text)) { 
			LevelFactory.SoundVolume += 20;
			if(LevelFactory.SoundVolume > 100)
				LevelFactory.SoundVolume = 100;
			SoundManager.current.PlayClickSound();
			LevelFactory.SaveData();
		}

		// Music volume works the same way as sound volume, with its buttons on the lower row.
		if (GUI.Button(new Rect(boardRect.x + boardRect.width * 0.30f, boardRect.y + boardRect.height * 0.36f, boardRect.width * 0.16f, boardRect.width * 0.16f), string.Empty, text)){
			LevelFactory.MusicVolume -= 20;
			if(LevelFactory.MusicVolume < 0)
                LevelFactory.MusicVolume = 0;
			SoundManager.current.PlayClickSound();
			LevelFactory.SaveData();
		}
		if (GUI.Button(new Rect(boardRect.x + boardRect.width * 0.78f, boardRect.y + boardRect.height * 0.36f, boardRect.width * 0.16f, boardRect.width * 0.16f), string.Empty, text)){							 
			LevelFactory.MusicVolume += 20;
			if(LevelFactory.MusicVolume > 100)
				LevelFactory.MusicVolume = 100;
			SoundManager.current.PlayClickSound();  
			LevelFactory.SaveData();
		}

	}

	/// <summary>
	/// Called by the back key, the close button and a confirmed logout. The parent menu is
	/// re-enabled only when it is set.
	/// </summary>
	void CloseSettings(){
        SoundManager.current.PlayClickSound();
		if (parentMenu) {
			parentMenu.IsActive = true;
		}
		Destroy (this.gameObject);
	}
}
