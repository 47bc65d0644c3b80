/*
 * Turns a space-separated configuration string into ad settings and answers which network should
 * serve each ad kind. LoadConfiguration restarts a coroutine that either uses the built-in default
 * or posts device and session figures to ConfigURL and uses the response text. Flag substrings in
 * that text then enable or disable networks, set timing on MyAdRotator.current, fill the banner,
 * interstitial and video network lists and may trigger new-game promotion loading, before
 * MyAdRotator.current.OnConfigurationLoaded is called. The getNext* methods walk those lists
 * forward from a given network, and MyAdRotator uses them to choose networks and fall back to the
 * next one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elreno.Adrotator
{

    class AdRotatorConfig : MonoBehaviour
    {
        public GameObject ChartboostObject;

        public bool ShowJewelMashIcon;
        /// <summary>
        /// Set by the first instance's Awake. A later instance leaves it unchanged but is not
        /// destroyed here.
        /// </summary>
        public static AdRotatorConfig current = null;
        public string ConfigURL = string.Empty;
        public bool AllowRemoveAds = true;

        /// <summary>
        /// Holds the last text that was applied. It starts empty and keeps its previous value when
        /// a download fails.
        /// </summary>
        private string configuration = string.Empty;
        /// <summary>
        /// All three lists start empty, so until a configuration is parsed every getNext* call
        /// returns string.Empty and every Is*NetworkActive call returns false.
        /// </summary>
        private string[] bannerNetworks = new string[0];
        private string[] interstitialNetworks = new string[0];
        private string[] videoNetworks = new string[0];
        /// <summary>
        /// Used when ConfigURL is empty. Its "vcfg-" token lists no codes, so the video list comes
        /// out empty and no video network is ever chosen.
        /// </summary>
        private string defaultConfig = "bcfg-am-fa-ad fcfg-am-ch-un-fa vcfg-";
		/// <summary>
		/// Persisted under "AdRotatorRandom", so the same id is sent with every configuration
		/// request across launches.
		/// </summary>
		public string randomId = string.Empty;
        public bool IsAdsRemoved = false;

        /// <summary>
        /// Only the first instance initialises. It reuses the stored id, or generates and saves one
        /// the first time.
        /// </summary>
        private void Awake()
        {
            if (current == null)
            {
                current = this;
                randomId = PlayerPrefs.GetString("AdRotatorRandom", string.Empty);

                if (randomId == string.Empty)
                {
                    randomId = GenerateUniqueId(64);
                    PlayerPrefs.SetString("AdRotatorRandom", randomId);
                    PlayerPrefs.Save();
                }

                // Ads count as removed only when the stored value is exactly "yes". A missing key
                // reads as "no".
                if(PlayerPrefs.GetString("RemoveAds", "no") == "yes"){
                  IsAdsRemoved = true;
                } else
                {
                   IsAdsRemoved = false;
                }

                   
            }
        }

        

        public void LoadConfiguration()
        {

            // Stops an in-progress request so that an older response cannot be applied after a
            // newer load starts. LoadConfig is the only coroutine this component starts.
            StopAllCoroutines();
            StartCoroutine(LoadConfig());
        }

      

        private IEnumerator LoadConfig()
        {

     

            // With no URL, the default string is applied without any network request.
            if (ConfigURL == string.Empty)
            {
                configuration = defaultConfig;

            }
            else
            {
                WWWForm form = new WWWForm();

                // Market Amazon sends "amazon" and Samsung sends "samsung". GooglePlay and Nokia
                // both send "android".
                string platform = "android";
                if (MyAdRotator.current.Market == MyAdRotator.AndroidMarkets.Amazon) platform = "amazon";
                if (MyAdRotator.current.Market == MyAdRotator.AndroidMarkets.Samsung) platform = "samsung";

                form.AddField("platform", platform);
                form.AddField("version", LevelFactory.version);

                form.AddField("rnd", randomId);
                form.AddField("purchases", LevelFactory.TotalPurchases.ToString());
                form.AddField("rubies", LevelFactory.RubyCount.ToString());
                form.AddField("lastlevel", LevelFactory.lastUnlockedLevel.ToString());
                form.AddField("advertid", Util.GetAdvertisingId());
                form.AddField("sessions", SessionManager.current.Sessions.ToString());
                form.AddField("sessionlength", SessionManager.current.TotalSessionLength.ToString());
                form.AddField("gameplays", SessionManager.current.GamePlays.ToString());
                form.AddField("banners", SessionManager.current.BannerAdViews.ToString());
                form.AddField("interstitials", SessionManager.current.InterstitialAdViews.ToString());
                form.AddField("newgameadclicks", SessionManager.current.NewGameAdClicks.ToString());
              


                // Because a form is supplied, this is sent as a POST. The coroutine resumes once
                // the request finishes.
                WWW www = new WWW(ConfigURL, form);
                yield return www;
                // On error, configuration keeps its previous value. If the very first load fails,
                // it is still empty: no "no…" flag matches, so every network is enabled, and no
                // list prefix matches, so the lists stay as they were.
                if (string.IsNullOrEmpty(www.error))
                {
                    configuration = www.text;
                    PlayerPrefs.SetString("adrotator", configuration);
                }
                www.Dispose();
            }

            // These are plain substring tests on the whole text, not per-token matches.
            if (configuration.Contains("unityinit")) UnityAds.current.Init();
            if (configuration.Contains("amazinit")) AmazonAds.current.Init();

            // The first match in the chain wins; for example, "refresh2" gives 40 seconds. If no
            // refreshN appears, RefreshInterval keeps its current value.
            if (configuration.Contains("refresh1")) MyAdRotator.current.RefreshInterval = 30;
            else if (configuration.Contains("refresh2")) MyAdRotator.current.RefreshInterval = 40;
            else if (configuration.Contains("refresh3")) MyAdRotator.current.RefreshInterval = 50;
            else if (configuration.Contains("refresh4")) MyAdRotator.current.RefreshInterval = 60;

            // intervalN sets N×60 seconds between full-screen ads; for example, "interval3" gives
            // 180. If none appears, the current value is kept.
            if (configuration.Contains("interval1")) MyAdRotator.current.interstitialsInterval = 60;
            else if (configuration.Contains("interval2")) MyAdRotator.current.interstitialsInterval = 120;
            else if (configuration.Contains("interval3")) MyAdRotator.current.interstitialsInterval = 180;
            else if (configuration.Contains("interval4")) MyAdRotator.current.interstitialsInterval = 240;
            else if (configuration.Contains("interval5")) MyAdRotator.current.interstitialsInterval = 300;

            // Network settings
            MyAdRotator.current.AllowExitAds = !configuration.Contains("noexit");

            // Each network is enabled unless its "no…" flag appears.
            Admob.current.SetEnabled(!configuration.Contains("noadmob"));
            AmazonAds.current.SetEnabled(!configuration.Contains("noamazon"));
            // The Chartboost object is switched on unless "nochartboost" appears, and it is never
            // switched off here. Its enabled state is set only while the object is active, so with
            // "nochartboost" an inactive object is left untouched.
            if (!configuration.Contains("nochartboost") && !ChartboostObject.activeSelf) ChartboostObject.SetActive(true);
            if (ChartboostObject.activeSelf) ChartboostAds.current.SetEnabled(!configuration.Contains("nochartboost"));
            FacebookAds.current.SetEnabled(!configuration.Contains("nofacebook"));
            UnityAds.current.SetEnabled(!configuration.Contains("nounityads"));
            // Copies the "noremoveads" decision into LevelFactory.AllowRemoveAds.
            LevelFactory.AllowRemoveAds = !configuration.Contains("noremoveads");

            // Parsing queries each network's current enabled checks, so it runs after the
            // SetEnabled calls above. A prefix that is absent leaves that list as it was.
            if (configuration.Contains("bcfg-")) this.bannerNetworks = parseNetworkList(configuration, "bcfg-");
            if (configuration.Contains("fcfg-")) this.interstitialNetworks = parseNetworkList(configuration, "fcfg-");
            if (configuration.Contains("vcfg-")) this.videoNetworks = parseNetworkList(configuration, "vcfg-");

            // Promotion fields are read from the same string after the network settings.
            ParseNewGame(configuration);

            // Like the other flags, this is a substring test on the whole configuration text.
            ShowJewelMashIcon = configuration.Contains("jewelmash");
            // "autodifficulty" is a substring of "autodifficulty2" and "autodifficulty3", so
            // either of those also turns adjustment on. They set the start level to 10 or 15;
            // otherwise it is 5.
            MyAdRotator.current.AutoAdjustDifficulty = configuration.Contains("autodifficulty");

            if (configuration.Contains("autodifficulty2")) MyAdRotator.current.AdjustDifficultyStartLevel = 10;
            else if (configuration.Contains("autodifficulty3")) MyAdRotator.current.AdjustDifficultyStartLevel = 15;
            else MyAdRotator.current.AdjustDifficultyStartLevel = 5;

            // Called last, so the rotator starts or continues with the lists and intervals already
            // updated.
            MyAdRotator.current.OnConfigurationLoaded();

            yield return null;


        }

        /// <summary>
        /// Reads base64-encoded tokens prefixed "ngi-", "ngl-", "ngt-" and "ngc-". If a prefix
        /// repeats, the later token overwrites the earlier one.
        /// </summary>
        private void ParseNewGame(string raw)
        {
            string[] pieces = raw.Split(' ');

            string newGameIcon = string.Empty;
            string newGameLink = string.Empty;
            string newGameTitle = string.Empty;
            string newGameCode = string.Empty;

            for (int i = 0; i < pieces.Length; i++)
            {

                if (pieces[i].StartsWith("ngi-"))
                {
                    // Substring(4) drops the four-character prefix. Text that is not valid Base64
                    // makes Convert.FromBase64String throw FormatException. ASCII decoding turns
                    // bytes above 127 into '?'.
                    newGameIcon = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(pieces[i].Substring(4)));

                }

                if (pieces[i].StartsWith("ngl-"))
                {
                    newGameLink = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(pieces[i].Substring(4)));

                }

                if (pieces[i].StartsWith("ngt-"))
                {
                    newGameTitle = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(pieces[i].Substring(4)));

                }

                if (pieces[i].StartsWith("ngc-"))
                {
                    newGameCode = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(pieces[i].Substring(4)));

                }



            }

            // Icon, link and title are all required. The code may be empty.
            if (newGameIcon != string.Empty && newGameLink != string.Empty && newGameTitle != string.Empty)
            {

                MyAdRotator.current.LoadNewGameData (newGameIcon, newGameLink, newGameTitle, newGameCode);
            }

        }

        /// <summary>
        /// Needs an exact lowercase name. Unknown names, including string.Empty, return null.
        /// </summary>
        public INetwork GetNetworkByName(string networkName)
        {
            if (networkName == "admob") { return Admob.current; }
            if (networkName == "amazon") { return AmazonAds.current; }
            if (networkName == "chartboost") { return ChartboostAds.current; }
            if (networkName == "facebook") { return FacebookAds.current; }
            if (networkName == "unity") { return UnityAds.current; }

            return null;
        }

        /// <summary>
        /// A network is active only when it is both listed for banners and currently enabled.
        /// </summary>
        public bool IsBannerNetworkActive(string networkName)
        {
            bool isActive = false;
            for (int i = 0; i < this.bannerNetworks.Length; i++)
            {
                if (this.bannerNetworks[i] == networkName) isActive = true;
            }

            if (!isActive) return false;

            return this.IsBannerNetworkEnabled(networkName);

        }

        /// <summary>
        /// Checks the network's enabled state regardless of whether it appears in the banner list.
        /// </summary>
        public bool IsBannerNetworkEnabled(string networkName)
        {
            INetwork net = this.GetNetworkByName(networkName);
            if (net != null) return net.IsBannerEnabled();

            return false;
        }

        /// <summary>
        /// A network must appear in the interstitial list and also pass the enabled check.
        /// </summary>
        public bool IsInterstitialNetworkActive(string networkName)
        {
            bool isActive = false;
            for (int i = 0; i < this.interstitialNetworks.Length; i++)
            {
                if (this.interstitialNetworks[i] == networkName) isActive = true;
            }

            if (!isActive) return false;

            return this.IsInterstitialNetworkEnabled(networkName);

        }

        public bool IsInterstitialNetworkEnabled(string networkName)
        {
            INetwork net = this.GetNetworkByName(networkName);
            if (net != null) return net.IsInterstitialEnabled();

            return false;
        }

        public bool IsVideoNetworkActive(string networkName)
        {
            bool isActive = false;
            for (int i = 0; i < this.videoNetworks.Length; i++)
            {
                if (this.videoNetworks[i] == networkName) isActive = true;
            }

            if (!isActive) return false;

            return this.IsVideoNetworkEnabled(networkName);

        }

        public bool IsVideoNetworkEnabled(string networkName)
        {
            INetwork net = this.GetNetworkByName(networkName);
            if (net != null) return net.IsVideoEnabled();

            return false;
        }

        /// <summary>
        /// Returns the first active network after currentNetwork, or the first active one when
        /// currentNetwork is empty. The walk does not wrap around. With the list [amazon,
        /// chartboost, unity], "chartboost" yields unity if it is active; "unity" or a name that is
        /// not listed yields string.Empty.
        /// </summary>
        public string getNextInterstitialNetwork(string currentNetwork)
        {
            bool isNext = false;

            if (currentNetwork == string.Empty) { isNext = true; }

            for (int i = 0; i < this.interstitialNetworks.Length; i++)
            {

                if (isNext && this.IsInterstitialNetworkActive(this.interstitialNetworks[i]))
                {

                    return this.interstitialNetworks[i];
                }
                if (this.interstitialNetworks[i] == currentNetwork) isNext = true;
            }

            return string.Empty;
        }

        /// <summary>
        /// Same forward walk as getNextInterstitialNetwork, over the banner list.
        /// </summary>
        public string getNextBannerNetwork(string currentNetwork)
        {
            bool isNext = false;

            if (currentNetwork == string.Empty) { isNext = true; }

            for (int i = 0; i < this.bannerNetworks.Length; i++)
            {

                if (isNext && this.IsBannerNetworkActive(this.bannerNetworks[i]))
                {

                    return this.bannerNetworks[i];
                }
                if (this.bannerNetworks[i] == currentNetwork) isNext = true;
            }

            return string.Empty;
        }

        /// <summary>
        /// Same forward walk, over the video list.
        /// </summary>
        public string getNextVideoNetwork(string currentNetwork)
        {
            bool isNext = false;

            if (currentNetwork == string.Empty) { isNext = true; }

            for (int i = 0; i < this.videoNetworks.Length; i++)
            {

                if (isNext && this.IsVideoNetworkActive(this.videoNetworks[i]))
                {

                    return this.videoNetworks[i];
                }
                if (this.videoNetworks[i] == currentNetwork) isNext = true;
            }

            return string.Empty;
        }

        /// <summary>
        /// Collects the two-letter codes from every token starting with prefix, in order, without
        /// duplicates. The prefix itself ("bcfg") maps to no network and is dropped. E.g.
        /// "bcfg-am-fa-ad" gives amazon, facebook, admob.
        /// </summary>
        private string[] parseNetworkList(string raw, string prefix)
        {
            List<string> list = new List<string>();
            string[] tokens = raw.Split(' ');

            for (int i = 0; i < tokens.Length; i++)
            {

                if (tokens[i].StartsWith(prefix))
                {

                    // Each token splits on '-'; for example, "fcfg-am-ch-un-fa" becomes fcfg, am,
                    // ch, un and fa.
                    string[] netCodes = tokens[i].Split('-');
                    for (int j = 0; j < netCodes.Length; j++)
                    {
                        string net = this.getNetworkByCode(netCodes[j]);

                        // For the interstitial and banner lists, codes whose network is disabled
                        // at parse time are dropped. The video list has no such filter.
                        if (prefix == "fcfg-" && !this.IsInterstitialNetworkEnabled(net)) net = string.Empty;
                        if (prefix == "bcfg-" && !this.IsBannerNetworkEnabled(net)) net = string.Empty;

                        // Duplicates keep their first position: "bcfg-am-fa-am" gives amazon, then
                        // facebook.
                        if (net != string.Empty && !(list.Contains(net))) list.Add(net);
                    }
                }

            }

            return list.ToArray();
        }

        /// <summary>
        /// Builds lenght random lowercase letters followed by Util.MD5 of the current time text.
        /// </summary>
        private string GenerateUniqueId(int lenght)
        {
            string chars = "abcdefghijklmnopqrstuvwxyz";
            string result = string.Empty;
            for (int i = 0; i < lenght; i++)
            {
                // The integer overload of Random.Range excludes its upper bound, so the index runs
                // from 0 to 25.
                result += chars.Substring(UnityEngine.Random.Range(0, chars.Length), 1);
            }

            return result + Util.MD5(DateTime.Now.ToString());
        }

        /// <summary>
        /// Any code not listed here maps to string.Empty, which parseNetworkList then discards.
        /// </summary>
        private string getNetworkByCode(string code)
        {
            switch (code)
            {

                case "ad": { return "admob"; }
                case "am": { return "amazon"; }
                case "ch": { return "chartboost"; }
                case "fa": { return "facebook"; }
                case "un": { return "unity"; }
                default: { return string.Empty; }
            }
        }

    }


}
