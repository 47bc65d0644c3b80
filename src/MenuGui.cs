/*
 * Drives the main menu scene. On the first load it copies the store flags into LevelFactory, loads
 * saved data and starts achievements and the social login; after that, each frame it mirrors the
 * ad rotator's new-game promo and the shared music volume, and it handles the back key. Popups run
 * as coroutines: each calls SetButtonsEnabled(false), waits until its object is destroyed or
 * hidden, then re-enables the buttons. Most click handlers check IsActive first, and
 * UpdateFacebookConnectButton keeps the login buttons in the menu and in the settings window in
 * step with the login state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Elreno.Adrotator;

public class MenuGui : MonoBehaviour 
{	
	//gui
	static bool MenuInit= false;
	
	/// <summary>
	/// These buttons are switched together by SetButtonsEnabled while a popup is open.
	/// </summary>
	public Button[] UIButtons;
	
	public GameObject ConnectButton;
	public GameObject HighScoresButton;
	public GameObject RateButton;
	public GameObject LikeButton;

	public GameObject SettingsConnect;
	public GameObject SettingsLogout;

    public Texture[] Fruits;
	
	public GameObject RateUsPrefab;
	
	//platform
	public bool IsForSamsung = false;
	public bool IsForAmazon = false;
	public bool IsForNokia = false;
			
	public bool IsActive = true;
	/// <summary>
	/// Set once the first back press shows an exit interstitial, so the next back press quits
	/// instead of showing another one.
	/// </summary>
	bool ExitAdsShown= false;
	/// <summary>
	/// OnApplicationPause sets this flag. _OnLikeClick clears it and checks it a second later to
	/// tell whether the app link opened another app.
	/// </summary>
	bool _didLeftApp= false;
	/// <summary>
	/// Kept on the same 0–100 scale as LevelFactory.MusicVolume and divided by 100 for the
	/// AudioSource, so 50 gives a volume of 0.5.
	/// </summary>
	private float MusicVolume = 100;
	
	public Image NewGameIcon;
	/// <summary>
	/// Starts empty, so the first Update only touches the icon when the rotator already has a
	/// non-empty URL. Otherwise the icon keeps the state it has in the scene.
	/// </summary>
	private string NewGameURL= string.Empty;
	
	public GameObject SettingsWindow;
	
	/// <summary>
	/// Points at the latest menu, assigned at the end of every Awake.
	/// </summary>
	public static MenuGui current= null;
	// Use this for initialization
	void Awake() 
	{		
		if(!MenuInit)
		{
			Screen.sleepTimeout= SleepTimeout.NeverSleep;			
			MenuInit= true;			
			
			LevelFactory.IsForAmazon= IsForAmazon;
			LevelFactory.IsForSamsung= IsForSamsung;
			LevelFactory.IsForNokia= IsForNokia;
			
			if(Application.platform== RuntimePlatform.IPhonePlayer)
			{
				Application.targetFrameRate= 60;
			}
			
			LevelFactory.LoadGameData();
			
			Achievements.getInstance().Initialize();
			// If init finishes with a session already logged in, the login buttons switch. Start
			// repeats this check on later menu loads, where this callback is not registered again.
			SocialConnect.getInstance().Init((result)=>
			{
				if(SocialConnect.getInstance().IsLoggedIn())
				{
					UpdateFacebookConnectButton(true);
				}
			});
		}
		
		this.MusicVolume= LevelFactory.MusicVolume;
		GetComponent<AudioSource>().volume= this.MusicVolume / 100;
		if(!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}
		current= this;
	}
	
	void Start()
	{		
		if(SocialConnect.getInstance().IsLoggedIn())
		{
			UpdateFacebookConnectButton(true);
		}
		
		// The rate button replaces the like button unless the saved rate answer is "no" or there
		// is no rate link. In either of those cases the like button shows instead.
		if(PlayerPrefs.GetString(RateUs.RateSaveKey, string.Empty)!= "no" && Util.GetRateLink()!= string.Empty)
		{
			this.RateButton.SetActive(true);
			this.LikeButton.SetActive(false);
		}
		else
		{
			this.RateButton.SetActive(false);
			this.LikeButton.SetActive(true);
		}
	}	
	
	// Update is called once per frame
	void Update() 
	{	
		// Compares against the last URL seen, so the icon is only reworked when the rotator's
		// promo changes, not every frame.
		if(this.NewGameURL != MyAdRotator.current.NewGameURL)
		{
			this.NewGameURL= MyAdRotator.current.NewGameURL;
			if(this.NewGameURL == string.Empty)
			{
				this.NewGameIcon.gameObject.SetActive(false);
			}
			else
			{			
				string code= MyAdRotator.current.NewGameCode;
				// An empty code has no click flag, so its icon always shows. Otherwise the icon
				// stays hidden once OnNewGameButtonClick has stored "yes" under the code plus
				// "_adclicked".
				if(code == string.Empty || PlayerPrefs.GetString(code+"_adclicked", "no")== "no")
				{
					this.NewGameIcon.sprite= MyAdRotator.current.NewGameIcon;	
					this.NewGameIcon.gameObject.SetActive(true);
				}			
				else
				{
					this.NewGameIcon.gameObject.SetActive(false);
				}
			}
		}
		
		if(Application.platform == RuntimePlatform.Android || Application.platform== RuntimePlatform.WP8Player)
		{
			//is Android or Windows Phone
			if(this.IsActive && Input.GetKeyDown(KeyCode.Escape))
			{				
				//show exit ads if guy is quitting application					
                if(!this.ExitAdsShown && MyAdRotator.current.IsInterstitialsLoaded() && MyAdRotator.current.AllowExitAds)
				{
					this.ExitAdsShown= true;
					MyAdRotator.current.ShowInterstitials(true);
				}
				else
				{
					MyAdRotator.current.ShutDown();
					Application.Quit();
				}
			}
		}
		
		// Picks up changes made to LevelFactory.MusicVolume outside this class on the next frame.
		if(MusicVolume != LevelFactory.MusicVolume)
		{
			MusicVolume = LevelFactory.MusicVolume;
			GetComponent<AudioSource>().volume = MusicVolume / 100;
		}
	}
	
	public void ShowLeaderboard()
	{
		this.StartCoroutine(this._ShowLeaderboards());
	}
	
	IEnumerator _ShowLeaderboards()
	{
		this.SetButtonsEnabled(false);
		GameObject leaderboardObject = GameObject.Instantiate(Resources.Load("Prefabs/Leaderboard") as GameObject, transform.position, Quaternion.identity);
		leaderboardObject.GetComponent<Leaderboard>().parentMenu= this;
		
		// A destroyed Unity object compares as false, so this loop waits one frame at a time until
		// the leaderboard is destroyed.
		while(leaderboardObject)
		{
			yield return null;
		}
		SetButtonsEnabled(true);
	}	
	
	public void OnPlayClick()
	{
		if(!this.IsActive)
		{
			return;
		}
		MyAdRotator.current.RequestInterstitials();
		SoundManager.current.PlayClickSound();
		SceneManager.LoadScene("Chapters");
	}
	
	void OnApplicationPause( bool inIsPause )
	{
		if(inIsPause)
		{
			this._didLeftApp= true;
		}
	}
	
	public void OnLikeClick()
	{
		if(!this.IsActive)
		{
			return;
		}
		this.StartCoroutine(this._OnLikeClick());	
	}
	
	IEnumerator _OnLikeClick()
	{
		SoundManager.current.PlayClickSound();	
		
		yield return new WaitForSeconds(0.5f);
		
		this._didLeftApp= false;			
		// Tries the app link first. If the app is paused within the next second,
		// OnApplicationPause sets _didLeftApp and the web fallback below is skipped.
		Application.OpenURL("fb://page/000000000000000");
				
		yield return new WaitForSeconds(1.0f);
		
		// If the app is still not paused after a second, the app link did nothing, so the page
		// opens in the browser instead.
		if(!this._didLeftApp)
		{
			Application.OpenURL("https://www.facebook.com/ExampleGamePage");				
		}		
		yield return null;
	}
	
	public void OnTwitterClick()
	{
		if(!this.IsActive)
		{
			return;
		}
		SoundManager.current.PlayClickSound();
		Application.OpenURL("https://twitter.com/examplegamepage");	
	}
	
	public void OnGooglePlusClick()
	{
		if(!this.IsActive)
		{
			return;
		}
		SoundManager.current.PlayClickSound();
		Application.OpenURL("https://plus.google.com/000000000000000000000");	
	}
	
	public void OnRateClick()
	{
		if(!this.IsActive)
		{
			return;
		}
		SoundManager.current.PlayClickSound();
		this.StartCoroutine(this.ShowRate());
	}
	
	IEnumerator ShowRate()
	{
		this.SetButtonsEnabled(false);
		
		GameObject rateObj = GameObject.Instantiate(this.RateUsPrefab, transform.position, Quaternion.identity);
		
		// Polled every half second until the rate popup object is destroyed.
		while(rateObj)
		{
			yield return new WaitForSeconds(0.5f);
		}	
	
		this.SetButtonsEnabled(true);
		yield return null;
	}
	
	public void OnInviteClick()
	{
		if(!this.IsActive)
		{
			return;
		}
		
		SoundManager.current.PlayClickSound();
		SocialConnect.getInstance().InviteFriends();
	}
	
	public void OnLeaderboardsClick()
	{
		if(!this.IsActive)
		{
			return;
		}
		
		SoundManager.current.PlayClickSound();
		// When EnableGameCircle is set, the achievements' own leaderboards show and the social
		// path is skipped.
		if(Achievements.getInstance().EnableGameCircle)
		{
			Achievements.getInstance().ShowLeaderboards();
		}
		else
		{
			if(SocialConnect.getInstance().IsLoggedIn())
			{
				//open fb leaderboards			
				this.ShowLeaderboard();
			}
			else
			{
				// Here the leaderboard opens even when login fails. OnHighScoresClick, by
				// contrast, opens it only after a successful login.
				SocialConnect.getInstance().FBConnect((result)=>
				{	
					if(result)
					{
						this.UpdateFacebookConnectButton(true);	
					}
					this.ShowLeaderboard();
				});
			}
		}
	}
	
	public void OnHighScoresClick()
	{
		if(!this.IsActive)
		{
			return;
		}
		
		SoundManager.current.PlayClickSound();
		//open fb highscores if logged in... otherwise perform login
		if(SocialConnect.getInstance().IsLoggedIn())
		{
			//open fb leaderboards			
			this.ShowLeaderboard();
		}
		else
		{
			SocialConnect.getInstance().FBConnect((result)=>
			{
				if(result)
				{
					this.UpdateFacebookConnectButton(true);
					this.ShowLeaderboard();
				}
			});
		}
	}
	
	public void OnAchievementsClick()
	{
		if(!this.IsActive)
		{
			return;
		}
		
		SoundManager.current.PlayClickSound();
		Achievements.getInstance().ShowAchivements(this);
	}
	
	public void OnSettingsClick()
	{
		if(!this.IsActive)
		{
			return;
		}
		// Cleared here before the coroutine starts so a second tap in the same frame cannot open
		// settings twice; SetButtonsEnabled sets it again once the window is hidden.
		this.IsActive= false;
		this.StartCoroutine(this._OnSettingsClick());
	}
	
	IEnumerator _OnSettingsClick()
	{
		this.SetButtonsEnabled(false);
		SoundManager.current.PlayClickSound();
		
		this.SettingsWindow.SetActive(true);
		// Waits until something else deactivates the settings window, then re-enables the buttons
		// and IsActive.
		while(this.SettingsWindow.activeInHierarchy)
		{
			yield return null;
		}	
	
		SetButtonsEnabled(true);
		yield return null;
	}
	
	public void OnNewGameButtonClick()
	{
		if(!this.IsActive)
		{
			return;
		}
		
		// With an empty code nothing is saved, so the icon stays visible after the click.
		if(MyAdRotator.current.NewGameCode != string.Empty)
		{
			PlayerPrefs.SetString(MyAdRotator.current.NewGameCode+"_adclicked", "yes");
			this.NewGameIcon.gameObject.SetActive(false);
		}
		SessionManager.current.NewGameAdClicks++;
		
		Application.OpenURL(MyAdRotator.current.NewGameURL);
	}
	
	/// <summary>
	/// True enables the buttons and false disables them; IsActive follows the same value, so every
	/// click handler stays blocked while a popup is open.
	/// </summary>
	public void SetButtonsEnabled( bool enabled )
	{
		for(int i=0; i<this.UIButtons.Length; i++)
		{
				this.UIButtons[i].enabled= enabled;
		}
		this.IsActive = enabled;
	}
	
	public void ConnectFacebook()
	{	
		SoundManager.current.PlayClickSound();
		
		SocialConnect.getInstance().FBConnect((result)=>
		{
			if(result)
			{
				this.UpdateFacebookConnectButton(true);
			}
		});
	}
	
	public void LogoutFacebook()
	{
		SocialConnect.getInstance().Logout();
		// The buttons switch to the logged-out state right after Logout is called, without waiting
		// for any result.
		this.UpdateFacebookConnectButton(false);
	}
	
	public void UpdateFacebookConnectButton(bool connected)
	{
		// The main menu and the settings window each have a connect/logout pair. The connected
		// state hides the connect buttons and shows high scores and logout; the other state does
		// the reverse.
		if(connected)
		{
			this.ConnectButton.SetActive(false);
			this.HighScoresButton.SetActive(true);
			this.SettingsConnect.SetActive(false);
			this.SettingsLogout.SetActive(true);
		}
		else
		{
			this.ConnectButton.SetActive(true);
			this.HighScoresButton.SetActive(false);
			this.SettingsConnect.SetActive(true);
			this.SettingsLogout.SetActive(false);
		}
	}
}
