/*
 * Shows the level's objectives board. Awake builds up to three task lines from the current level's
 * goals, loads a board texture that matches how many were found and starts showObjectives, which
 * drops the board in from above the screen and then grows the task text. OnGUI draws everything at
 * the shared yPosition each frame, with an outlined title and an invisible play button that starts
 * SlideUp, which raises the board, releases its texture and destroys this object. On Android and
 * WP8 the back key runs onExitClick instead, which releases the texture and loads the LevelMap
 * scene. The coroutines and OnGUI share yPosition, taskFontSize and ShowTasks.
 */
using UnityEngine;
using System.Collections;

public class GuiObjectives : MonoBehaviour {

    /// <summary>
    /// Loaded in Awake. OnGUI draws nothing while this is null, which is how both exit paths stop
    /// drawing once they unload it.
    /// </summary>
    private Texture Board;
    public Texture Ruby;
    /// <summary>
    /// The board is 80% of the screen width, keeps the texture's aspect ratio and is centred
    /// horizontally.
    /// </summary>
    private float boardWidth, boardHeight, boardLeft;
    /// <summary>
    /// Top edge of the board in screen pixels. It starts at -Screen.height, fully above the screen,
    /// and is moved by showObjectives and SlideUp while OnGUI reads it each frame.
    /// </summary>
    private float yPosition;
    public Font font;
    /// <summary>
    /// When false, SlideUp does nothing, so the play button cannot close the board.
    /// </summary>
    public bool IsActive = true;
    /// <summary>
    /// The board moves boardHeight / 30 pixels per frame in either direction. For example, a 600 px
    /// tall board moves 20 px a frame.
    /// </summary>
    private const float dropFrames = 30;

    private GameManager manager;
    /// <summary>
    /// Number of filled task slots, 1 to 3. It picks the board texture in Awake and the layout
    /// branch in OnGUI.
    /// </summary>
    private int taskCount = 1;
    /// <summary>
    /// Animated task font size, raised from 1 to the Medium size after the drop. It is floored when
    /// applied to the style.
    /// </summary>
    private float taskFontSize = 1;
    /// <summary>
    /// Stays false during the drop, so task text appears only after the board has landed.
    /// </summary>
    private bool ShowTasks;
    /// <summary>
    /// Re-entry guards, IsExiting for onExitClick and isClosing for SlideUp, so repeated presses
    /// start only one exit or slide.
    /// </summary>
    private bool IsExiting, isClosing;

    // Objectives
    private string task1 = string.Empty;
    private string task2 = string.Empty;
    private string task3 = string.Empty;

