using UnityEngine;

/// <summary>
/// Persistent singleton counting sessions, play time, game plays, ad views and new-game clicks
/// for the ad configuration request. It also advances the shop's free-ruby countdown with play
/// time. Counters are kept in PlayerPrefs and written every few seconds.
/// </summary>
public class SessionManager : MonoBehaviour
{
	public static SessionManager current = null;

	public int Sessions = 0;
	/// <summary>
	/// Whole seconds played over all sessions.
	/// </summary>
	public int TotalSessionLength = 0;
	/// <summary>
	/// Levels started; GameManager counts them.
	/// </summary>
	public int GamePlays = 0;
	public int BannerAdViews = 0;
	public int InterstitialAdViews = 0;
	public int NewGameAdClicks = 0;
	/// <summary>
	/// Fails in a row on the newest unlocked level; GuiMissionFailed counts, GuiLevelComplete
	/// clears.
	/// </summary>
	public int LastLevelFails = 0;

	/// <summary>
	/// Seconds between writes of the counters.
	/// </summary>
	private float saveInterval = 10f;
	private float secondCounter = 0f;
	private float saveCounter = 0f;

	void Awake()
	{
		if (current == null) {
			current = this;
			DontDestroyOnLoad(gameObject);

			Sessions = PlayerPrefs.GetInt("Session-Count", 0) + 1;
			TotalSessionLength = PlayerPrefs.GetInt("Session-Length", 0);
			GamePlays = PlayerPrefs.GetInt("Session-GamePlays", 0);
			BannerAdViews = PlayerPrefs.GetInt("Session-BannerViews", 0);
			InterstitialAdViews = PlayerPrefs.GetInt("Session-InterstitialViews", 0);
			NewGameAdClicks = PlayerPrefs.GetInt("Session-NewGameAdClicks", 0);
			LastLevelFails = PlayerPrefs.GetInt("Session-LastLevelFails", 0);
			// Only the session count is written here: the ruby countdown is not loaded yet.
			PlayerPrefs.SetInt("Session-Count", Sessions);
			PlayerPrefs.Save();
		} else {
			Destroy(gameObject);
		}
	}

	void Update()
	{
		// The free ruby becomes collectable in the shop once the countdown passes an hour.
		LevelFactory.RubyCountDown += Time.deltaTime;

		secondCounter += Time.deltaTime;
		while (secondCounter >= 1f) {
			secondCounter -= 1f;
			TotalSessionLength++;
		}

		saveCounter += Time.deltaTime;
		if (saveCounter >= saveInterval) {
			saveCounter = 0f;
			SaveCounters();
		}
	}

	void OnApplicationPause(bool isPaused)
	{
		if (isPaused) {
			SaveCounters();
		}
	}

	void OnApplicationQuit()
	{
		SaveCounters();
	}

	public void OnAdView(bool banner)
	{
		if (banner) {
			BannerAdViews++;
		} else {
			InterstitialAdViews++;
		}
	}

	private void SaveCounters()
	{
		PlayerPrefs.SetInt("Session-Count", Sessions);
		PlayerPrefs.SetInt("Session-Length", TotalSessionLength);
		PlayerPrefs.SetInt("Session-GamePlays", GamePlays);
		PlayerPrefs.SetInt("Session-BannerViews", BannerAdViews);
		PlayerPrefs.SetInt("Session-InterstitialViews", InterstitialAdViews);
		PlayerPrefs.SetInt("Session-NewGameAdClicks", NewGameAdClicks);
		PlayerPrefs.SetInt("Session-LastLevelFails", LastLevelFails);
		// Same key LevelFactory.SaveData writes; the countdown advances here between its saves.
		PlayerPrefs.SetFloat("Ruby-CountDown", LevelFactory.RubyCountDown);
		PlayerPrefs.Save();
	}
}
