/*
 * Shows a chapter's levels as a paged grid of four columns by five rows that slides in from the
 * right and flips sideways between pages, with tappable cells that start a level. Awake works out
 * page counts, layout sizes and the starting page from LevelFactory, then starts SlideIn. OnGUI
 * redraws everything on each pass from the shared fields and moves xPosition while slideDirection
 * is nonzero. The coroutines SlideIn, NextPage and PreviousPage set slideDirection, wait for OnGUI
 * to carry xPosition across, then snap it back to zero. isLevelLoading, set by LoadLevel or
 * ExitToMenu, stops the grid drawing and turns away any later load, exit or purchase request.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using AssemblyCSharp;

public class LevelMapGui : MonoBehaviour{

    public Texture GreenForestBackground;
    public Texture GhostTownBackground;
    public Texture BlueOceanBackground;    
    public Texture[] HeaderTextures;
    private Texture Background;
    
    public Texture GrayBackground;
    private Texture UnlockGhostTown;
    private Texture UnlockBlueOcean;
    public Texture Next;
    public Texture Previous;
    public Texture Locked;
    public Texture Level0Star;
    public Texture Level1Star;
    public Texture Level2Star;
    public Texture Level3Star;

    
    /// <summary>
    /// Horizontal offset of the whole grid in pixels: zero at rest, Screen.width when parked off
    /// the right edge, and -Screen.width off the left edge during a flip.
    /// </summary>
    private float xPosition;
    public Font font;
    /// <summary>
    /// Set once a scene change starts and never cleared here, because the scene is replaced; while
    /// true, OnGUI draws only the backgrounds.
    /// </summary>
    private bool isLevelLoading = false;
    /// <summary>
    /// Pixel shift for the page arrows, which Update bounces between about zero and Screen.height /
    /// 50 so the arrows wobble.
    /// </summary>
    private float arrowOffset = 0;
    private float availableHeight;
    private float menuWidth;
    private float menuHeight;
    private float marginTop;
    private float flipSpeed = 500;
    private int itemsPerPage = 20;
    private int pageNumber = 1;
    /// <summary>
    /// -1 moves the grid left, 1 moves it right, and 0 holds it still; the coroutines set it and
    /// OnGUI applies it.
    /// </summary>
    private float slideDirection = 0f;
    private int totalPages = 1;
    private float arrowOffsetStep = 0.001f;
    /// <summary>
    /// Number of levels in the chapters before the current one, added to page-local indexes to get
    /// global level numbers.
    /// </summary>
    private int LevelChapterOffset;

    /// <summary>
    /// Pixels the unlock-effect cell is shrunk by on each axis, kept centred; zero draws it at full
    /// size.
    /// </summary>
    private Vector2 LevelEffectScale = new Vector2 (0, 0);
    /// <summary>
    /// "hide" draws the newly unlocked cell as still locked, "show" draws its stars, and empty
    /// means no effect is running.
    /// </summary>
    private string UnlockEffectPhase = string.Empty;
    
    // Use this for initialization
    void Awake () {

        // Layout is keyed to screen height, and cells are square at one sixth of 70% of that
        // height. With a 1000-pixel height, cells are about 116.7 pixels and marginTop is 322.
        availableHeight = Screen.height * 0.7f;
        menuWidth = availableHeight / 6;
        menuHeight = menuWidth;
        marginTop = availableHeight * 0.46f;
        
        UnlockGhostTown = Resources.Load("GamePlay/unlock-ghost") as Texture;
        
        LevelChapterOffset = LevelFactory.GetLevelChapterOffset();
        
        // Both operands are ints, so the division truncates before CeilToInt sees it and the
        // result is (count - 1) / 20 + 1. For 45 levels that is 44 / 20 = 2, plus 1, giving 3
        // pages; for 40 levels it gives 2.
        totalPages = Mathf.CeilToInt(((LevelFactory.getChapterLevelCount(LevelFactory.CurrentChapter) -1) / itemsPerPage )) + 1;
        
        // A count of zero gives -1 / 20 = 0 and so already one page; this guard catches anything
        // lower.
        if(totalPages < 1) {
            totalPages = 1;
        }
        
        // Opens on the page holding the last unlocked level. With offset 40 and last unlocked 65,
        // (65 - 40 - 1) / 20 = 1, so page 2; the clamp covers a last unlocked level outside this
        // chapter.
        pageNumber = Mathf.CeilToInt (((LevelFactory.getLastUnlockedLevel() - LevelChapterOffset -1) / itemsPerPage)) + 1;
        pageNumber = Mathf.Clamp (pageNumber, 1, totalPages);
        
        // Parks the grid off the right edge so SlideIn can bring it on screen.
        xPosition = Screen.width;      
        
        Background = GreenForestBackground;

        if(LevelFactory.CurrentChapter == 2) {
            Background = GhostTownBackground;            
        }

        if(LevelFactory.CurrentChapter == 3) {
            Background = BlueOceanBackground;
        }
        
		// Two screen widths per second, so any one-width slide takes about half a second; this
		// replaces the field's starting value.
		flipSpeed = Screen.width * 2;

        // MusicVolume is treated as a percentage and mapped to the 0 to 1 range that AudioSource
        // uses.
        GetComponent<AudioSource>().volume = LevelFactory.MusicVolume / 100f;

        StartCoroutine(SlideIn());

    }

    void Update() {

        //will update the arrowOffset up and down
        //Will go from 0 to the (height of the screen / some other factor)
        arrowOffset += arrowOffsetStep * Screen.height;
        // Screen.height / 50 is integer division. On a 1000-pixel screen each frame adds 1 pixel,
        // and the direction flips once the offset passes 20 and again once it drops below 0.
        if(arrowOffset > Screen.height / 50) {
            arrowOffsetStep = -arrowOffsetStep;
        }

        if(arrowOffset < 0) {
            arrowOffsetStep = -arrowOffsetStep;
        }

        // On these platforms the Escape key is the hardware back button.
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
            if (Input.GetKeyDown (KeyCode.Escape)) {
                StartCoroutine(ExitToMenu());
            }
        }

    }
    
    void OnGUI () {
        
        // A higher depth draws behind GUI with a lower one, so overlays using depth 0 appear on
        // top of this map.
        GUI.depth = 1000;
        
        float buttonHeight;
        float buttonWidth;
        
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        
        GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), Background, ScaleMode.StretchToFill, true);
        // The height comes from the first header's aspect ratio stretched to screen width, while
        // the texture drawn is the current chapter's; chapter numbers start at 1.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.width * HeaderTextures[0].height / HeaderTextures[0].width), HeaderTextures[(LevelFactory.CurrentChapter-1)], ScaleMode.StretchToFill, true);
        
        GUIStyle ClearButton = new GUIStyle();
        
        // Once a load has begun only the backgrounds are drawn, so no cell or button can be tapped
        // again.
        if(isLevelLoading) {
            return;
        }
        
        bool isLocked = LevelFactory.IsChapterLocked(LevelFactory.CurrentChapter);
        
        // Invisible hit area over the top-left of the header that returns to the chapter menu; an
        // empty GUIStyle gives the button no visible frame.
        if(GUI.Button(new Rect(0, 0, screenWidth * 0.2f, screenHeight * 0.12f), " ", ClearButton)) {
            StartCoroutine(ExitToMenu());
        }
        
        // Reached only when NextPage goes one page past the last, which only chapter 3's arrow
        // allows.
        if(pageNumber > totalPages) {
            
            GUIStyle InfoLabel = new GUIStyle();
            
            InfoLabel.font = font;
            InfoLabel.alignment = TextAnchor.MiddleCenter;
            InfoLabel.normal.textColor = Color.white; 
            InfoLabel.fontSize = Util.getFontSize(Util.FontSizeMode.Big);
            
            GUI.Label(new Rect(0, 0 , Screen.width, Screen.height), "More Levels Coming Soon...", InfoLabel);
            
        } else {
            
            GUIStyle levelNumberStyle = new GUIStyle();
            
            levelNumberStyle.font = font;
            levelNumberStyle.alignment = TextAnchor.MiddleCenter;
            levelNumberStyle.normal.textColor = Color.white; 
            levelNumberStyle.fontSize = Mathf.FloorToInt(Util.getFontSize(Util.FontSizeMode.Bigger) * 1.2f);
            
            // Rows j run 0 to 4 and columns i run 1 to 4, twenty cells in all, matching
            // itemsPerPage.
            for(int j = 0; j < 5; j++) {            
                for(int i = 1; i <= 4; i++) {
                    
                    // The global level number: column i (1..4) plus four per row plus 20 per
                    // earlier page, then shifted by the chapter offset. Page 2, row 0, column 1
                    // with offset 40 gives 1 + 20 + 40 = 61.
                    int levelNumber = (i + (  j * 4)) + (itemsPerPage * (pageNumber - 1));
                    
                    levelNumber += LevelChapterOffset;

                    // Each column sits 20% of screen width further right, pulled left by 9%, and
                    // row 0 starts one cell height above marginTop. With a 1000-pixel width at
                    // rest, the columns start at x = 110, 310, 510 and 710.
                    Rect cellRect  = new Rect(
                        xPosition + ((i) * screenWidth * 0.2f) - screenWidth * 0.09f, 
                        ((j-1) * menuHeight) + marginTop,
                        menuWidth,
                        menuHeight
                        );
                    
                    // Shrinks the animated cell toward its centre by LevelEffectScale, so a scale
                    // equal to menuWidth makes it vanish.
                    if(LevelFactory.UnlockEffectLevel == levelNumber) {
                        cellRect = new Rect(cellRect.x + (LevelEffectScale.x / 2),
                                          cellRect.y + (LevelEffectScale.y / 2), 
                                          cellRect.width - LevelEffectScale.x,
                                          cellRect.height - LevelEffectScale.y);
                    }
                    
                    // Cells past the game's last level are left blank.
                    if(levelNumber <= LevelFactory.MaxLevels) {   
                        
                        // The first level of each chapter always counts as open, even when the
                        // last unlocked level is lower.
                        if(levelNumber > LevelFactory.getLastUnlockedLevel() && levelNumber - LevelChapterOffset != 1) {
                            
                            GUI.DrawTexture(cellRect, Locked, ScaleMode.ScaleToFit, true);
                    
                        } else {

                            // During the hide phase the newly unlocked level still shows the lock
                            // while it shrinks.
                            if(LevelFactory.UnlockEffectLevel == levelNumber && UnlockEffectPhase == "hide") {
                                
                                GUI.DrawTexture(cellRect, Locked, ScaleMode.ScaleToFit, true);

                            } else {

                                LevelResult result = LevelFactory.GetLevelResult(levelNumber);
                                
                                // Any star count other than 1, 2 or 3 shows the no-star texture.
                                Texture starTexture = Level0Star;
                                
                                if(result.stars == 1) starTexture = Level1Star;
                                if(result.stars == 2) starTexture = Level2Star;
                                if(result.stars == 3) starTexture = Level3Star;
                                
                                GUI.DrawTexture(cellRect, starTexture, ScaleMode.ScaleToFit, true);

                                // The number stays off the animated cell until SlideIn resets
                                // UnlockEffectLevel to -1.
                                if(LevelFactory.UnlockEffectLevel != levelNumber) {
                                
                                    levelNumberStyle.normal.textColor = Color.black;
                                    // Two black copies offset by 1 and 2 pixels give the white
                                    // number a drop shadow; the style's colour is then set back to
                                    // white for the next cell.
                                    GUI.Label(new Rect(cellRect.x + 1, cellRect.y + 1, cellRect.width, cellRect.height), levelNumber.ToString(), levelNumberStyle);
                                    GUI.Label(new Rect(cellRect.x + 2, cellRect.y + 2, cellRect.width, cellRect.height), levelNumber.ToString(), levelNumberStyle);
                                                                        
                                    levelNumberStyle.normal.textColor = Color.white;					
                                    GUI.Label(cellRect, levelNumber.ToString(), levelNumberStyle);
                                    
                                }

                                // While the chapter is locked the tap is swallowed, because the
                                // unlock panel covers the grid.
                                if(GUI.Button(cellRect, " ", ClearButton)) {
                                    if(!isLocked) {
                                        StartCoroutine(LoadLevel(levelNumber));
                                    }
                                }
                            }

                        }
                    }                    
                }
            }
        
        }
        
        // && binds tighter than ||. The arrow shows when a later page exists and the grid is at
        // rest, or in chapter 2 whenever a later page exists, or in chapter 3 on the last page
        // too, which leads to the coming-soon page.
        if(totalPages > pageNumber && xPosition == 0 || (LevelFactory.CurrentChapter == 2 && totalPages > pageNumber || LevelFactory.CurrentChapter == 3 && totalPages >= pageNumber)) {

            buttonWidth = screenWidth * 0.2f;
            buttonHeight = screenHeight * 0.06f;

            // The arrow sits at 75% of screen width near the bottom and wobbles left by
            // arrowOffset.
            Rect rect = new Rect(
                screenWidth * 0.75f - arrowOffset,
                Screen.height - (Screen.height * 0.18f),
                buttonWidth,
                buttonHeight);

            GUI.DrawTexture(
                rect,
                    Next, 
                ScaleMode.ScaleToFit, true);
            
            if(GUI.Button(rect, " ", ClearButton)) {
                // Chapters 2 and 3 draw the arrow during a flip too, where a tap is ignored.
                if(!isLocked && slideDirection == 0) {
                    SoundManager.current.PlaySwishSound();
                    StartCoroutine(this.NextPage());
                }
            }
            
        }
        
        // Requiring the grid at rest hides this arrow during any slide, so a flip can't be started
        // twice.
        if(pageNumber > 1 && xPosition == 0) {
            
            buttonWidth = screenWidth * 0.2f;
            buttonHeight = screenHeight * 0.06f;
            
            Rect rect = new Rect(
                screenWidth * 0.05f + arrowOffset,
                Screen.height - (Screen.height * 0.18f),
                buttonWidth,
                buttonHeight);

            GUI.DrawTexture(
                rect,
                Previous, 
                ScaleMode.ScaleToFit, true);
            
            if(GUI.Button(rect, " ", ClearButton)) {
                if(!isLocked) {
                    SoundManager.current.PlaySwishSound();
                    StartCoroutine(this.PreviousPage());
                }
            }
            
        }

        // xPosition moves by time rather than by frame, so flips take the same time at any frame
        // rate; OnGUI runs more than once a frame, so it moves only on the repaint pass.
        if(slideDirection != 0 && Event.current.type == EventType.Repaint) {
            xPosition = xPosition + flipSpeed * Time.deltaTime * slideDirection;
        }
        
        // Drawn last so the gray cover and the unlock panel sit above the grid and the arrows.
        if(isLocked) {
            
            GUI.DrawTexture(new Rect(0, 0 , Screen.width, Screen.height), GrayBackground, ScaleMode.StretchToFill, true);
            
            float w = Screen.width * 0.9f;
            // The panel keeps its texture's aspect ratio at 90% of screen width and is centred on
            // screen.
            float h = UnlockGhostTown.height * w / UnlockGhostTown.width;

            Rect UnlockArea = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h);

            GUI.DrawTexture(UnlockArea, UnlockGhostTown, ScaleMode.StretchToFill, true);
            
            // The top-right square of the panel, 15% of its width, closes back to the chapter
            // menu.
            if(GUI.Button(new Rect(UnlockArea.x + (UnlockArea.width * 0.85f), UnlockArea.y, UnlockArea.width * 0.15f, UnlockArea.width * 0.15f),
                          string.Empty, ClearButton )) {
                StartCoroutine(ExitToMenu());
            }
            
            // The lower-right area of the panel asks the store to unlock the chapter.
            if(GUI.Button(new Rect(UnlockArea.x + (UnlockArea.width * 0.48f), UnlockArea.y + (UnlockArea.height * 0.71f), UnlockArea.width * 0.43f, UnlockArea.width * 0.2f),
                          string.Empty, ClearButton )) {
                UnlockChapter();
            }
            
        }

    }

    /// <summary>
    /// Slides the grid in from the right. If LevelFactory marks a level as newly unlocked, it then
    /// plays a two-phase effect on that cell and clears the mark so the effect runs once.
    /// </summary>
    private IEnumerator SlideIn() {

        slideDirection = -1;
        // OnGUI moves xPosition on repaint passes; this loop only waits for it to reach zero, and
        // the assignment after it removes any overshoot.
        while(xPosition > 0) {
            yield return null;
        }
        slideDirection = 0;
        xPosition = 0;
        
        if(LevelFactory.UnlockEffectLevel > -1) {
            
            SoundManager.current.PlayLevelUnlockSound();
            
            UnlockEffectPhase = "hide";
            
            // Ten steps of menuWidth / 10 shrink the lock from full size down to a tenth of the
            // cell, at a scale of 0.9 × menuWidth.
            for(int i = 0; i < 10; i++) {
                
                float newScale = i * (menuWidth/10);
                
                if(newScale > menuWidth) {
                    newScale = menuWidth;
                }
                
                LevelEffectScale = new Vector2(newScale, newScale);
                
                yield return new WaitForSeconds(0.01f);
            }
            
            UnlockEffectPhase = "show";
            
            // Sixteen steps run from scale menuWidth, where the cell has no size, down to 0, so
            // the star cell grows back to full size.
            for(int i = 15; i >=0; i--) {
                float newScale = i * (menuWidth/15);
                
                if(newScale < 0) {
                    newScale = 0;
                }
                
                LevelEffectScale = new Vector2(newScale, newScale);
                
                yield return new WaitForSeconds(0.01f);
            }
            
            UnlockEffectPhase = string.Empty;
            
            // Clearing the mark ends the effect and lets the level number show again.
            LevelFactory.UnlockEffectLevel = -1;
        }
        
        yield return null;
    }
    
    /// <summary>
    /// Slides the current page off to the right, steps back one page, then brings the new page in
    /// from the left edge.
    /// </summary>
    private IEnumerator PreviousPage() {
        slideDirection = 1;
        while(xPosition < Screen.width) {
            yield return null;
        }
        slideDirection = 0;
        
        pageNumber--;
        if(pageNumber <= 1) {
            pageNumber = 1;
        }
        
        // Jumps to the far left so the earlier page enters from that side.
        xPosition = -Screen.width;
        
        slideDirection = 1;
        
        while(xPosition < 0) {
            if(xPosition > 0) {
                xPosition = 0;
            }
            yield return null;
        }
        slideDirection = 0;
        // Snaps to rest, because the last frame usually overshoots past zero.
        xPosition = 0;
        yield return null;
    }
    
    /// <summary>
    /// Mirror of PreviousPage: slides the page out to the left, steps forward one page and brings
    /// the next one in from the right.
    /// </summary>
    private IEnumerator NextPage() {
        slideDirection = -1;
        while(xPosition > -Screen.width) {
            yield return null;
        }
        xPosition = Screen.width;
        
        pageNumber++;
        // pageNumber may reach totalPages + 1, the coming-soon page; only a step beyond that is
        // pulled back to totalPages.
        if(pageNumber > totalPages + 1) {
            pageNumber = totalPages;
        }

        slideDirection = -1;
        
        while(xPosition > 0) {
            if(xPosition < 0) {
                xPosition = 0;
            }
            yield return null;
        }
        slideDirection = 0;
        xPosition = 0;
        yield return null;
    }

    /// <summary>
    /// The flag check turns away repeated taps. The half-second wait lets the click sound play
    /// before CurrentLevel is set and the game scene loads in the background.
    /// </summary>
    private IEnumerator LoadLevel(int LevelNumber) {
        
        if(isLevelLoading) {
            yield break;
        }
        
        // The loading overlay is optional and is shown only if one exists.
        if(Loading.getInstance() != null) {
            Loading.getInstance().Show();
        }
        
        isLevelLoading = true;
        
        SoundManager.current.PlayClickSound();

        yield return new WaitForSeconds(0.5f);
        
        LevelFactory.CurrentLevel = LevelNumber;
        
        Application.LoadLevelAsync("LevelGame");
    }

    /// <summary>
    /// Starts a store purchase for chapter 2 or 3, and for any other chapter only plays the click;
    /// it does nothing once a scene change has started.
    /// </summary>
    private void UnlockChapter() {

        if(isLevelLoading) {
            return;
        }

        SoundManager.current.PlayClickSound();

        if(LevelFactory.CurrentChapter == 2) {
            Store.getInstance().Purchase("com.torvezo.ghostunlock");
        }

        if(LevelFactory.CurrentChapter == 3) {
            Store.getInstance().Purchase("com.torvezo.oceanunlock");
        }
    }

    /// <summary>
    /// Returns to the chapter menu after a half-second pause for the click sound; like LoadLevel,
    /// isLevelLoading lets it run at most once per scene.
    /// </summary>
    private IEnumerator ExitToMenu() {

        if(isLevelLoading) {
            yield break;
        }

        isLevelLoading = true;

        SoundManager.current.PlayClickSound();

        yield return new WaitForSeconds(0.5f);

        Application.LoadLevel( "Chapters" );
    }

    /// <summary>
    /// Plays only the purchase sound and changes no state of the map.
    /// </summary>
    public void OnPurchase() {        
        SoundManager.current.PlayPurchaseSound();
    }
}