	/// <summary>
	/// Handles the back key only on Android and WP8. Every press starts onExitClick, which ignores
	/// all presses after the first.
	/// </summary>
	void Update () {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                StartCoroutine(onExitClick());
            }
        } 
	}

    /// <summary>
    /// Goals are checked in a fixed order: score, cherries, puzzle, blocks, vegetables, spiders,
    /// witches, ghosts, fish, seahorses, crabs and pufferfish. Each goal found takes the first
    /// empty slot, and any goal after the third is dropped. The board is then sized and placed
    /// above the screen before the drop starts.
    /// </summary>
    void Awake()
    {
        manager = GameManager.getInstance();
        if (manager.getLevel().IsScoreObjective())
        {
            task1 = "Target Score: " + manager.getLevel().getScoreGoal();
        }
        if (manager.getLevel().GetCherriesCount() > 0)
        {
            // At this point only the score check can have filled task1, so two slots are enough
            // here.
            if (task1 == string.Empty)
            {
                task1 = "Save cherries";
            }
            else
                task2 = "Save cherries";
        }
        // Any index above -1 adds the puzzle goal.
        if (manager.getLevel().GetPuzzleIndex() > -1)
        {
            if (task1 == string.Empty)
            {
                task1 = "Resolve The Puzzle";
            }
            else if (task2 == string.Empty)
                task2 = "Resolve The Puzzle";
            else if (task3 == string.Empty)
                task3 = "Resolve The Puzzle";
        }
        // A level with blocks, fans or both gets the single Clear All Blocks goal.
        if (manager.getLevel().getTotalBlocks() > 0 || manager.getLevel().GetFanCount() > 0)
        {
            if (task1 == string.Empty)
            {
                task1 = "Clear All Blocks";
            }
            else if (task2 == string.Empty)
                task2 = "Clear All Blocks";
            else if (task3 == string.Empty)
                task3 = "Clear All Blocks";
        }
        if (manager.getLevel().GetMaxVegetables() > 0)
        {
            string t = "Collect 1 Vegetable";
            // One vegetable uses the fixed singular text. Otherwise the count is shown, so 4 gives
            // "Collect 4 Vegetables".
            if (manager.getLevel().GetMaxVegetables() > 1)
                t = "Collect " + manager.getLevel().GetMaxVegetables() + " Vegetables";


            if (task1 == string.Empty)
            {
                task1 = t;
            }
            else if (task2 == string.Empty)
                task2 = t;
            else if (task3 == string.Empty)
                task3 = t;
        }

        // The map counts for these four item codes are summed into one goal. A total of 1 gives
        // the singular text, and 2 or more gives the plural.
        int spiderCount = manager.getLevel().getItemCountInMap(52) +
                            manager.getLevel().getItemCountInMap(55) +
                            manager.getLevel().getItemCountInMap(56) +
                            manager.getLevel().getItemCountInMap(57);
        if (spiderCount > 0)
        {
            string t = "Zap The Spider";
            if (spiderCount > 1)
                t = "Zap Spiders";


            if (task1 == string.Empty)
            {
                task1 = t;
            }
            else if (task2 == string.Empty)
                task2 = t;
            else if (task3 == string.Empty)
                task3 = t;
        }

        // The two item codes are summed the same way, with singular text for one witch and plural
        // text for more.
        int witchCount = manager.getLevel().getItemCountInMap(59) +
                         manager.getLevel().getItemCountInMap(60);
        if (witchCount > 0)
        {
            string t = "Defeat The Witch";
            if (witchCount > 1)
                t = "Defeat Witches";


            if (task1 == string.Empty)
            {
                task1 = t;
            }
            else if (task2 == string.Empty)
                task2 = t;
            else if (task3 == string.Empty)
                task3 = t;
        }

        // The three item codes are summed, with singular text for one ghost and plural text for
        // more.
        int ghostCount = manager.getLevel().getItemCountInMap(58) +
                            manager.getLevel().getItemCountInMap(61) +
                            manager.getLevel().getItemCountInMap(62);
        if (ghostCount > 0)
        {
            string t = "Banish The Ghost";
            if (ghostCount > 1)
                t = "Banish Ghosts";


            if (task1 == string.Empty)
            {
                task1 = t;
            }
            else if (task2 == string.Empty)
                task2 = t;
            else if (task3 == string.Empty)
                task3 = t;
        }

        if (manager.getLevel().GetLevelTargetFish() > 0)
        {
            // This goal has no singular form, so a target of 1 reads "Catch 1 Fish".
            string t = "Catch "+manager.getLevel().GetLevelTargetFish()+" Fish";


            if (task1 == string.Empty)
            {
                task1 = t;
            }
            else if (task2 == string.Empty)
                task2 = t;
            else if (task3 == string.Empty)
                task3 = t;
        }

        // This goal is based on a single item code, with the plural text used from 2 upward.
        int seahorseCount = manager.getLevel().getItemCountInMap(67);
        if (seahorseCount > 0)
        {
            string t = "Stop the Seahorse";
            if (seahorseCount > 1)
                t = "Stop Seahorses";


            if (task1 == string.Empty)
            {
                task1 = t;
            }
            else if (task2 == string.Empty)
                task2 = t;
            else if (task3 == string.Empty)
                task3 = t;
        }

        int crabCount = manager.getLevel().getItemCountInMap(69);
        if (crabCount > 0)
        {
            string t = "Hunt the Crab";
            if (crabCount > 1)
                t = "Hunt Crabs";


            if (task1 == string.Empty)
            {
                task1 = t;
            }
            else if (task2 == string.Empty)
                task2 = t;
            else if (task3 == string.Empty)
                task3 = t;
        }

        // The two item codes are summed, with the plural text used from 2 upward.
        int pufferCount = manager.getLevel().getItemCountInMap(70) + manager.getLevel().getItemCountInMap(71);
        if (pufferCount > 0)
        {
            string t = "Hunt the Pufferfish";
            if (pufferCount > 1)
                t = "Hunt Pufferfish";


            if (task1 == string.Empty)
            {
                task1 = t;
            }
            else if (task2 == string.Empty)
                task2 = t;
            else if (task3 == string.Empty)
                task3 = t;
        }

        // Slots fill in order, so a filled task2 means task1 is filled too. With no goals at all,
        // taskCount stays 1 and task1 stays empty.
        if(task1 != string.Empty && task2 != string.Empty)
        {
            taskCount = 2;
        }
        if(task1 != string.Empty && task2 != string.Empty && task3 != string.Empty)
        {
            taskCount = 3;
        }

        // Each task count has its own board art, and the default branch covers a single task.
        switch(taskCount)
        {
            case 2:
                Board = Resources.Load("GamePlay/objectives") as Texture;
                break;
            case 3:
                Board = Resources.Load("GamePlay/objectives3") as Texture;
                break;
            default:
                Board = Resources.Load("GamePlay/Objective") as Texture;
                break;
        }
        
        
        boardWidth = Screen.width * 0.8f;
        // The aspect ratio is kept. For example, a 500x400 texture on a 1000 px wide screen gives
        // boardWidth 800, boardHeight 640 and boardLeft 100.
        boardHeight = Board.height * boardWidth / Board.width;
        boardLeft = (Screen.width - boardWidth) / 2;
        // Starting a full screen height up guarantees the drop begins off screen whatever the
        // board height.
        yPosition = -Screen.height;
        StartCoroutine(showObjectives());
    }

    /// <summary>
    /// Redraws the board at yPosition on every GUI event, so the title, text and button all follow
    /// the slide animations. The three taskCount branches run the same steps and differ only in the
    /// fractions of boardHeight that place the text, title and button.
    /// </summary>
    void OnGUI()
    {
        if(Board == null)
            return;
        // GUI with a lower depth draws on top, so the pause menu at depth 10 covers this board.
        GUI.depth = 11;
        GUI.DrawTexture(new Rect(boardLeft, yPosition, boardWidth, boardHeight), Board, ScaleMode.StretchToFill, true);
        // Level 0 is treated as challenge mode. The title changes, and task1 is overwritten on
        // every call whatever Awake put there.
        string title = "Level: " + manager.getLevel().getLevel();
        if (manager.getLevel().getLevel() == 0)
        {
            title = "Challenge Mode";
            task1 = "Aim for higher score!";
        }
        // A new style is built on every call. Its fontSize and textColor are changed between
        // labels, so the order of the assignments below decides how each label looks.
        GUIStyle text = new GUIStyle();
        text.normal.textColor = Color.black;
        text.font = font;
        text.alignment = TextAnchor.MiddleCenter;
        
        // Title area as fractions of the board. The one-task layout uses it as is, and the other
        // layouts change only its y.
        Rect titleRect = new Rect(boardLeft + boardWidth * 0.13f, yPosition + boardHeight * 0.22f, boardWidth * 0.77f, boardHeight * 0.2f);
        if(taskCount == 1)
        {
            if (ShowTasks)
            {
                text.fontSize = Mathf.FloorToInt(taskFontSize);
                // In the one-task layout the task sits 0.18 board heights below the title.
                GUI.Label(new Rect(titleRect.x, titleRect.y + boardHeight * 0.18f, titleRect.width, titleRect.height), task1, text);
            }
            text.fontSize = Util.getFontSize(Util.FontSizeMode.Bigger);
            // Outline effect: the title is drawn in white at offsets of 1 and 2 px in both
            // diagonal directions, then in black on top at the exact rect.
            text.normal.textColor = Color.white;
            GUI.Label(new Rect(titleRect.x + 1,titleRect.y + 1,titleRect.width,titleRect.height), title, text);
            GUI.Label(new Rect(titleRect.x + 2, titleRect.y + 2, titleRect.width, titleRect.height), title, text);
            GUI.Label(new Rect(titleRect.x - 1, titleRect.y - 1, titleRect.width, titleRect.height), title, text);
            GUI.Label(new Rect(titleRect.x - 2, titleRect.y - 2, titleRect.width, titleRect.height), title, text);
            text.normal.textColor = Color.black;
            GUI.Label(titleRect,title,text);
            // The button has empty text and uses the label style, so it is invisible and only the
            // play area in the board art shows where to tap.
            Rect btnPlayRect = new Rect(boardLeft + boardWidth * 0.24f, yPosition + boardHeight * 0.80f, boardWidth * 0.56f, boardHeight * 0.18f);
            if (GUI.Button(btnPlayRect, string.Empty, text))
            {
                // SlideUp ignores the click if the board is already closing or IsActive is false.
                StartCoroutine(SlideUp());
            }
        }
        
        if(taskCount == 2)
        {
            if (ShowTasks)
            {
                text.fontSize = Mathf.FloorToInt(taskFontSize);
                GUI.Label(new Rect(boardLeft + boardWidth * 0.13f, yPosition + boardHeight * 0.29f, boardWidth * 0.77f, boardHeight * 0.2f), task1, text);
                GUI.Label(new Rect(boardLeft + boardWidth * 0.13f, yPosition + boardHeight * 0.46f, boardWidth * 0.77f, boardHeight * 0.2f), task2, text);
            }
            // The two-task art places the title higher, at 0.15 of the board height.
            titleRect.y = yPosition + boardHeight * 0.15f;
            text.fontSize = Util.getFontSize(Util.FontSizeMode.Bigger);
            text.normal.textColor = Color.white;
            GUI.Label(new Rect(titleRect.x + 1, titleRect.y + 1, titleRect.width, titleRect.height), title, text);
            GUI.Label(new Rect(titleRect.x + 2, titleRect.y + 2, titleRect.width, titleRect.height), title, text);
            GUI.Label(new Rect(titleRect.x - 1, titleRect.y - 1, titleRect.width, titleRect.height), title, text);
            GUI.Label(new Rect(titleRect.x - 2, titleRect.y - 2, titleRect.width, titleRect.height), title, text);
            text.normal.textColor = Color.black;
            GUI.Label(titleRect, title, text);
            Rect btnPlayRect = new Rect(boardLeft + boardWidth * 0.25f, yPosition + boardHeight * 0.82f, boardWidth * 0.55f, boardHeight * 0.17f);
            if (GUI.Button(btnPlayRect, string.Empty, text))
            {
                StartCoroutine(SlideUp());
            }
            
        }

        if (taskCount == 3)
        {
            if (ShowTasks)
            {
                text.fontSize = Mathf.FloorToInt(taskFontSize);
                GUI.Label(new Rect(boardLeft + boardWidth * 0.13f, yPosition + boardHeight * 0.27f, boardWidth * 0.77f, boardHeight * 0.2f), task1, text);
                GUI.Label(new Rect(boardLeft + boardWidth * 0.13f, yPosition + boardHeight * 0.42f, boardWidth * 0.77f, boardHeight * 0.2f), task2, text);
                GUI.Label(new Rect(boardLeft + boardWidth * 0.13f, yPosition + boardHeight * 0.56f, boardWidth * 0.77f, boardHeight * 0.2f), task3, text);
            }
            titleRect.y = yPosition + boardHeight * 0.20f;

            text.fontSize = Util.getFontSize(Util.FontSizeMode.Bigger);
            // Together with the line above, the title ends up at 0.20 - 0.05 = 0.15 of the board
            // height.
            titleRect.y -= boardHeight * 0.05f;
            text.normal.textColor = Color.white;
            GUI.Label(new Rect(titleRect.x + 1, titleRect.y + 1, titleRect.width, titleRect.height), title, text);
            GUI.Label(new Rect(titleRect.x + 2, titleRect.y + 2, titleRect.width, titleRect.height), title, text);
            GUI.Label(new Rect(titleRect.x - 1, titleRect.y - 1, titleRect.width, titleRect.height), title, text);
            GUI.Label(new Rect(titleRect.x - 2, titleRect.y - 2, titleRect.width, titleRect.height), title, text);

            text.normal.textColor = Color.black;
            GUI.Label(titleRect, title, text);
            Rect btnPlayRect = new Rect(boardLeft + boardWidth * 0.24f, yPosition + boardHeight * 0.82f, boardWidth * 0.54f, boardHeight * 0.17f);
            if (GUI.Button(btnPlayRect, string.Empty, text))
            {
                StartCoroutine(SlideUp());
            }

        }        
    }
    /// <summary>
    /// Plays the drop sound and moves the board down until its top reaches 0. For example, a 640 px
    /// board starting at -1280 moves about 21.3 px a frame and lands after 60 frames.
    /// </summary>
    IEnumerator showObjectives()
    {
        SoundManager.current.PlayBoardDropSound();
        while (yPosition < 0)
        {
            yPosition += boardHeight / dropFrames;
            yield return null;
        }
        // The last step can overshoot past 0, so the position is snapped back to 0.
        yPosition = 0;

        // Once the board has landed, the tasks are revealed starting from size 1.
        taskFontSize = 1;
        ShowTasks = true;
        yield return new WaitForSeconds(0.01f);
        int maxFontSize = Util.getFontSize(Util.FontSizeMode.Medium);

        while (taskFontSize < maxFontSize)
        {
            // Screen.width / 5 uses integer division, and the growth scales with frame time. A
            // 1080 px wide screen grows the font by 216 points a second, and the last step is
            // clamped to the Medium size.
            float newValue = taskFontSize + Screen.width / 5 * Time.deltaTime;
            
            if (newValue > maxFontSize)
                newValue = maxFontSize;
            taskFontSize = newValue;
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Moves the board up at the drop speed until it is a full screen height above the top. It then
    /// unloads the texture, releases unused assets, forces a garbage collection and destroys this
    /// game object.
    /// </summary>
    IEnumerator SlideUp()
    {
        // isClosing makes further clicks during the slide do nothing.
        if (!isClosing && IsActive)
        {
            isClosing = true;
            SoundManager.current.PlayClickSound();
            while (yPosition > - Screen.height)
            {
                yPosition -= boardHeight / dropFrames;
                yield return null;
            }
            // Board is set to null right after unloading so that OnGUI stops drawing it before the
            // object is destroyed.
            Resources.UnloadAsset(Board);
            Board = null;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            Destroy(this.gameObject);
        }
        yield return null;

    }
    /// <summary>
    /// IsExiting guards against repeated back presses starting more loads. The half-second wait
    /// lets the click sound play before the scene changes.
    /// </summary>
    IEnumerator onExitClick()
    {
        if (IsExiting)
            yield break;
        IsExiting = true;
        SoundManager.current.PlayClickSound();
        // The texture is released before the wait, so OnGUI draws nothing during the half second
        // before the scene changes.
        Resources.UnloadAsset(Board);
        Board = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        yield return new WaitForSeconds(0.5f);
        manager.Kill();
        Application.LoadLevel("LevelMap");
        yield break;
    }
}
