/*
 * Wraps the Facebook SDK for login, sharing, invites and purchase logging, and posts score and
 * play statistics to a web server as form data with a hash field. Awake keeps one persistent
 * instance, or getInstance creates one, and Awake also fills appEventParams with a platform tag
 * that OnPurchase reuses. Init and FBConnect report login state through a ConnectionHandler, and
 * the share and invite methods go through FBConnect first. Uploads run as coroutines started by
 * SubmitScore and SubmitStats; the score upload also reads the unlock count from Achievements.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using Elreno.Adrotator;
public class SocialConnect : MonoBehaviour
{

    public delegate void ConnectionHandler(bool result);

    public string LeaderBoardURL = "https://www.game-server.example/fruitbump/server/leaderboards.php";
    string StatsURL = "http://www.game-server.example/fruitbump/server/stats.php";

    string FeedLink = "https://www.game-server.example/fb/fruitbump/";
    string FeedPicture = "https://www.game-server.example/fruitbump/images/icon.png";
    /// <summary>
    /// Appended last to each hash input and never sent as a field itself.
    /// </summary>
    string hashKey = "YOUR_HASH_KEY";
    /// <summary>
    /// Goes into both hash inputs, the score URL's "lb" query and the stats form's "lb" field.
    /// </summary>
    public int leaderboardId = 1;
    
    Dictionary<string, object> appEventParams = new Dictionary<string,object>();
	private static SocialConnect instance;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(this);
			instance = this;
            // Starts as "android" and is overridden for iPhone or for Android store builds; any
            // other platform keeps "android".
            this.appEventParams["platform"] = "android";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                this.appEventParams["platform"] = "iphone";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (LevelFactory.IsForAmazon)
                {
                    this.appEventParams["platform"] = "amazon";
                }
                else if (LevelFactory.IsForSamsung)
                {
                    this.appEventParams["platform"] = "samsung";
                }
            }

        } else 
    	{
        	Destroy(gameObject);
    	}
    }
    public void Init(ConnectionHandler callback)
    {
        bool FirstInit = false;
        // The first call ever sees "yes", and the flag is immediately written "no", so only the
        // first launch counts as FirstInit.
        if (PlayerPrefs.GetString("FacebookFirstInit", "yes") == "yes")
        {
            FirstInit = true;
        }
        PlayerPrefs.SetString("FacebookFirstInit", "no");
        PlayerPrefs.Save();
        if (!FB.IsInitialized)
        {
            // FB.Init runs only after an earlier successful init, on iPhone, or on first launch.
            // The callback is called only from the init completion, so it never fires when FB is
            // already initialized or none of these conditions hold.
            if (PlayerPrefs.GetString("Facebook-Init", "no") == "yes" || Application.platform == RuntimePlatform.IPhonePlayer || FirstInit)
            {
                FB.Init(delegate() {
                    FB.ActivateApp(); PlayerPrefs.SetString("Facebook-Init", "yes");
                    PlayerPrefs.Save();
                    if (IsLoggedIn())
                    {
                        callback(true);
                    }
                    else
                    {
                        callback(false);
                    }
                }, OnHideUnity);
            }
            
        }
        
    }
    // Common method to Initialize and Login to Facebook
    public void FBConnect(ConnectionHandler callback)
    {
        // If already logged in, the callback gets true at once; otherwise login is requested with
        // three read permissions. The callback reports FB.IsLoggedIn afterward, so a cancelled or
        // failed login gives false. The uninitialized branch runs FB.Init first, then does the
        // same.
        if (FB.IsInitialized)
        {
            if (FB.IsLoggedIn)
            {
                callback(true);
            }
            else
            {
                FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, (result) =>
                    {
                        if (FB.IsLoggedIn)
                        {
                            callback(true);
                        }
                        else
                        {
                            callback(false);
                        }
                    });
                FB.ActivateApp();
            }

        }
        else
        {
            FB.Init(delegate()
            {
                FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, (result) =>
                {
                    if (FB.IsLoggedIn)
                    {
                        callback(true);
                    }
                    else
                    {
                        callback(false);
                    }
                });
                FB.ActivateApp();
            }, OnHideUnity);
        }
    }

    public bool IsLoggedIn() {
        return FB.IsLoggedIn;
    }

	public string getUserId() {
		// Returns an empty string when logged out, the same as GetAccessToken.
		if( IsLoggedIn())
			return AccessToken.CurrentAccessToken.UserId;

        return string.Empty;
    }

    public string GetAccessToken()
    {
        if (IsLoggedIn())
        {
            return AccessToken.CurrentAccessToken.TokenString;
        }
        return string.Empty;
    }

    private void OnHideUnity(bool isGameShown)
    {
        // Freezes game time via timeScale while Facebook UI hides the game, and restores it when
        // the game is shown again.
        if (!isGameShown)
        {
            // pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // start the game back up - we're getting focus again
            Time.timeScale = 1;
        }
    }

	public void SubmitScore(int levelScore,int levelStars,int levelNumber) {
		if (IsLoggedIn()) {
			// Does nothing when logged out, since the upload needs the access token.
			StartCoroutine(PostScore(levelScore,levelStars,levelNumber));
		}
	}

	private IEnumerator PostScore(int levelScore,int levelStars,int levelNumber) {
		// The hash covers the token, total score, leaderboard id and hashKey joined by colons, in
		// that order; changing the order or any separator changes the hash. Level score and stars
		// are sent but not hashed.
		int totalScore = LevelFactory.getTotalScore();
		string accessToken = GetAccessToken();
		string hash = Util.MD5(accessToken+":"+totalScore+":"+leaderboardId+":"+hashKey);

		WWWForm form = new WWWForm();
		form.AddField("token",accessToken);
		form.AddField("score", totalScore);
		form.AddField("stars", LevelFactory.getTotalStars());
        // Sends the level before the last unlocked one, plus the unlock count from
        // Achievements.getInstance.
        form.AddField("level", LevelFactory.lastUnlockedLevel - 1);
		form.AddField("levelScore",levelScore);
		form.AddField("levelStars",levelStars);
		form.AddField("levelNumber",levelNumber);
        form.AddField("achievements", Achievements.getInstance().GetAchivementCount());
		form.AddField("hash",hash);
        form.AddField("random", AdRotatorConfig.current.randomId);
		
		// The leaderboard id and the "save" action go in the query string and the rest goes in the
		// POST body; the response is not read before Dispose.
		WWW www = new WWW( LeaderBoardURL + "?lb=" + leaderboardId + "&ac=save", form);
		yield return www;
		www.Dispose();
		yield return null;
	}

	public void LevelCompleteShare(int level,int stars,int score) {
		string linkTitle = "I just completed Level " + level + " in Fruit Bump!";
		
		FBConnect((isConnected) => {
			if(isConnected) {
                    // The link names the user id as challenger, or "guest" when not logged in; the
                    // share result is ignored.
                    FB.FeedShare(
                    string.Empty,
                    new System.Uri(this.FeedLink+"/?challenger="+(FB.IsLoggedIn?getUserId():"guest")+"&ref=invite"),
                    linkTitle,
                    "Can you beat my score?",
                    "Come and play Fruit Bump with me.",
                    new System.Uri(this.FeedPicture),
                    string.Empty,
                    delegate(IShareResult result)
                    {
                    });
			}
		});
	}

	public void InviteFriends() {
		FBConnect ((isConnected) => {
			if(isConnected) {
				// Sends the invite with no preset recipients or filters and caps the dialog at 5
				// recipients.
				FB.AppRequest(
					"Come Play Fruit Bump with me!",
					null,
					null,
					null,
					5,
					string.Empty,
					"Invite Friends",
					delegate (IAppRequestResult result) {
				});
			}
		});
	}

	public void SubmitStats(int level,int score,int stars,bool result,int seconds,int moves) {
		// Unlike SubmitScore, sends stats whether or not the user is logged in.
		StartCoroutine(PostStats(level,score,stars,result,seconds,moves));
	}

	private IEnumerator PostStats(int level,int score,int stars,bool result,int seconds,int moves) {
		// Only level and score are hashed, with the id and key; stars, time, moves and result are
		// sent unhashed.
		string hash = Util.MD5(level + ":" + score + ":" + leaderboardId + ":" + hashKey);
		WWWForm form = new WWWForm();
		form.AddField("hash",hash);
		form.AddField("lb",leaderboardId);
		form.AddField("stars", stars);
		form.AddField("level", level);
		form.AddField("score", score);
		form.AddField("seconds",seconds);
		form.AddField("moves",moves);
		form.AddField("mode","1");
		form.AddField("version",LevelFactory.version);
        form.AddField("random", AdRotatorConfig.current.randomId);
		
		
		if(result)
		   form.AddField("result","1");
		else
		   form.AddField("result","0");

		
		// Picks the platform label from the runtime: Android is split by store flags, and anything
		// not listed is labelled "Editor".
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			form.AddField("platform","iOS");
		}else
		if(Application.platform == RuntimePlatform.WP8Player) {
			form.AddField("platform","WP8");
		}else
		if(Application.platform == RuntimePlatform.Android) {
			if(LevelFactory.IsForAmazon) {
				form.AddField("platform","Amazon");
			}else
			if(LevelFactory.IsForSamsung) {
				form.AddField("platform","Samsung");
			}else {
				form.AddField("platform","Android");
			}
		}else {
			form.AddField("platform","Editor");
		}
		
		
		WWW www = new WWW( this.StatsURL, form);
		yield return www;
		www.Dispose();
		yield return null;
	}

	public void OnPurchase(float amount,string itemName) {
		if(FB.IsInitialized) {
            // param is the same dictionary as appEventParams, so "item" stays in it and is
            // overwritten on the next purchase. Amounts are always logged as USD.
            Dictionary<string, object> param = appEventParams;
            param["item"] = itemName;
			FB.LogPurchase(amount,"USD",param);
		}
	}

	public void Logout() {
		//Facebook Logout
		if( IsLoggedIn())
    		FB.LogOut();
	}

	public static SocialConnect getInstance()
	{
		if( instance == null ) {
			// AddComponent runs Awake, which registers the new object as the persistent instance
			// before it is returned.
			instance = new GameObject("SocialConnect").AddComponent<SocialConnect>();
		}
		
		return instance;		
	}
}
