using UnityEngine;

/// <summary>
/// In-game achievements screen: every achievement's icon, name and progress on one board, in
/// Achievements' own order. Closing it hands the menu back its input and destroys the screen.
/// </summary>
public class GuiAchivements : MonoBehaviour {

	public MenuGui parentMenu;
	public Texture GrayBackground;
	public Font font;

	private Texture Board;
	private Texture LockedIcon;
	private Texture[] Icons;

	void Start () {
		Board = Resources.Load("GamePlay/achievements") as Texture;
		LockedIcon = Resources.Load("Achievements/Locked") as Texture;

		// Unlocked achievements (progress 100) show their own icon, the rest the lock.
		Achievements achievements = Achievements.getInstance();
		Icons = new Texture[achievements.AchivementKeys.Length];
		for (int i = 0; i < Icons.Length; i++) {
			string key = achievements.AchivementKeys[i];
			Icons[i] = LockedIcon;
			if (achievements.GetAchivementStatus(key) >= 100f) {
				Icons[i] = Resources.Load("Achievements/" + key + "Unlocked") as Texture;
			}
		}
	}

	void Update() {

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				CloseThis();
			}
		}

	}

	void OnGUI () {

		// Start has not run yet on the first frame.
		if (Board == null) {
			return;
		}

		GUI.depth = 0;

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), GrayBackground, ScaleMode.StretchToFill, true);

		// The board is 96% of screen width, centred, with height from the texture's aspect ratio;
		// rows and buttons are fractions of it.
		float w = Screen.width * 0.96f;
		float h = Board.height * w / Board.width;
		Rect boardRect = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h);

		GUI.DrawTexture(boardRect, Board, ScaleMode.StretchToFill, true);

		GUIStyle text = new GUIStyle();
		text.font = font;
		text.normal.textColor = Color.black;
		text.alignment = TextAnchor.MiddleCenter;
		text.fontSize = Util.getFontSize(Util.FontSizeMode.Bigger);

		GUI.Label(new Rect(boardRect.x, boardRect.y + h * 0.02f, w, h * 0.08f), "Achievements", text);

		Achievements achievements = Achievements.getInstance();
		float rowHeight = h * 0.85f / Icons.Length;
		text.fontSize = Util.getFontSize(Util.FontSizeMode.Small);

		for (int i = 0; i < Icons.Length; i++) {
			float y = boardRect.y + h * 0.12f + i * rowHeight;

			GUI.DrawTexture(new Rect(boardRect.x + w * 0.06f, y, rowHeight * 0.9f, rowHeight * 0.9f), Icons[i], ScaleMode.ScaleToFit, true);

			text.alignment = TextAnchor.MiddleLeft;
			GUI.Label(new Rect(boardRect.x + w * 0.06f + rowHeight, y, w * 0.55f, rowHeight), achievements.AchivementNames[i], text);

			text.alignment = TextAnchor.MiddleRight;
			GUI.Label(new Rect(boardRect.x + w * 0.65f, y, w * 0.27f, rowHeight), Mathf.FloorToInt(achievements.GetAchivementStatus(achievements.AchivementKeys[i])) + "%", text);
		}

		// An invisible button over the close mark at the board's top-right corner.
		if(GUI.Button(new Rect(boardRect.x + w * 0.85f, boardRect.y, w * 0.15f, w * 0.15f), string.Empty, new GUIStyle())) {
			CloseThis();
		}
	}

	private void CloseThis() {

		SoundManager.current.PlayClickSound();

		// Achievements.ShowAchivements cleared the menu's IsActive when it opened this screen.
		if (parentMenu != null) {
			parentMenu.IsActive = true;
		}

		Resources.UnloadAsset(Board);
		Resources.UnloadUnusedAssets();

		Destroy(gameObject);
	}
}
