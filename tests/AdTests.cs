using System;
using System.Collections.Generic;
using System.Linq;
using Elreno.Adrotator;
using UnityEngine;
using Xunit;

/// <summary>
/// The ad rotator of the menu scene, configured by the game server's ad configuration: banners,
/// interstitials and videos through the SDK stand-ins, which report what they show.
/// </summary>
public class AdTests : IDisposable
{
	// Starts the game with the server answering this ad configuration and lets it load (after 1 s).
	static MyAdRotator Start(string config, Dictionary<string, object> prefs = null)
	{
		Play.Server.AdConfig = config;
		// The ad configuration is fetched from the test server's /adconfig on its own port.
		Play.Start(prefs, withServer: true, adConfig: "http://127.0.0.1:" + Play.Server.Port + "/adconfig");
		Play.Wait(1.5f);
		return MyAdRotator.current;
	}

	static string[] Shown()
	{
		return Play.Reports.Where(r => r.StartsWith("ads ")).ToArray();
	}

	public void Dispose()
	{
		// xUnit calls Dispose after each test, which puts the server's default configuration back
		// for the next test.
		Play.Server.AdConfig = GameServer.Server.DefaultAdConfig;
	}

	[Fact]
	public void RotatorShowsBannerInterstitialVideoAndExitAdFromTheConfiguration()
	{
		// The tests expect refresh1 to give a 30 s refresh and interval1 a 60 s interstitial
		// interval.
		MyAdRotator rotator = Start("bcfg-ad-am fcfg-ch-am vcfg-ch refresh1 interval1");
		Assert.Equal(30, rotator.RefreshInterval);
		Assert.Equal(60, rotator.interstitialsInterval);
		Play.Wait(5);
		Assert.Equal(new[] { "ads admob banner" }, Shown());
		Assert.Equal("admob", rotator.CurrentNetwork);
		Assert.True(rotator.IsInterstitialsLoaded());
		Assert.True(rotator.IsVideoLoaded());

		Play.Reports.Clear();
		rotator.ShowInterstitials(false);
		rotator.ShowVideoAd(true);
		Assert.Equal(new[] { "ads chartboost interstitial", "ads chartboost video" }, Shown());

		// The back key shows an exit ad once (recached 5 s after the last show), then quits.
		Play.Wait(6);
		Play.Reports.Clear();
		Play.Key(KeyCode.Escape);
		Assert.Equal(new[] { "ads chartboost interstitial" }, Shown());
		Assert.False(Play.Reported("quit"));
		Play.Wait(6);
		Play.Key(KeyCode.Escape);
		Assert.True(Play.Reported("quit"));
	}

	[Fact]
	public void FlagsSwitchNetworksOffAndNoexitQuitsAtOnce()
	{
		// Only facebook is listed here, so banners and interstitials still show. noexit and
		// noremoveads turn off the exit ad and the remove-ads offer.
		MyAdRotator rotator = Start("noadmob nochartboost noexit noremoveads refresh3 interval5 bcfg-ad-fa fcfg-ch-fa");
		Assert.Equal(50, rotator.RefreshInterval);
		Assert.Equal(300, rotator.interstitialsInterval);
		Assert.False(rotator.AllowExitAds);
		Assert.False(LevelFactory.AllowRemoveAds);
		Play.Wait(6);
		rotator.ShowInterstitials(true);
		Assert.Equal(new[] { "ads facebook banner", "ads facebook interstitial" }, Shown());
		Assert.True(Play.Reported("log AdRotator Event:facebook-interstitial-yes"));

		Play.Wait(6);
		Assert.True(rotator.IsInterstitialsLoaded());
		Play.Reports.Clear();
		Play.Key(KeyCode.Escape);
		// With noexit, the back key quits at once, even with an interstitial loaded.
		Assert.Empty(Shown());
		Assert.True(Play.Reported("quit"));
	}

	[Fact]
	public void BannerFallsBackDownTheListAndStartsOverAtTheNextRefresh()
	{
		MyAdRotator rotator = Start("bcfg-ad-fa-am refresh1");
		TestHooks.FailAdLoads.Add("admob");
		Play.Wait(4);
		Assert.Equal(new[] { "ads facebook banner" }, Shown());
		Assert.Equal("facebook", rotator.CurrentNetwork);

		// Every network fails: the chain ends without a banner.
		TestHooks.FailAdLoads.Add("facebook");
		AmazonMobileAds.MobileAds.FailLoads = true;
		Play.Reports.Clear();
		// The 32 s wait covers the next 30 s refresh. With every network failing, no banner is
		// shown and CurrentNetwork is empty.
		Play.Wait(32);
		Assert.Empty(Shown());
		Assert.Equal(string.Empty, rotator.CurrentNetwork);

		// Amazon still fails, but admob is first again, so the next refresh starts at the top of
		// the list.
		TestHooks.FailAdLoads.Clear();
		Play.Wait(30);
		Assert.Equal(new[] { "ads admob banner" }, Shown());
	}

	[Fact]
	public void FailedLoadsPassOnAndInterstitialsWaitTheInterval()
	{
		// Amazon and chartboost fail, so the interstitial falls through to facebook and the video
		// to unity.
		MyAdRotator rotator = Start("fcfg-am-ch-fa vcfg-ch-un interval1");
		AmazonMobileAds.MobileAds.FailLoads = true;
		TestHooks.FailAdLoads.Add("chartboost");
		Play.Wait(6);
		Assert.True(rotator.IsVideoLoaded());
		rotator.ShowInterstitials(false);
		rotator.ShowVideoAd(true);
		Assert.Equal(new[] { "ads facebook interstitial", "ads unity UNITYADS_ANDROID_VIDEO_ZONE_ID" }, Shown());

		// Recached 5 s after the show, but not shown again before 60 s have passed.
		Play.Reports.Clear();
		// At 50 s, the interstitial is recached but held back, because 60 s have not passed since
		// the last show.
		Play.Wait(50);
		Assert.True(rotator.IsInterstitialsLoaded());
		rotator.ShowInterstitials(false);
		rotator.ShowVideoAd(false);
		Assert.Empty(Shown());
		// 50 + 11 = 61 s after the show, so the interval has passed.
		Play.Wait(11);
		rotator.ShowInterstitials(false);
		Assert.Equal(new[] { "ads facebook interstitial" }, Shown());
	}

	[Fact]
	public void AdmobVideoIsShownWhenFirstInTheList()
	{
		MyAdRotator rotator = Start("vcfg-ad-ch");
		Play.Wait(5);
		rotator.ShowVideoAd(true);
		Assert.Equal(new[] { "ads admob video" }, Shown());
	}

	[Fact]
	public void RemovedAdsShowNothingAndTheBackKeyQuits()
	{
		// The RemoveAds pref set to "yes" blocks loading and showing, and the back key quits
		// without an exit ad.
		MyAdRotator rotator = Start("bcfg-ad fcfg-ch vcfg-ch", new Dictionary<string, object> { { "RemoveAds", "yes" } });
		Play.Wait(10);
		rotator.ShowInterstitials(true);
		rotator.ShowVideoAd(true);
		Assert.False(rotator.IsInterstitialsLoaded() || rotator.IsVideoLoaded());
		Play.Key(KeyCode.Escape);
		Assert.Empty(Shown());
		Assert.True(Play.Reported("quit"));
	}
}
