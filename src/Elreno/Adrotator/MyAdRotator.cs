/*
 * Drives ad display as a single instance that persists across scene loads. It schedules
 * configuration reloads, rotates banners, caches and shows interstitials and videos, and reacts to
 * string events from the ad networks. Each network choice goes through AdRotatorConfig.current's
 * getNext* lists: a failure moves on to the next listed network, and reaching the end of a list
 * stops the chain. Interstitials and videos share one timestamp, so a shown video also delays the
 * next interstitial. ShowBanner, the queue-wide request and show methods, and the two is-loaded
 * checks stop early once AdRotatorConfig.current.IsAdsRemoved is set.
 */
using UnityEngine;
using System.Collections;

namespace Elreno.Adrotator
{

    public class MyAdRotator : MonoBehaviour
    {
        /// <summary>
        /// Keeps Awake's setup from running twice on the instance that becomes current.
        /// </summary>
        private bool IsInit = false;
        public enum VerticalAligns { Top, Bottom };
        public enum AndroidMarkets { GooglePlay, Amazon, Samsung, Nokia };

        public static MyAdRotator current = null;

        public bool DebugMode = true;
        public bool AutoStartBanners = true;
        public bool AutoCacheAds = true;
        /// <summary>
        /// Read once in Awake when the reload timer is scheduled, so changing it later has no
        /// effect.
        /// </summary>
        public int reloadConfigSeconds = 600;
        /// <summary>
        /// Minimum number of seconds between full-screen ads. A loaded configuration may set 60 to
        /// 300.
        /// </summary>
        public int interstitialsInterval = 300;
        public int cacheInterstitialsInterval = 60;
        /// <summary>
        /// Read only when the banner timer is first scheduled, so later configuration values do not
        /// reschedule it.
        /// </summary>
        public int RefreshInterval = 40;
        public bool AllowExitAds = true;
        public int delayToFirstInterstitial = 0;

        public VerticalAligns BannerAlign = VerticalAligns.Bottom;
        public AndroidMarkets Market = AndroidMarkets.GooglePlay;
        public bool AutoAdjustDifficulty = false;

        public int AdjustDifficultyStartLevel = 5;
        public bool IsReady = false;

        /// <summary>
        /// Set when a banner load succeeds, and cleared whenever a banner is requested or fails.
        /// </summary>
        public string CurrentNetwork = string.Empty;

        public Sprite NewGameIcon;
        public string NewGameURL;
        public string NewGameTitle;
        public string NewGameCode;

        /// <summary>
        /// Fixed order used by HideBanners and IsInterstitialsLoaded, independent of the configured
        /// lists.
        /// </summary>
        private string[] networkList = new string[] { "admob", "amazon", "chartboost", "facebook", "unity" };
        /// <summary>
        /// Time.time of the last full-screen ad shown, whether interstitial or video.
        /// </summary>
        private float lastInterstitialShown;

        private void Awake()
        {
            if (current == null)
            {
                if (!IsInit)
                {
                    // The first instance claims current, renames its GameObject and keeps it
                    // across scene loads.
                    current = this;
                    gameObject.name = "ElrenoAdRotator";
                    DontDestroyOnLoad(this);
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;

                    // The first load runs 1 second after start and repeats every
                    // reloadConfigSeconds, which defaults to 600.
                    InvokeRepeating("LoadConfiguration", 1f, reloadConfigSeconds);
                    // Backdates the last show so that the first ad waits only
                    // delayToFirstInterstitial. With a delay of 30 and an interval of 300, this is
                    // −270, so the gap check passes once Time.time exceeds 30. With the defaults
                    // (0 and 300), this is −300, so the check passes as soon as Time.time exceeds
                    // 0.
                    lastInterstitialShown = delayToFirstInterstitial - interstitialsInterval;

                    IsInit = true;
                }

            }
            else
            {

                // A duplicate destroys its whole GameObject, leaving the existing current instance
                // in charge.
                Destroy(this.gameObject);
            }
        }

        public void LoadNewGameData(string icon, string link, string title, string code)
        {
            StartCoroutine(_LoadNewGameData(icon, link, title, code));
        }

