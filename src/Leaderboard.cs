using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Leaderboard screen: loads the board SocialConnect posts scores to and lists its best entries.
/// Closing destroys it; MenuGui waits for that to enable its buttons again.
/// </summary>
public class Leaderboard : MonoBehaviour {

	public MenuGui parentMenu;
	public Texture GrayBackground;
	public Font font;

	private Texture Board;

	/// <summary>
	/// One entry per row: rank, name, score, stars, level.
	/// </summary>
	private List<string[]> entries = new List<string[]>();
	private bool isLoading = true;
	private bool loadFailed = false;
	private int maxRows = 10;

	void Start () {
		Board = Resources.Load("GamePlay/leaderboard") as Texture;
		StartCoroutine(LoadBoard());
	}

	/// <summary>
	/// The server answers ac=load with one line per entry, best first:
	/// rank, name, score, stars and level separated by tabs.
	/// </summary>
	IEnumerator LoadBoard() {
		SocialConnect social = SocialConnect.getInstance();

		WWWForm form = new WWWForm();
		form.AddField("token", social.GetAccessToken());

		WWW www = new WWW(social.LeaderBoardURL + "?lb=" + social.leaderboardId + "&ac=load", form);
		yield return www;

		if (string.IsNullOrEmpty(www.error)) {
			string[] lines = www.text.Split('\n');
			for (int i = 0; i < lines.Length; i++) {
				string[] fields = lines[i].Trim().Split('\t');
				if (fields.Length >= 5) {
					entries.Add(fields);
				}
			}
		} else {
			loadFailed = true;
		}
		www.Dispose();

		isLoading = false;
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

		GUI.Label(new Rect(boardRect.x, boardRect.y + h * 0.02f, w, h * 0.08f), "Leaderboard", text);

		text.fontSize = Util.getFontSize(Util.FontSizeMode.Medium);
		Rect messageRect = new Rect(boardRect.x, boardRect.y + h * 0.4f, w, h * 0.2f);

		if (isLoading) {
			GUI.Label(messageRect, "Loading...", text);
		} else if (loadFailed) {
			GUI.Label(messageRect, "Could not load the leaderboard", text);
		} else if (entries.Count == 0) {
			GUI.Label(messageRect, "No scores yet", text);
		} else {
			float rowHeight = h * 0.8f / (maxRows + 1);
			text.fontSize = Util.getFontSize(Util.FontSizeMode.Small);

			DrawRow(boardRect, boardRect.y + h * 0.12f, rowHeight, new string[] { "#", "Player", "Score", "Stars", "Level" }, text);

			for (int i = 0; i < entries.Count && i < maxRows; i++) {
				DrawRow(boardRect, boardRect.y + h * 0.12f + (i + 1) * rowHeight, rowHeight, entries[i], text);
			}
		}

		// An invisible button over the close mark at the board's top-right corner.
		if(GUI.Button(new Rect(boardRect.x + w * 0.85f, boardRect.y, w * 0.15f, w * 0.15f), string.Empty, new GUIStyle())) {
			CloseThis();
		}
	}

	/// <summary>
	/// Rank, name, score, stars and level in columns of 8, 42, 20, 13 and 13% of the board's inner
	/// width.
	/// </summary>
	private void DrawRow(Rect boardRect, float y, float rowHeight, string[] fields, GUIStyle text) {
		float[] columns = { 0.08f, 0.42f, 0.2f, 0.13f, 0.13f };
		float x = boardRect.x + boardRect.width * 0.02f;

		for (int i = 0; i < columns.Length; i++) {
			float columnWidth = boardRect.width * 0.96f * columns[i];
			text.alignment = i == 1 ? TextAnchor.MiddleLeft : TextAnchor.MiddleCenter;
			GUI.Label(new Rect(x, y, columnWidth, rowHeight), fields[i], text);
			x += columnWidth;
		}
	}

	private void CloseThis() {

		SoundManager.current.PlayClickSound();

		Resources.UnloadAsset(Board);
		Resources.UnloadUnusedAssets();

		Destroy(gameObject);
	}
}
