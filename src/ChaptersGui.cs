using UnityEngine;
using System.Collections;

/// <summary>
/// Chapter screen in immediate-mode GUI: one button per chapter sets LevelFactory.CurrentChapter
/// and opens the level map; back returns to the menu.
/// </summary>
public class ChaptersGui : MonoBehaviour {

	public Texture Background;
	/// <summary>
	/// Button art of chapters 1 to 3, in order.
	/// </summary>
	public Texture[] ChapterTextures;
	public Texture Back;
	public Font font;

	private string[] ChapterNames = { "Green Forest", "Ghost Town", "Blue Ocean" };
	private bool isLoading = false;

	void Update() {

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				StartCoroutine(ExitToMenu());
			}
		}

	}

	void OnGUI () {

		GUI.depth = 1000;

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Background, ScaleMode.StretchToFill, true);

		// No button starts a second load while one is pending.
		if (isLoading) {
			return;
		}

		GUIStyle labelStyle = new GUIStyle();
		labelStyle.font = font;
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = Color.white;
		labelStyle.fontSize = Util.getFontSize(Util.FontSizeMode.Bigger);

		// Three buttons of 70% of screen width stacked below the top fifth, each 20% of screen
		// height with a 5% gap.
		for (int i = 0; i < ChapterNames.Length; i++) {
			Rect rect = new Rect(Screen.width * 0.15f, Screen.height * (0.2f + i * 0.25f), Screen.width * 0.7f, Screen.height * 0.2f);

			GUI.DrawTexture(rect, ChapterTextures[i], ScaleMode.ScaleToFit, true);

			if (GUI.Button(rect, ChapterNames[i], labelStyle)) {
				StartCoroutine(OpenChapter(i + 1));
			}
		}

		// The back arrow sits at the top-left corner, where the level map has its back button.
		Rect backRect = new Rect(0, 0, Screen.width * 0.2f, Screen.height * 0.12f);
		GUI.DrawTexture(backRect, Back, ScaleMode.ScaleToFit, true);

		if (GUI.Button(backRect, string.Empty, new GUIStyle())) {
			StartCoroutine(ExitToMenu());
		}
	}

	private IEnumerator OpenChapter(int chapter) {

		if (isLoading) {
			yield break;
		}

		isLoading = true;

		SoundManager.current.PlayClickSound();

		// The short wait lets the click sound play before the scene loads.
		yield return new WaitForSeconds(0.5f);

		LevelFactory.CurrentChapter = chapter;

		Application.LoadLevel("LevelMap");
	}

	private IEnumerator ExitToMenu() {

		if (isLoading) {
			yield break;
		}

		isLoading = true;

		SoundManager.current.PlayClickSound();

		yield return new WaitForSeconds(0.5f);

		Application.LoadLevel("Menu");
	}
}