        /// <summary>
        /// Downloads the icon image from the URL text. The promotion fields change only when a
        /// texture arrives, so on error the earlier data stays.
        /// </summary>
        private IEnumerator _LoadNewGameData(string icon, string link, string title, string code)
        {

            WWW www = new WWW(icon);
            yield return www;

            Texture2D texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
            if (texture != null)
            {
                // The sprite covers the whole texture and uses a centred pivot.
                NewGameIcon = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                NewGameTitle = title;
                NewGameURL = link;
                NewGameCode = code;
            }
            www.Dispose();

            yield return null;
        }
       private void ShowFirstBanner(){
          // Each timer tick starts again from the head of the banner list. Later networks are
          // reached only after failure events.
          ShowBanner(AdRotatorConfig.current.getNextBannerNetwork(string.Empty));
      }

        public void LoadConfiguration()
        {
            Debug.Log("AdRotator Loading Configuration...");
            // Passing string.Empty as the exception matches no network name, so every banner is
            // hidden before the reload.
            HideBanners(string.Empty);
            AdRotatorConfig.current.LoadConfiguration();


        }

        public void OnConfigurationLoaded()
        {
            // Timers are scheduled only on the first successful configuration. Later reloads just
            // update the settings.
            if (!IsReady)
            {
                if (this.AutoCacheAds){
                    // Both caches first refresh 5 seconds after the first load, then every
                    // cacheInterstitialsInterval seconds.
                    InvokeRepeating("RequestInterstitials", 5f, cacheInterstitialsInterval);
                    InvokeRepeating("RequestVideo", 5f, cacheInterstitialsInterval);
				}
                if (this.AutoStartBanners) InvokeRepeating("ShowFirstBanner", 2f, this.RefreshInterval);

            }

            IsReady = true;
        }

           public void RemoveAds()
        {
            // Reloading hides all banners; the flag stops every later show.
            AdRotatorConfig.current.IsAdsRemoved = true;
            this.LoadConfiguration();
        }

          private void HideBanners(string exception) {

            // Hides every banner except the named one. For networks GetNetworkByName does not
            // resolve, nothing is hidden.
            for (int i = 0; i < networkList.Length; i++) {

                if (exception != networkList[i]) {

                    INetwork net = AdRotatorConfig.current.GetNetworkByName(networkList[i]);
                    if (net != null) net.HideBanner(true);
                }
            }
        }


        /// <summary>
        /// With an empty or unknown name, all banners are hidden and none is created.
        /// </summary>
        public void ShowBanner(string networkName) {

            

            if (AdRotatorConfig.current.IsAdsRemoved == true)
            {

            }
            else
            {
                this.HideBanners(networkName);
                // Cleared until a success event sets it through OnBannerLoaded.
                this.CurrentNetwork = string.Empty;
                INetwork net = AdRotatorConfig.current.GetNetworkByName(networkName);
                if (net != null) net.CreateBanner();
            }
        }

     
    


        public void RequestInterstitials()
        {

            if (AdRotatorConfig.current.IsAdsRemoved == true)
            {

            }
            else
            {
                // Only the first active network is asked. Later ones are tried through the failure
                // events.
                string network = AdRotatorConfig.current.getNextInterstitialNetwork(string.Empty);
                if (network != string.Empty) RequestInterstitialByNetwork(network);
            }

        }



        public void RequestVideo()
        {
            if (AdRotatorConfig.current.IsAdsRemoved == true)
            {

            }
            else
            {
                string network = AdRotatorConfig.current.getNextVideoNetwork(string.Empty);
                if (network != string.Empty) RequestVideoByNetwork(network);
            }
        }

        /// <summary>
        /// A disabled network is treated like a failed one, so the request passes straight to the
        /// next listed network.
        /// </summary>
        public void RequestInterstitialByNetwork(string networkName)
        {

            INetwork net = AdRotatorConfig.current.GetNetworkByName(networkName);
            if (net != null)
            {

                if (net.IsInterstitialEnabled())
                {
                    net.RequestInterstitial();
                }
                else
                {
                    this.OnInterstitialsFailed(networkName);
                }
            }
        }

