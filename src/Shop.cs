/*
 * Draws an immediate-mode shop overlay over the game and handles its buttons. Awake and OnDestroy
 * keep the static IsShopActive flag true while a Shop exists, and Start sizes the board from its
 * texture and makes sure the store has loaded. Each OnGUI pass paints the board, then places
 * invisible buttons over its artwork to close the shop, collect a free ruby once the countdown
 * passes CountDownSeconds, or buy one of six ruby packs through Store. Every close path goes
 * through CloseShop, which frees the board texture and destroys this object.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    public Texture GrayBackground;
    /// <summary>
    /// Loaded from Resources in Start rather than set in the Inspector, so that CloseShop can
    /// unload it.
    /// </summary>
    Texture Board;
    public Texture CollectButton, ClockIcon, LoadingTexture, BuyAds, NoAdsActive, RemoveAdsText, TimeToNextRubyText;
    /// <summary>
    /// Static, so other code can check whether a shop is open without holding a reference; Awake
    /// sets it and OnDestroy clears it.
    /// </summary>
    public static bool IsShopActive = false;
    public Font font;

    /// <summary>
    /// Computed once in Start from the screen size; every button and text rectangle in OnGUI is a
    /// fraction of it, so the hit areas stay aligned with the board art.
    /// </summary>
    Rect BoardRect;
    float BoardWidth, BoardHeight;

    /// <summary>
    /// Threshold in seconds that LevelFactory.RubyCountDown must exceed before a ruby can be
    /// collected; with the countdown at zero the timer shows 60:00.
    /// </summary>
    int CountDownSeconds = 3600;

    void Awake()
    {
        IsShopActive = true;
    }

    void OnDestroy()
    {
        IsShopActive = false;
    }

    void Start()
    {
        Board = Resources.Load("GamePlay/Shop") as Texture;
        BoardWidth = Screen.width * 0.98f;
        // Keeps the texture's aspect ratio: on a 1000x1600 screen with a 500x400 texture, the
        // width is 980 and the height 784.
        BoardHeight = BoardWidth * Board.height / Board.width;
        // Centers the board; in that example it sits at x 10, y 408.
        BoardRect = new Rect((Screen.width - BoardWidth) / 2, (Screen.height - BoardHeight) / 2, BoardWidth, BoardHeight);

        // Loads the store only on first use, so reopening the shop does not initialize it again.
        if (!Store.getInstance().IsInitCalled)
        {
            Store.getInstance().Load();
        }
    }

    void Update()
    {
        // On these platforms Unity reports the hardware back key as Escape, so back closes the
        // shop the same way the close button does.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SoundManager.current.PlayClickSound();
                CloseShop();
            }
        }
    }

    void OnGUI()
    {
        // A negative depth draws this GUI on top of OnGUI layers with a greater depth, such as the
        // default of zero.
        GUI.depth = -1;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), GrayBackground); //BackgroundTexture

        if (Board != null)
        {
            GUI.DrawTexture(BoardRect, Board);
        }

        // A fresh GUIStyle has no background images, so buttons drawn with it and an empty label
        // are invisible hit areas laid over the board art.
        GUIStyle myStyle = new GUIStyle();
        myStyle.font = font;
        myStyle.fontSize = Util.getFontSize(Util.FontSizeMode.Big);
        myStyle.alignment = TextAnchor.MiddleCenter;

        // The remove-ads hint appears only while nothing has been bought and removal is allowed;
        // otherwise the same strip shows the next-ruby text.
        if (LevelFactory.TotalPurchases == 0 && LevelFactory.AllowRemoveAds)
        {
            GUI.DrawTexture(new Rect(BoardRect.x + BoardRect.width * 0.15f, BoardRect.y + BoardRect.height * 0.77f, BoardRect.width * 0.7f, BoardRect.height * 0.04f), RemoveAdsText);
        }
        else
        {
            GUI.DrawTexture(new Rect(BoardRect.x + BoardRect.width * 0.15f, BoardRect.y + BoardRect.height * 0.77f, BoardRect.width * 0.7f, BoardRect.height * 0.04f), TimeToNextRubyText, ScaleMode.ScaleToFit);
        }

        myStyle.normal.textColor = Color.black;

        // Close button hit area near the board's top-right corner.
        Rect backButtonRect = new Rect(BoardRect.x + BoardRect.width * 0.87f, BoardRect.y + BoardRect.height * 0.09f, BoardRect.width * 0.12f, BoardRect.height * 0.12f);

        if (GUI.Button(backButtonRect, string.Empty, myStyle))
        {
            SoundManager.current.PlayClickSound();
            CloseShop();
        }

        myStyle.fontSize = Util.getFontSize(Util.FontSizeMode.Medium);

        Rect collectButtonRect = new Rect(BoardRect.x + BoardRect.width * 0.35f, BoardRect.y + BoardRect.height * 0.82f, BoardRect.width * 0.3f, BoardRect.height * 0.08f);
        bool IsCollectableRuby = false;

        // The test is strictly greater, so a countdown of exactly 3600 still shows 00:00 instead
        // of the collect button.
        if (LevelFactory.RubyCountDown > CountDownSeconds)
            IsCollectableRuby = true;

        if (IsCollectableRuby)
        {
            GUI.DrawTexture(collectButtonRect, CollectButton, ScaleMode.ScaleToFit);

            if (GUI.Button(collectButtonRect, string.Empty, myStyle))
            {
                SoundManager.current.PlayClickSound();
                // Resetting to zero hides this button on the next pass, so one tap grants one ruby
                // per countdown.
                LevelFactory.RubyCountDown = 0;
                LevelFactory.RubyCount += 1;
                LevelFactory.SaveData();
            }
        }
        else
        {
            GUI.DrawTexture(new Rect(collectButtonRect.x, BoardRect.y + BoardRect.height * 0.82f, BoardRect.width * 0.09f, BoardRect.width * 0.09f), ClockIcon, ScaleMode.ScaleToFit);

            GUIStyle countDownStyle = new GUIStyle();
            countDownStyle.font = font;
            countDownStyle.normal.textColor = Color.black;
            countDownStyle.fontSize = Util.getFontSize(Util.FontSizeMode.Bigger);
            countDownStyle.alignment = TextAnchor.MiddleLeft;

            string CountDownText = string.Empty;
            // Splits the remaining time into minutes and seconds: a countdown of 3475 leaves 125,
            // which gives 2 minutes and 5 seconds, shown as 02:05.
            int mins = Mathf.FloorToInt((CountDownSeconds - LevelFactory.RubyCountDown) / 60);
            int sec = Mathf.FloorToInt((CountDownSeconds - LevelFactory.RubyCountDown) % 60);

            // Zero-pads each part to two digits so the text keeps an mm:ss shape.
            if (mins < 10)
                CountDownText += "0";

            CountDownText += mins + ":";

            if (sec < 10)
                CountDownText += "0";

            CountDownText += sec;

            GUI.Label(new Rect(collectButtonRect.x + BoardRect.width * 0.11f, BoardRect.y + BoardRect.height * 0.82f, BoardRect.width * 0.1f, BoardRect.width * 0.1f), CountDownText, countDownStyle);
        }

        if (!Store.IsReady)
        {
            // A loading strip covers the middle of the screen until the store reports ready.
            GUI.DrawTexture(new Rect(0, Screen.height * 0.45f, Screen.width, Screen.height * 0.1f), LoadingTexture, ScaleMode.ScaleToFit);
        }        

        // The six pack buttons form a 3x2 grid at 12, 38 and 64 percent across and 35 and 55
        // percent down, each a quarter of the board wide; they respond only while the store is
        // both active and ready.
        if (Store.getInstance().IsActive && Store.IsReady)
        {
            Rect rect1 = new Rect(BoardRect.x + BoardRect.width * 0.12f, BoardRect.y + BoardRect.height * 0.35f, BoardRect.width * 0.25f, BoardRect.height * 0.19f);
            if (GUI.Button(rect1, string.Empty, myStyle))
            {
                SoundManager.current.PlayClickSound();
                Purchase("com.fruitbump.10rubyitem");
            }

            Rect rect2 = new Rect(BoardRect.x + BoardRect.width * 0.38f, BoardRect.y + BoardRect.height * 0.35f, BoardRect.width * 0.25f, BoardRect.height * 0.19f);
            if (GUI.Button(rect2, string.Empty, myStyle))
            {
                SoundManager.current.PlayClickSound();
                Purchase("com.fruitbump.30rubyitem");
            }

            Rect rect3 = new Rect(BoardRect.x + BoardRect.width * 0.64f, BoardRect.y + BoardRect.height * 0.35f, BoardRect.width * 0.25f, BoardRect.height * 0.19f);
            if (GUI.Button(rect3, string.Empty, myStyle))
            {
                SoundManager.current.PlayClickSound();
                Purchase("com.fruitbump.50rubyitem");
            }

            Rect rect4 = new Rect(BoardRect.x + BoardRect.width * 0.12f, BoardRect.y + BoardRect.height * 0.55f, BoardRect.width * 0.25f, BoardRect.height * 0.19f);
            if (GUI.Button(rect4, string.Empty, myStyle))
            {
                SoundManager.current.PlayClickSound();
                Purchase("com.fruitbump.100rubyitem");
            }

            Rect rect5 = new Rect(BoardRect.x + BoardRect.width * 0.38f, BoardRect.y + BoardRect.height * 0.55f, BoardRect.width * 0.25f, BoardRect.height * 0.19f);
            if (GUI.Button(rect5, string.Empty, myStyle))
            {
                SoundManager.current.PlayClickSound();
                Purchase("com.fruitbump.250rubyitem");
            }

            Rect rect6 = new Rect(BoardRect.x + BoardRect.width * 0.64f, BoardRect.y + BoardRect.height * 0.55f, BoardRect.width * 0.25f, BoardRect.height * 0.19f);
            if (GUI.Button(rect6, string.Empty, myStyle))
            {
                SoundManager.current.PlayClickSound();
                Purchase("com.fruitbump.500rubyitem");
            }
        }
    }

    /// <summary>
    /// Does not close the shop itself; on success, closing happens in OnPurchaseComplete.
    /// </summary>
    void Purchase(string itemId)
    {
        Store.getInstance().Purchase(itemId);
    }

    /// <summary>
    /// Public entry point for a finished purchase: plays the purchase sound, then closes the shop.
    /// </summary>
    public void OnPurchaseComplete()
    {
        SoundManager.current.PlayPurchaseSound();
        CloseShop();
    }

    /// <summary>
    /// Every exit path ends here: it returns a Playing game to Ready, frees the board texture and
    /// destroys this object, whose OnDestroy then clears IsShopActive.
    /// </summary>
    void CloseShop()
    {
        if (GameManager.getInstance().GameStatus == GameManager.GameStatusList.Playing)
        {
            GameManager.getInstance().GameStatus = GameManager.GameStatusList.Ready;
        }

        // Unloads the texture loaded in Start, then any other unreferenced assets, before forcing
        // a garbage collection.
        Resources.UnloadAsset(Board);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // Comes last because it ends this object; Board is not used after this point.
        Destroy(gameObject);            
    }

    /// <summary>
    /// Draws layered text: five black copies stepping 0 to 4 pixels down-right, three gray copies
    /// stepping 0 to 2 pixels up-left, then white on top. It overwrites the passed style's text
    /// color and leaves it white.
    /// </summary>
    private void DrawTextWithShadow(Rect rect, string text, GUIStyle myStyle)
    {
        myStyle.normal.textColor = Color.black;

        for (int i = 0; i < 5; i++)
        {
            GUI.Label(new Rect(rect.x + i, rect.y + i, rect.width, rect.height), text, myStyle);
        }

        myStyle.normal.textColor = Color.gray;

        for (int i = 0; i < 3; i++)
        {
            GUI.Label(new Rect(rect.x - i, rect.y - i, rect.width, rect.height), text, myStyle);
        }

        myStyle.normal.textColor = Color.white;

        GUI.Label(rect, text, myStyle);
    }
}
