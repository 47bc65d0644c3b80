/*
 * Drives the settings panel. Sound and music volume change in steps of 20 within 0–100, are saved
 * to PlayerPrefs, and are shown as lit bar objects. A single confirm window with swappable message
 * objects serves logout, cloud save and cloud load. The coroutines for these actions clear
 * IsActive and wait until the window closes, which blocks the other buttons in the meantime. Save
 * and load post form data to fixed URLs with an MD5 hash. Load checks the response hash and then
 * writes ruby and level entries back into PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using Elreno.Adrotator;
using AssemblyCSharp;
using System;

public class SettingsUI : MonoBehaviour {

	public GameObject[] SoundVolumes;
	public GameObject[] MusicVolumes;

	public GameObject ConfirmWindow;
	public GameObject[] ConfirmMessages;
	/// <summary>
	/// Set to true only by AcceptConfirm. Closing the window any other way leaves it false, which
	/// counts as a refusal.
	/// </summary>
	private bool confirmResult;
    public GameObject ConfirmYesButton;
	public GameObject ConfirmNoButton;
    public GameObject ConfirmcloseButton;

	/// <summary>
	/// Cleared while a confirm coroutine runs, so that public handlers return early.
	/// </summary>
	private bool IsActive = true;

	private string SaveURL = "https://saves.example/fruitbump/server/save.php";
	private string LoadURL = "https://saves.example/fruitbump/server/load.php";
	/// <summary>
	/// Mixed into every request hash and into the check on the load response.
	/// </summary>
	private string secret = "YOUR_SHARED_SECRET";

	void OnEnable(){
		UpdateVolumeBars ();
		ConfirmWindow.SetActive (false);
        ConfirmcloseButton.SetActive(false);
        ConfirmYesButton.SetActive(true);
        ConfirmNoButton.SetActive(true);
	}

	void Update(){
		// Escape closes an open confirm window first. Only when none is open does it close the
		// panel, and that still requires IsActive.
		if (ConfirmWindow.activeInHierarchy) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				CloseConfirm ();
			}
		} else {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				CloseSettings ();
			}
		}
	}

	public void OnConnectClick(){
		if (!IsActive)
			return;

		SoundManager.current.PlayClickSound ();
		MenuGui.current.ConnectFacebook ();
	}

	public void OnLogoutClick(){
		if (!IsActive)
			return;

		SoundManager.current.PlayClickSound ();
		StartCoroutine (_OnLogoutClick ());
	}
	
	IEnumerator _OnLogoutClick(){
		IsActive = false;
		ConfirmWindow.SetActive (true);
		ShowConfirm (0);
		// Reset before waiting, so a result left over from an earlier dialog is not reused.
		confirmResult = false;
		// Closing the window through Accept, Reject, Close or Escape ends this wait.
		while (ConfirmWindow.activeInHierarchy) {
			yield return null;
		}
		IsActive = true;
		if (confirmResult) {
			MenuGui.current.LogoutFacebook ();
		}
		yield return null;
	}

	void ShowConfirm(int message){
		// Hides every message before showing one. The message index must be within
		// ConfirmMessages.
		for (int i = 0; i < ConfirmMessages.Length; i++) {
			ConfirmMessages [i].SetActive (false);
		}
        ConfirmcloseButton.SetActive(false);
        ConfirmWindow.SetActive (true);
		ConfirmMessages [message].SetActive (true);
	}

	public void AddSound(){
		if (!IsActive)
			return;
		
		// Clamped, so a volume of 100 plus 20 stays at 100.
		LevelFactory.SoundVolume = Mathf.Clamp (LevelFactory.SoundVolume + 20, 0, 100);
		PlayerPrefs.SetInt ("Sound-Volume", LevelFactory.SoundVolume);
		UpdateVolumeBars ();
		
		SoundManager.current.PlayClickSound ();
	}
	public void ReduceSound(){
		if (!IsActive)
			return;
		
		LevelFactory.SoundVolume = Mathf.Clamp (LevelFactory.SoundVolume - 20, 0, 100);
		PlayerPrefs.SetInt ("Sound-Volume", LevelFactory.SoundVolume);
		UpdateVolumeBars ();

		SoundManager.current.PlayClickSound ();
	}
	public void AddMusic(){
		if (!IsActive)
			return;

		SoundManager.current.PlayClickSound ();

		LevelFactory.MusicVolume = Mathf.Clamp (LevelFactory.MusicVolume + 20, 0, 100);
		PlayerPrefs.SetInt ("Music-Volume", LevelFactory.MusicVolume);
		UpdateVolumeBars ();
	}
	public void ReduceMusic(){
		if (!IsActive)
			return;

		SoundManager.current.PlayClickSound ();

		LevelFactory.MusicVolume = Mathf.Clamp (LevelFactory.MusicVolume - 20, 0, 100);
		PlayerPrefs.SetInt ("Music-Volume", LevelFactory.MusicVolume);
		UpdateVolumeBars ();
	}

	public void CloseSettings(){
		if (!IsActive)
			return;

		SoundManager.current.PlayClickSound ();

		gameObject.SetActive (false);
	}

	void UpdateVolumeBars(){
		// Integer division happens before Ceil, so each full 20 lights one bar: 60 lights the
		// first three and 50 lights two.
		float soundBars = Mathf.Ceil (LevelFactory.SoundVolume / 20);
		for (int i = 0; i < SoundVolumes.Length; i++) {
			if (i < soundBars) {
				SoundVolumes [i].SetActive (true);
			} else {
				SoundVolumes [i].SetActive (false);
			}
		}
		float musicBars = Mathf.Ceil (LevelFactory.MusicVolume / 20);
		for (int i = 0; i < MusicVolumes.Length; i++) {
			if (i < musicBars) {
				MusicVolumes [i].SetActive (true);
			} else {
				MusicVolumes [i].SetActive (false);
			}
		}
	}

	public void RejectConfirm(){
		SoundManager.current.PlayClickSound ();
		confirmResult = false;
		ConfirmWindow.SetActive (false);
	}

	public void AcceptConfirm(){
		SoundManager.current.PlayClickSound ();
		confirmResult = true;
		ConfirmWindow.SetActive (false);
	}

	public void CloseConfirm(){
		SoundManager.current.PlayClickSound ();

		ConfirmWindow.SetActive (false);

        // Restores the yes/no layout that SaveGame and the load path hide while they show a
        // result.
        ConfirmYesButton.SetActive(true);
        ConfirmNoButton.SetActive(true);
        ConfirmcloseButton.SetActive(false);
	}

	public void OnSaveGameClick(){
		if (!IsActive)
			return;

		SoundManager.current.PlayClickSound ();
		
		if (SocialConnect.getInstance ().IsLoggedIn ()) {
			StartCoroutine (SaveGame ());
		} else {
			// When not logged in, the user connects first. The save starts only if the connect
			// callback reports success.
			SocialConnect.getInstance().FBConnect(delegate(bool result) {
				
				if(result){
					MenuGui.current.UpdateFacebookConnectButton(true);
					StartCoroutine (SaveGame ());
				}
			});
		}
	}

	IEnumerator SaveGame (){
		IsActive = false;
        // Hides yes/no, since message 2 is shown while the request runs and only a close button
        // appears afterwards.
        ConfirmYesButton.SetActive(false);

        ConfirmNoButton.SetActive(false);
		ShowConfirm (2);
		// Builds a payload such as "ruby:12;level1:…;level3:…;". Only levels with at least one
		// star are included, each taking its raw PlayerPrefs string "level-N".
		string data = "ruby:" + LevelFactory.RubyCount + ";";
		for (int i = 0; i < LevelFactory.MaxLevels; i++) {
			LevelResult result = LevelFactory.GetLevelResult (i + 1);
			if (result.stars > 0) {
				data += "level" + (i + 1) + ":" + PlayerPrefs.GetString ("level-" + (i + 1), string.Empty) + ";";
			}
		}

		string token = SocialConnect.getInstance().GetAccessToken ();
		string time = System.DateTime.Now.ToString ();
		string platform = "android";
		if (MyAdRotator.current.Market == MyAdRotator.AndroidMarkets.Amazon) {
			platform = "amazon";
		}
		if (MyAdRotator.current.Market == MyAdRotator.AndroidMarkets.Samsung) {
			platform = "samsung";
		}
		// The hash covers token, secret, payload, time and platform in this order. The same values
		// are sent as separate fields.
		var hash = Util.MD5 (token + secret + data + time + platform);

		WWWForm form = new WWWForm ();
		form.AddField ("token", token);
		form.AddField ("platform", platform);
		form.AddField ("hash", hash);
		form.AddField ("data", data);
		form.AddField ("time", time);
		form.AddField ("stars", LevelFactory.getTotalStars());
		form.AddField ("version", LevelFactory.version);
		form.AddField ("random", AdRotatorConfig.current.randomId);
		form.AddField ("advertid", Util.GetAdvertisingId());

		WWW request = new WWW(SaveURL, form);
		yield return request;
		
		if (string.IsNullOrEmpty(request.error))
		{
			// Only a body of exactly "ok" counts as success (message 3). An error or any other
			// body shows message 5.
			if (request.text == "ok") {
				ShowConfirm (3);
			} else {
				ShowConfirm (5);
			}
		}
		else
		{
			ShowConfirm (5);
		}
		request.Dispose ();

        ConfirmcloseButton.SetActive(true);

		// The close button now ends this wait and re-enables the panel.
		while (ConfirmWindow.activeInHierarchy) {
			yield return null;
		}
		IsActive = true;
	}

	public void OnLoadGameClick(){
		if (!IsActive)
			return;

		SoundManager.current.PlayClickSound ();

		if (SocialConnect.getInstance ().IsLoggedIn ()) {

			StartCoroutine (_OnLoadGameClick ());
		} else {
			SocialConnect.getInstance().FBConnect(delegate(bool result) {
				
				if(result){
					StartCoroutine (_OnLoadGameClick ());
					MenuGui.current.UpdateFacebookConnectButton(true);
				}
			});
		}
	}

	IEnumerator _OnLoadGameClick(){
		IsActive = false;
		ConfirmWindow.SetActive (true);
		ShowConfirm (1);
		confirmResult = false;
		while (ConfirmWindow.activeInHierarchy) {
			yield return null;
		}
		// Refusing skips the request, and the wait loop below then ends at once because the window
		// is already closed.
		if (confirmResult) {
            ConfirmYesButton.SetActive(false);
            ConfirmNoButton.SetActive(false);
			ShowConfirm (2);
			var time = System.DateTime.Now.ToString ();
			string token = SocialConnect.getInstance ().GetAccessToken ();
			// The hash covers token, secret and time. The same time string is reused below to
			// check the response.
			var hash = Util.MD5 (token + secret + time);
			WWWForm form = new WWWForm ();
			form.AddField ("token", token);
			form.AddField ("hash", hash);
			form.AddField ("time", time);
			form.AddField ("version", LevelFactory.version);
			form.AddField ("stars", LevelFactory.getTotalStars());
			
			WWW request = new WWW(LoadURL, form);
			yield return request;
			
			if (string.IsNullOrEmpty(request.error))
			{
				if(request.text == "no"){
					ShowConfirm(5);
				}else{
					ShowConfirm(4);
					// Expects three space-separated parts: a Base64 payload, its hash, and the
					// server's star total.
					string[] raw = request.text.Split(' ');
					if(raw.Length==3){
						int totalStars = 0;
						int.TryParse(raw[2], out totalStars);
						// Refuses the load when local progress has more stars than the save, so a
						// newer local state is not overwritten.
						if(LevelFactory.getTotalStars() > totalStars){
							ShowConfirm(5);
						}else{
							if(Util.MD5(raw[0] + secret+time) == raw[1]){
								// The decoded payload has the same "key:value;" form that SaveGame
								// builds. The empty entry after the last ';' matches neither
								// prefix and is skipped.
								string data =  System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(raw[0]));
								string[] saveData = data.Split(';');
								int highestLevel = 0;
								for(int i=0; i<saveData.Length; i++){
									if(saveData[i].StartsWith("ruby")){
										int rubies = 0;
										string[] v = saveData[i].Split(':');
										int.TryParse(v[1], out rubies);
										// Rubies only ever increase; a lower saved count is
										// ignored.
										if(rubies > LevelFactory.RubyCount){
											LevelFactory.RubyCount = rubies;
											PlayerPrefs.SetInt("ruby", rubies);
										}
									}
									if(saveData[i].StartsWith("level")){
										string[] v = saveData[i].Split(':');
										int level = 0;
										// Substring(5) drops the "level" prefix, so "level3:x"
										// stores x under "level-3" and can set highestLevel to 3.
										int.TryParse(v[0].Substring(5), out level);
										PlayerPrefs.SetString("level-"+level, v[1]);

										if(highestLevel < level)
											highestLevel = level;
									}
								}
								// With highestLevel 3, "levels" becomes 4. The game data is then
								// reloaded from PlayerPrefs and saved to disk.
								PlayerPrefs.SetInt("levels", highestLevel+1);
								LevelFactory.LoadGameData();
								PlayerPrefs.Save();
							}else{
								ShowConfirm(5);
							}

						}
					}else{
						ShowConfirm(5);
					}
				}
			}
			else
			{
				ShowConfirm(5);
			}
			request.Dispose ();

            ConfirmcloseButton.SetActive(true);

		}
        while (ConfirmWindow.activeInHierarchy) {
			yield return null;
		}
		IsActive = true;
		yield return null;
	}
	
}