        public void ShowInterstitials(bool noDelay)
        {


            if (AdRotatorConfig.current.IsAdsRemoved == true)
            {

            }
            else
            {
                // Shows when more than interstitialsInterval seconds have passed, when
                // lastInterstitialShown is exactly 0, or when noDelay is set. With a show at 100
                // and an interval of 300, the next allowed time is after 400.
                if ((Time.time - lastInterstitialShown) > this.interstitialsInterval || this.lastInterstitialShown == 0 || noDelay)
                {

                    bool adShown = this.ShowInterstitalByName(AdRotatorConfig.current.getNextInterstitialNetwork(string.Empty));
                    if (adShown)
                    {

                        this.lastInterstitialShown = Time.time;
                        // Refills the cache 5 seconds after the ad is shown.
                        if (this.AutoCacheAds) Invoke("RequestInterstitials", 5f);
                    }
                }
            }

        }

        /// <summary>
        /// Tries networks in list order until one is ready and enabled. Because getNext* only moves
        /// forward and returns string.Empty at the end, the recursion ends with false.
        /// </summary>
        private bool ShowInterstitalByName(string networkName)
        {
            if (networkName == string.Empty) return false;

            INetwork net = AdRotatorConfig.current.GetNetworkByName(networkName);
            if (net != null && net.IsInterstitialReady() && net.IsInterstitialEnabled())
            {
                // The view is reported before the network is told to show the ad.
                SessionManager.current.OnAdView(false);
                net.ShowInterstitial();
                return true;
            }

            return this.ShowInterstitalByName(AdRotatorConfig.current.getNextInterstitialNetwork(networkName));
        }

        //******* VIDEO

        public void RequestVideoByNetwork(string networkName)
        {

            INetwork net = AdRotatorConfig.current.GetNetworkByName(networkName);
            if (net != null)
            {

                if (net.IsVideoEnabled())
                {
                    net.RequestVideo();
                }
                else
                {
                    this.OnVideoFailed(networkName);
                }
            }
        }

        /// <summary>
        /// Uses the same gap and timestamp as interstitials, so either kind of ad blocks the other.
        /// </summary>
        public void ShowVideoAd(bool noDelay)
        {
            if (AdRotatorConfig.current.IsAdsRemoved == true)
            {

            }
            else
            {
                if ((Time.time - lastInterstitialShown) > this.interstitialsInterval || this.lastInterstitialShown == 0 || noDelay)
                {

                    bool adShown = this.ShowVideoByName(AdRotatorConfig.current.getNextVideoNetwork(string.Empty));
                    if (adShown)
                    {

                        this.lastInterstitialShown = Time.time;
                        if (this.AutoCacheAds) Invoke("RequestVideo", 5f);
                    }
                }
            }


        }

        public bool IsVideoLoaded()
        {
            if (AdRotatorConfig.current.IsAdsRemoved == true)
            {
				
					return false;


            }
            else
            {
                // Walks the video list forward until a network reports a ready video. The loop
                // ends when the next name resolves to no network.
                INetwork net = AdRotatorConfig.current.GetNetworkByName(AdRotatorConfig.current.getNextVideoNetwork(string.Empty));
                while (net != null)
                {

                    if (net.IsVideoReady()) return true;
                    net = AdRotatorConfig.current.GetNetworkByName(AdRotatorConfig.current.getNextVideoNetwork(net.GetName()));
                }
                return false;

            }
        
        }

        private bool ShowVideoByName(string networkName)
        {
            if (networkName == string.Empty) return false;

            INetwork net = AdRotatorConfig.current.GetNetworkByName(networkName);
            // Names reaching this point come from getNextVideoNetwork, which has already checked
            // the enabled state, so only readiness is tested here.
            if (net != null && net.IsVideoReady())
            {
                net.ShowVideo();
                return true;
            }

            return this.ShowVideoByName(AdRotatorConfig.current.getNextVideoNetwork(networkName));
        }

        /// <summary>
        /// Checks in networkList order rather than configured order, and needs the network to be
        /// both active and ready.
        /// </summary>
        public bool IsInterstitialsLoaded()
        {
            if (AdRotatorConfig.current.IsAdsRemoved == true)
            {
				
					return false;

            }
            else
            {
                for (int i = 0; i < networkList.Length; i++)
                {

                    INetwork net = AdRotatorConfig.current.GetNetworkByName(networkList[i]);
                    if (net != null && AdRotatorConfig.current.IsInterstitialNetworkActive(networkList[i]) && net.IsInterstitialReady())
                    {
                        return true;
                    }
                }
                return false;

            }
        }

