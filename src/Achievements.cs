/*
 * Tracks gameplay events toward twenty achievements and keeps each one as a 0–100 progress value
 * in the results dictionary, backed by PlayerPrefs under "Ach-"+key. Awake keeps one persistent
 * instance. Initialize must run before statuses mean anything, because LoadAchivements fills
 * results and GetAchivementStatus returns 0 for any key it lacks. OnLevelLoad zeroes the per-level
 * counters, the event handlers bump them and unlock some goals at once, and OnLevelCompleted
 * checks the rest. Every unlock passes through OnGotAchievement, which writes 100 and then either
 * reports to Social on iPhone or starts SlideInAndOut, whose moving rectangle OnGUI draws every
 * frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class Achievements : MonoBehaviour
{
    public Font DescriptionFont;
    public Font TitleFont;
    public Texture NotificationTexture;

    /// <summary>
    /// Titles are matched to AchivementKeys by index when OnGotAchievement picks the banner text,
    /// so both arrays must keep the same length and order.
    /// </summary>
    public string[] AchivementNames = { "Ruby Master", "Star Newbie","Star Hunter","Star Champion","Ice Crasher","Ice Smasher","Juice Maniac","Fruit Squeezer","Master of Disaster","Ghost Buster","Combo Idol","Late Runner","Match Hero","Boost Roller","Easy Runner","Early Bird","Smart Matcher","Top Ranker","Rock Star","Score Legend"};

    /// <summary>
    /// Each key is used as the results key, the "Ach-" PlayerPrefs suffix, the Social achievement
    /// ID and the icon name loaded from Resources/Achievements/&lt;key&gt;Unlocked.
    /// </summary>
    public string[] AchivementKeys = { "RubyMaster", "StarNewbie","StarHunter","StarChampion","IceCrasher","IceSmasher","JuiceManiac","FruitSqueezer","MasterOfDisaster","GhostBuster","ComboIdol","LateRunner","MatchHero","BoostRoller","EasyRunner","EarlyBird","SmartMatcher","TopRanker","RockStar","ScoreLegend"};


    /// <summary>
    /// Progress for the star achievements is stars*100/count clamped to 0–100. For example, 250
    /// stars gives StarNewbie 50 and StarHunter 25, and 1200 stars gives StarHunter 120, clamped to
    /// 100.
    /// </summary>
    float StarNewBieCount = 500f;
    float StarHunterCount = 1000f;
    float StarChampionCount = 1500f;

    bool IsInitCalled = false;
    int LevelRubyCreate = 0;
    int LevelBoostUseCount = 0;
    float LevelIceCrashCount = 0f;
    /// <summary>
    /// Unlike the counters above it, this one and LevelGhostBustCount are seeded from saved prefs
    /// in LoadAchivements and are not zeroed by OnLevelLoad, so they accumulate across levels.
    /// </summary>
    float LevelAngryIceCrashCount = 0f;
    float LevelJuiceCreatedCount = 0f;
    float LevelJugsCreatedCount = 0f;
    float LevelGhostBustCount = 0f;

    /// <summary>
    /// Static, so it outlives scene loads; once set, every later Awake destroys its own object.
    /// </summary>
    static bool IsInit = false;

    /// <summary>
    /// IceCrasher, ruby, juice, jug and combo goals are tested with ==, so only the exact hit
    /// counts. A combo that jumps straight from 34 to 36 never unlocks ComboIdol.
    /// </summary>
    float IceCrasherGoal = 100f;
    float IceSmasherGoal = 500f;
    float RubyCreateGoal = 5f;
    float JuiceManiacGoal = 100f;
    float JuiceSqueezerGoal = 100f;
    float ComboIdolGoal = 35f;
    float GhostBustGoal = 200f;
    /// <summary>
    /// Score goals use &gt;=, so one result can unlock several at once: a score of 160000 passes
    /// EarlyBird, SmartMatcher and TopRanker.
    /// </summary>
    float EarlyBirdGoal = 50000;
    float SmartMatcherGoal = 75000;
    float TopRankerGoal = 150000;
    float RockStarGoal = 250000;
    float ScoreLegendGoal = 500000;
    
    /// <summary>
    /// Banner state is written by OnGotAchievement and SlideInAndOut and read by OnGUI.
    /// </summary>
    bool ShowNotification = false;
    Rect NotificationRect = new Rect(0,0,0f,0f);
    string CurrentUnlockedTitle;
    Texture CurrentUnlockedIcon;


    /// <summary>
    /// While a slide runs, further SlideInAndOut calls return at once. OnGotAchievement has already
    /// overwritten the title and icon fields by then, so the running banner shows the latest
    /// unlock.
    /// </summary>
    bool NotificationInProgress = false;
	bool IsAmazonReady = false;
	public bool EnableGameCircle = false;
	bool AchievementsSynced = false;
    /// <summary>
    /// Maps key to percent, where 100 means unlocked.
    /// </summary>
    Dictionary<string, float> results = new Dictionary<string, float>();
	static Achievements instance = null;
	
	void Awake()
	{
		// Make sure we're the only instance
		if ((instance == null) && !IsInit) {
			IsInit = true;
			DontDestroyOnLoad (this);
			instance = this;

            // The banner starts one screen width off the left edge, 5% down and 90% of the screen
            // wide, with its height scaled to keep the texture's aspect. On a 1000-pixel-wide
            // screen with a 512×128 texture this gives 900×225. NotificationTexture must be
            // assigned before Awake runs.
            this.NotificationRect = new Rect(-Screen.width,(Screen.height * 0.05f), Screen.width * (0.9f), NotificationTexture.height * (Screen.width * (0.9f)) / NotificationTexture.width);
			// Silent sign-in is tried only after an earlier successful login stored "yes". A
			// failure writes "no", so later launches skip it until ShowAchivements or
			// ShowLeaderboards logs in again.
			if(Application.platform == RuntimePlatform.IPhonePlayer && PlayerPrefs.GetString("GameCenterLoggedIn","no") == "yes") {
				
				Social.localUser.Authenticate (success => {
					if (!success) {
						PlayerPrefs.SetString("GameCenterLoggedIn","no");
						PlayerPrefs.Save();
					}
				}); 
				
			}
		} else {
			// Kill the extra component
			Destroy (this.gameObject);
		}
		
	}
    public void Initialize()
    {
        // Loads saved progress only once per instance, however often it is called.
        if (!IsInitCalled)
        {
            IsInitCalled = true;
            LoadAchivements();
        }
    }
    void OnGUI()
    {
       
        // Draws nothing unless a slide is running and a title is set. The icon sits in the
        // banner's 4–19% horizontal band and the text starts at 22%.
        if (ShowNotification && CurrentUnlockedTitle != string.Empty && CurrentUnlockedIcon != null)
        {
            GUI.DrawTexture(this.NotificationRect, NotificationTexture);
            GUIStyle NotificationStyle = new GUIStyle();
            NotificationStyle.font = this.DescriptionFont;
            NotificationStyle.fontSize = Util.getFontSize(Util.FontSizeMode.Small);
            NotificationStyle.alignment = TextAnchor.MiddleLeft;

            GUI.Label(
               new Rect(
                   this.NotificationRect.x + this.NotificationRect.width * 0.22f,
                   this.NotificationRect.y,
                   this.NotificationRect.width * 0.75f,
                   this.NotificationRect.height * 0.6f
               ),
               "You have unlocked a new achievement",
               NotificationStyle
           );
            // The same style object is reused for the title, so font and size are switched after
            // the caption label has been drawn.
            NotificationStyle.font = this.TitleFont;
            NotificationStyle.fontSize = Util.getFontSize(Util.FontSizeMode.Bigger);
            GUI.Label(
                new Rect(
                    this.NotificationRect.x + this.NotificationRect.width * 0.22f,
                    this.NotificationRect.y + this.NotificationRect.height * 0.28f,
                    this.NotificationRect.width * 0.75f,
                    this.NotificationRect.height * 0.6f
                ),
                this.CurrentUnlockedTitle,
                NotificationStyle
            );
            GUI.DrawTexture(new Rect(this.NotificationRect.x + this.NotificationRect.width * 0.04f, this.NotificationRect.y, NotificationRect.width * 0.15f, this.NotificationRect.height), this.CurrentUnlockedIcon, ScaleMode.ScaleToFit, true);
            
        }
    }

	/// <summary>
	/// Reports the player's total stars, not the level score, to "TopPlayers", and only if already
	/// authenticated. No login is attempted here.
	/// </summary>
	private void SubmitLeaderBoardScore()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			if(Social.localUser.authenticated)
			{
				Social.ReportScore(LevelFactory.getTotalStars(),"TopPlayers",(bool success) => {});
			}
		}
	}
    /// <summary>
    /// Resets only per-level counters; angry ice crashes and ghost busts keep counting from their
    /// saved totals.
    /// </summary>
    public void OnLevelLoad()
    {
        this.LevelRubyCreate = 0;
        this.LevelBoostUseCount = 0;
        this.LevelIceCrashCount = 0f;
        this.LevelJuiceCreatedCount = 0f;
        this.LevelJugsCreatedCount = 0f;
       
    }
    /// <summary>
    /// Rebuilds results from scratch. The three star entries are computed from the current star
    /// total rather than read from prefs. IceSmasher and GhostBuster prefs hold raw counts, which
    /// are converted here, so 50 saved ghost busts give 50*100/200 = 25.
    /// </summary>
    private void LoadAchivements()
    {
        this.results = new Dictionary<string, float>();
        this.results.Add("RubyMaster", PlayerPrefs.GetFloat("Ach-RubyMaster",0f));
        this.results.Add("StarNewbie", (Mathf.Clamp((LevelFactory.getTotalStars()*100)/StarNewBieCount,0,100)));
        this.results.Add("StarHunter", (Mathf.Clamp((LevelFactory.getTotalStars()*100)/StarHunterCount,0,100)));
        this.results.Add("StarChampion", (Mathf.Clamp((LevelFactory.getTotalStars() * 100) / StarChampionCount, 0, 100)));
        this.results.Add("IceCrasher", PlayerPrefs.GetFloat("Ach-IceCrasher",0f));
        this.LevelAngryIceCrashCount = PlayerPrefs.GetFloat("Ach-IceSmasher",0f);
        this.results.Add("IceSmasher", (Mathf.Clamp((LevelAngryIceCrashCount*100)/IceSmasherGoal,0,100)));
        this.results.Add("JuiceManiac", PlayerPrefs.GetFloat("Ach-JuiceManiac",0f));
        this.results.Add("FruitSqueezer", PlayerPrefs.GetFloat("Ach-FruitSqueezer",0f));
        this.results.Add("MasterOfDisaster", PlayerPrefs.GetFloat("Ach-MasterOfDisaster",0f));
        this.results.Add("ComboIdol", PlayerPrefs.GetFloat("Ach-ComboIdol",0f));
        this.results.Add("LateRunner", PlayerPrefs.GetFloat("Ach-LateRunner",0f));
        this.results.Add("MatchHero", PlayerPrefs.GetFloat("Ach-MatchHero",0f));
        this.results.Add("BoostRoller", PlayerPrefs.GetFloat("Ach-BoostRoller",0f));
        this.results.Add("EasyRunner", PlayerPrefs.GetFloat("Ach-EasyRunner",0f));
        this.results.Add("EarlyBird", PlayerPrefs.GetFloat("Ach-EarlyBird",0f));
        this.results.Add("SmartMatcher", PlayerPrefs.GetFloat("Ach-SmartMatcher",0f));
        this.results.Add("TopRanker", PlayerPrefs.GetFloat("Ach-TopRanker",0f));
        this.results.Add("RockStar", PlayerPrefs.GetFloat("Ach-RockStar",0f));
        this.results.Add("ScoreLegend", PlayerPrefs.GetFloat("Ach-ScoreLegend",0f));
        this.LevelGhostBustCount = PlayerPrefs.GetFloat("Ach-GhostBuster",0f);
        
        this.results.Add("GhostBuster", (Mathf.Clamp((LevelGhostBustCount*100)/GhostBustGoal,0,100)));
      
    }
    /// <summary>
    /// Runs at most once per session, because the flag is set before reporting. It pushes every
    /// key's current percentage, including partial ones, then the star total.
    /// </summary>
    private void SyncAchievements()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Social.localUser.authenticated && !this.AchievementsSynced)
            {
                this.AchievementsSynced = true;
                for (int i = 0; i < this.AchivementKeys.Length; i++)
                {
                    Social.ReportProgress(AchivementKeys[i], GetAchivementStatus(AchivementKeys[i]), (bool result) => { });
                }
				Social.ReportScore(LevelFactory.getTotalStars(),"TopPlayers",(bool success) => {});
            }
        }
    }
    /// <summary>
    /// Unknown keys read 0. Before Initialize, every achievement therefore looks locked to the &lt;
    /// 100 checks.
    /// </summary>
    public float GetAchivementStatus(string key)
    {
        if (results.ContainsKey(key))
        {
            return results[key];
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// With EnableGameCircle on iPhone, syncs and opens the native UI, logging in first if needed
    /// and storing "yes" for Awake; on other platforms with the flag set, nothing happens. Without
    /// the flag, spawns the in-game list prefab, hands it parentMenu and deactivates that menu.
    /// </summary>
    public void ShowAchivements(MenuGui parentMenu)
    {
        if (this.EnableGameCircle)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Social.localUser.authenticated)
                {
					SyncAchievements();
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Social.localUser.Authenticate(success =>
                    {
                        if (success)
                        {
	                        SyncAchievements();
                            Social.ShowAchievementsUI();
                            PlayerPrefs.SetString("GameCenterLoggedIn", "yes");
                            PlayerPrefs.Save();
                        }
                    });
                }
            }
        }
        else {

            GameObject prefab = Resources.Load("Prefabs/Achivements") as GameObject;
            Instantiate(prefab, this.transform.position, Quaternion.identity).GetComponent<GuiAchivements>().parentMenu = parentMenu;
            parentMenu.IsActive = false;
        }
    }

    /// <summary>
    /// Follows the same login-then-show pattern but ignores EnableGameCircle.
    /// </summary>
    public void ShowLeaderboards()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                Social.localUser.Authenticate(success =>
                {
                    if (success)
                    {
                        Social.ShowLeaderboardUI();
                        PlayerPrefs.SetString("GameCenterLoggedIn", "yes");
                        PlayerPrefs.Save();
                    }
                });
            }
        }
    }
    public void OnRubyCreate()
    {
        this.LevelRubyCreate++;
        // Fires on the fifth ruby of a level only; the status check stops repeat unlocks on later
        // levels.
        if (this.LevelRubyCreate == this.RubyCreateGoal && GetAchivementStatus("RubyMaster") < 100f)
        {
            this.OnGotAchievement("RubyMaster");
            
        }
    }
    public void OnJuiceCreate()
    {
        this.LevelJuiceCreatedCount++;
        if (this.LevelJuiceCreatedCount == this.JuiceManiacGoal && GetAchivementStatus("JuiceManiac") < 100f)
        {
            this.OnGotAchievement("JuiceManiac");
        }
    }
    public void OnJugCreate()
    {
        this.LevelJugsCreatedCount++;
        if (this.LevelJugsCreatedCount == this.JuiceSqueezerGoal && GetAchivementStatus("FruitSqueezer") < 100f)
        {
            this.OnGotAchievement("FruitSqueezer");
        }
    }
    public void OnComboCreate(int comboCount)
    {
        // The combo length is compared directly, not accumulated: only a combo of exactly 35
        // counts.
        if (comboCount == ComboIdolGoal && GetAchivementStatus("ComboIdol") < 100f)
        {
            this.OnGotAchievement("ComboIdol");
        }
    }
    public void OnIceCrash(bool angry)
    {
        // Angry crashes are only counted here; IceSmasher is judged in OnLevelCompleted against
        // the running total.
        if (angry)
        {
            this.LevelAngryIceCrashCount++;
        }
        else
        {
            this.LevelIceCrashCount++;
            if (this.LevelIceCrashCount == this.IceCrasherGoal && GetAchivementStatus("IceCrasher") < 100f)
            {
                this.OnGotAchievement("IceCrasher");
            }
        }
    }
    public void OnBoostUse()
    {
        this.LevelBoostUseCount++;
        // Five boosts in one level unlock BoostRoller.
        if (this.LevelBoostUseCount == 5 && GetAchivementStatus("BoostRoller") < 100f)
        {
            this.OnGotAchievement("BoostRoller");
        }
    }
    public void OnGhostBust()
    {
       
      // No goal check here; GhostBuster is evaluated and saved in OnLevelCompleted.
      this.LevelGhostBustCount++;
    }
    public void OnLevelCompleted(int LevelNumber,int Score,int Stars,int movesLeft,int SecondsLeft)
    {
        // Each check below that unlocks starts a banner and a sound, but the banner shows only the
        // last title set during this call.
        this.SubmitLeaderBoardScore();

        if (LevelFactory.getTotalStars()  >= StarNewBieCount && GetAchivementStatus("StarNewbie") < 100f)
        {
            this.OnGotAchievement("StarNewbie");
        }
        if (LevelFactory.getTotalStars() >= StarHunterCount && GetAchivementStatus("StarHunter") < 100f)
        {
            this.OnGotAchievement("StarHunter");
        }
        if (LevelFactory.getTotalStars() >= StarChampionCount && GetAchivementStatus("StarChampion") < 100f)
        {
            this.OnGotAchievement("StarChampion");
        }
        // Only 0, 1 or 2 seconds left count; negative values are excluded.
        if (SecondsLeft >= 0  && SecondsLeft <= 2 && GetAchivementStatus("LateRunner") < 100f)
        {
            this.OnGotAchievement("LateRunner");
        }
        if (movesLeft == 0 && GetAchivementStatus("MatchHero") < 100f)
        {
            this.OnGotAchievement("MatchHero");
        }
        // EasyRunner needs a level finished with no rubies, juices or jugs created.
        if (LevelRubyCreate == 0 && LevelJuiceCreatedCount == 0f && LevelJugsCreatedCount == 0f && GetAchivementStatus("EasyRunner") < 100f)
        {
            this.OnGotAchievement("EasyRunner");
        }
        if (Score >= EarlyBirdGoal && GetAchivementStatus("EarlyBird") < 100f)
        {
            this.OnGotAchievement("EarlyBird");
        }
        if (Score >= SmartMatcherGoal && GetAchivementStatus("SmartMatcher") < 100f)
        {
            this.OnGotAchievement("SmartMatcher");
        }
        if (Score >= TopRankerGoal && GetAchivementStatus("TopRanker") < 100f)
        {
            this.OnGotAchievement("TopRanker");
        }
        if (Score >= RockStarGoal && GetAchivementStatus("RockStar") < 100f)
        {
            this.OnGotAchievement("RockStar");
        }
        if (Score >= ScoreLegendGoal && GetAchivementStatus("ScoreLegend") < 100f)
        {
            this.OnGotAchievement("ScoreLegend");
        }
        // At the goal, the unlock writes 100 to "Ach-GhostBuster"; the raw count is put back, so
        // the next launch still reads the goal reached. Below the goal, the raw count and its
        // percentage are saved.
        if (LevelGhostBustCount >= GhostBustGoal)
        {
            if( GetAchivementStatus("GhostBuster") < 100f)
            {
                this.OnGotAchievement("GhostBuster");
                PlayerPrefs.SetFloat("Ach-GhostBuster", LevelGhostBustCount);
            }
        }
        else
        {
            this.results["GhostBuster"] = (Mathf.Clamp((this.LevelGhostBustCount * 100) / GhostBustGoal, 0, 100));
            PlayerPrefs.SetFloat("Ach-GhostBuster", LevelGhostBustCount);
        }

        if (LevelAngryIceCrashCount >= IceSmasherGoal)
        {
            if (GetAchivementStatus("IceSmasher") < 100f)
            {
                this.OnGotAchievement("IceSmasher");
                PlayerPrefs.SetFloat("Ach-IceSmasher", LevelAngryIceCrashCount);
            }
        }
        else
        {
            PlayerPrefs.SetFloat("Ach-IceSmasher", LevelAngryIceCrashCount);
            this.results["IceSmasher"] = (Mathf.Clamp((LevelAngryIceCrashCount * 100) / IceSmasherGoal, 0, 100));
        }

        // Star percentages are refreshed after every completion so SyncAchievements reports
        // current partial progress.
        this.results["StarNewbie"] = Mathf.Clamp((LevelFactory.getTotalStars() * 100) / StarNewBieCount, 0, 100);
        this.results["StarHunter"] = Mathf.Clamp((LevelFactory.getTotalStars() * 100) / StarHunterCount, 0, 100);
        this.results["StarChampion"] = Mathf.Clamp((LevelFactory.getTotalStars() * 100) / StarChampionCount, 0, 100);
    }
    public void OnLevelFailed(int LevelNumber)
    {
        // Only failing level 1 unlocks MasterOfDisaster.
        if (LevelNumber == 1 && GetAchivementStatus("MasterOfDisaster") < 100f)
        {
            this.OnGotAchievement("MasterOfDisaster");
        }
    }
    /// <summary>
    /// Marks the key unlocked in memory and in prefs and saves at once, adding the key if results
    /// lacks it. On the Social path progress is reported only when authenticated; otherwise it
    /// waits for SyncAchievements.
    /// </summary>
    public void OnGotAchievement(string key)
    {
        if (this.results.ContainsKey(key))
        {
            this.results[key] = 100f;
        }
        else
        {
            this.results.Add(key, 100f);
        }
        PlayerPrefs.SetFloat("Ach-" + key, 100.0f);
        PlayerPrefs.Save();
        if (this.EnableGameCircle)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Social.localUser.authenticated)
                {
                    Social.ReportProgress(key, 100.0, (bool success) => { });
                }
            }
        }
        else
        {
            this.CurrentUnlockedTitle = string.Empty;
            // Looks the key up in AchivementKeys to pick the title and the matching unlocked icon;
            // an unknown key leaves the title empty, which keeps OnGUI from drawing.
            for (int i = 0; i < AchivementKeys.Length; i++)
            {
                if (AchivementKeys[i] == key)
                {
                    this.CurrentUnlockedTitle = AchivementNames[i];
                    this.CurrentUnlockedIcon = Resources.Load("Achievements/" + AchivementKeys[i] + "Unlocked") as Texture;
                }
            }

            // The sound plays on every unlock, even when no banner slides in.
            SoundManager.current.PlayAchivementSound();
            if (this.CurrentUnlockedTitle != null && this.CurrentUnlockedIcon != null)
            {
                StartCoroutine(SlideInAndOut(this.CurrentUnlockedTitle, this.CurrentUnlockedIcon));
            }
        }
    }
    public int GetAchivementCount()
    {
        int count = 0;
        for (int i = 0; i < AchivementKeys.Length; i++)
        {
            // Counts only entries at exactly 100; clamped percentages such as IceSmasher and
            // GhostBuster reach exactly 100 at their goals.
            if (this.results.ContainsKey(AchivementKeys[i]) && results[AchivementKeys[i]] == 100.0f)
            {
                count++;
            }
        }
        return count;
    }
    public IEnumerator SlideInAndOut(string title, Texture icon)
    {
        if (!NotificationInProgress)
        {
            NotificationInProgress = true;
            this.NotificationRect.x = -Screen.width;
            this.ShowNotification = true;

            // Moves right by Screen.width/50 each frame and snaps to 5% of the width. On a
            // 1000-pixel screen: x goes from -1000 in steps of 20, reaches 60 on the 53rd step and
            // snaps to 50.
            while (NotificationRect.x <= (Screen.width * 0.05f))
            {
                NotificationRect.x = NotificationRect.x + (Screen.width / 50);

                if (NotificationRect.x > (Screen.width * 0.05f))
                {
                    NotificationRect.x = Screen.width * 0.05f;
                    break;
                }
                yield return null;
            }
            yield return new WaitForSeconds(2.0f);
            // After a 2-second hold it slides back at the same speed until x passes one screen
            // width off-screen; the flags are then cleared so the next unlock can slide.
            while (NotificationRect.x > -Screen.width)
            {
                NotificationRect.x = NotificationRect.x - (Screen.width / 50);
                yield return null;

            }
            this.ShowNotification = false;
            this.NotificationInProgress = false;
        }
        yield return null;
    }
    public void SaveToCloud()
	{

	}
    /// <summary>
    /// Returns IsAmazonReady only when EnableGameCircle is set on Android, and true everywhere
    /// else.
    /// </summary>
    public bool IsActive()
    {
        if (EnableGameCircle && Application.platform == RuntimePlatform.Android)
        {
            return IsAmazonReady;
        }
        else
        {
            return true;
        }
    }

	/// <summary>
	/// Returns the instance that Awake registered.
	/// </summary>
	public static Achievements getInstance()
	{
		if(instance == null)
		{
			instance = new Achievements();
		}
		
		return instance;
	}
}
