/*
 * Pause menu that is shown while the shared GameManager reports Paused. OnGUI draws a full-screen
 * background with three invisible buttons for resume, retry and exit. Resume and retry update the
 * manager, release the background and destroy this object. Exit and the Android or WP8 back key
 * run onExitClick, which returns to the LevelMap scene after half a second.
 */
using UnityEngine;
using System;
using System.Collections;

public class GuiPause : MonoBehaviour {

    private Texture Background;

    private GameManager manager;
    private bool IsExiting;

    void Awake()
    {
        manager = GameManager.getInstance();        
    }

	void Start () {
        // The background is loaded in Start, and OnGUI checks it for null before drawing it.
        Background = Resources.Load("GamePlay/PauseBackground") as Texture;
    }

	void Update () {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
        {
            if (manager.GameStatus == GameManager.GameStatusList.Paused && Input.GetKeyDown(KeyCode.Escape))
            {
                StartCoroutine(onExitClick());
            }
        } 
	}

    void OnGUI()
    {
        if (manager.GameStatus == GameManager.GameStatusList.Paused)
        {
            // Depth 10 draws the menu above GUI with higher depth values, such as the objectives
            // board at 11.
            GUI.depth = 10;
            float totalWidth = Screen.width;
            float totalHeight = Screen.height;
            GUIStyle text = new GUIStyle();
            if(Background != null)
                GUI.DrawTexture(new Rect(0, 0, totalWidth, totalHeight), Background, ScaleMode.StretchToFill, true);

            // RESUME
            if (GUI.Button(new Rect(totalWidth * 0.28f, totalHeight * 0.10f, totalWidth * 0.45f, totalHeight * 0.14f), string.Empty, text))
            {
                SoundManager.current.PlayClickSound();
                manager.GameStatus = GameManager.GameStatusList.Ready;
                CleanUp();
                Destroy(this.gameObject);

            }

            // RETRY
            if (GUI.Button(new Rect(totalWidth * 0.28f, totalHeight * 0.29f, totalWidth * 0.45f, totalHeight * 0.14f), string.Empty, text))
            {
                // Before retrying, stats are submitted for the abandoned attempt with zeros and
                // false, along with the floored time limit and the move count.
                SocialConnect.getInstance().SubmitStats(manager.getLevel().getLevel(), 0, 0, false, Mathf.FloorToInt(manager.getLevel().getTimeLimit()), manager.getLevel().getMoves());
                SoundManager.current.PlayClickSound();
                manager.Retry();
                CleanUp();
                Destroy(this.gameObject);
            }

            // EXIT
            if (GUI.Button(new Rect(totalWidth * 0.28f, totalHeight * 0.48f, totalWidth * 0.45f, totalHeight * 0.14f), string.Empty, text))
            {
                StartCoroutine(onExitClick());
            }           
        }
    }

    void CleanUp()
    {
        Resources.UnloadAsset(Background);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    IEnumerator onExitClick()
    {
        // IsExiting stops repeated back presses or exit clicks from starting another scene load.
        if (IsExiting)
            yield break;
        IsExiting = true;
        SoundManager.current.PlayClickSound();
        CleanUp();
        yield return new WaitForSeconds(0.5f);
        manager.Kill();
        Application.LoadLevel("LevelMap");
        yield break;
    }
}