        /// <summary>
        /// Unlike IsInterstitialsLoaded, this does not check removed ads or list membership.
        /// </summary>
        public bool IsInterstitialsNetworkLoaded(string networkName) {

            INetwork net = AdRotatorConfig.current.GetNetworkByName(networkName);
            if (net != null)
            {
                return net.IsInterstitialReady();
            }

            return false;
        }

        public bool IsVideoNetworkLoaded(string networkName, bool reward)
        {

            // Asks only the named network, and does not check removed ads or list membership.
            INetwork net = AdRotatorConfig.current.GetNetworkByName(networkName);
            if (net != null)
            {
                return net.IsVideoReady();
            }

            return false;
        }

        //network response

          private void OnBannerLoaded(string network) {
            // A successful banner counts as a view and becomes the current network.
            SessionManager.current.OnAdView(true);
            this.CurrentNetwork = network;
        }

        private void OnBannerFailed(string network)
        {
            CurrentNetwork = string.Empty;
            // Moves to the next banner network after a 1-second pause.
            StartCoroutine(ShowNextBanner(network));
        }

        IEnumerator ShowNextBanner(string network)
        {
            yield return new WaitForSeconds(1f);
            // After the last listed network, the name is string.Empty, so all banners stay hidden
            // until the next ShowFirstBanner tick.
            this.ShowBanner(AdRotatorConfig.current.getNextBannerNetwork(network));
            yield return null;
        }


        private void OnInterstitialsLoaded(string network)
        {

            // Only Amazon and Facebook keep a loaded flag here. Success events from other networks
            // change no state.
            if (network == "amazon") AmazonAds.current.InterstitialLoaded = true;

            if (network == "facebook") FacebookAds.current.InterstitialLoaded = true;


        }

        private void OnInterstitialsFailed(string network)
        {

            if (network == "amazon") AmazonAds.current.InterstitialLoaded = false;

            if (network == "facebook") FacebookAds.current.InterstitialLoaded = false;

            // Requests from the next listed network. The chain stops at the end of the list.
            string nextNetwork = AdRotatorConfig.current.getNextInterstitialNetwork(network);
            if (nextNetwork != string.Empty) RequestInterstitialByNetwork(nextNetwork);

        }

        private void OnVideoFailed(string network)
        {

            // Follows the same forward chain over the video list.
            string nextNetwork = AdRotatorConfig.current.getNextVideoNetwork(network);
            if (nextNetwork != string.Empty) RequestVideoByNetwork(nextNetwork);

        }

        public void OnVideoReward(int reward)
        {
            
        }


        //*************

        public void ShutDown()
        {
			FacebookAds.current.Destroy();
        }

        public void OnAdEvent(string strMessage)
        {
            // Each message is compared exactly, so at most one handler runs. Unknown messages are
            // only logged, and only when DebugMode is on.
            if (DebugMode) Debug.Log("AdRotator Event:" + strMessage);

            if (strMessage == "admob-yes") this.OnBannerLoaded("admob");
            if (strMessage == "admob-no") this.OnBannerFailed("admob");

            if (strMessage == "admob-interstitial-yes") this.OnInterstitialsLoaded("admob");
            if (strMessage == "admob-interstitial-no") this.OnInterstitialsFailed("admob");

            if (strMessage == "amazon-yes") this.OnBannerLoaded("amazon");
            if (strMessage == "amazon-no") this.OnBannerFailed("amazon");
            if (strMessage == "amazon-interstitial-yes") this.OnInterstitialsLoaded("amazon");
            if (strMessage == "amazon-interstitial-no") this.OnInterstitialsFailed("amazon");

            if (strMessage == "facebook-no") this.OnBannerFailed("facebook");
            if (strMessage == "facebook-yes") this.OnBannerLoaded("facebook");
            if (strMessage == "facebook-interstitial-yes") this.OnInterstitialsLoaded("facebook");
            if (strMessage == "facebook-interstitial-no") this.OnInterstitialsFailed("facebook");

            if (strMessage == "chartboost-interstitial-no") this.OnInterstitialsFailed("chartboost");
            if (strMessage == "chartboost-interstitial-yes") this.OnInterstitialsLoaded("chartboost");
            if (strMessage == "chartboost-video-no") this.OnVideoFailed("chartboost");



            if (strMessage == "unity-interstitial-no") this.OnInterstitialsFailed("unity");
            if (strMessage == "unity-video-no") this.OnVideoFailed("unity");

          
		}

    }
}
