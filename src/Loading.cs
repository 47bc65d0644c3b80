using UnityEngine;

/// <summary>
/// Loading screen of a scene: hidden until Show, then drawn over everything until the scene
/// changes and takes this object with it.
/// </summary>
public class Loading : MonoBehaviour
{
	public Texture Background;
	public Font font;

	private bool isShown = false;

	private static Loading instance = null;

	void Awake()
	{
		instance = this;
	}

	void OnGUI()
	{
		if (!isShown) {
			return;
		}

		// Lower depth draws on top, so this covers the map (1000) and the pop-ups (0).
		GUI.depth = -10;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Background, ScaleMode.StretchToFill, true);

		GUIStyle labelStyle = new GUIStyle();
		labelStyle.font = font;
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = Color.white;
		labelStyle.fontSize = Util.getFontSize(Util.FontSizeMode.Bigger);

		GUI.Label(new Rect(0, Screen.height * 0.45f, Screen.width, Screen.height * 0.1f), "Loading...", labelStyle);
	}

	public void Show()
	{
		isShown = true;
	}

	/// <summary>
	/// The current scene's loading screen, or null where the scene has none (a destroyed one
	/// compares equal to null).
	/// </summary>
	public static Loading getInstance()
	{
		return instance;
	}
}
