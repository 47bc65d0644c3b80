using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The ruby shop as the skip confirm opens it with too few rubies: packs bought through the
/// billing stand-in, and the free ruby.
/// </summary>
public class ShopTests
{
	static void OpenShopFromSkip(Dictionary<string, object> prefs)
	{
		GameManager game = LevelTests.Open(1, prefs);
		LevelTests.TapToPlay();
		LevelTests.RunOutOfMoves(game);
		Play.TapButton("GuiMissionFailed", 1);
		// Each tap is followed by frames so the next tap and the asserts see what the last frame
		// drew.
		Host.Step();
		Play.TapButton("GuiMissionFailed", 1);
		Host.Step(2);
		Assert.True(Shop.IsShopActive);
		Assert.Empty(Play.Drawn("GuiMissionFailed"));
		// The shop replaces the failed dialog, and the skip has not unlocked level 2 yet.
		Assert.Equal(1, LevelFactory.lastUnlockedLevel);
	}

	[Fact]
	public void RubyPackIsDeclinedUnlessApprovedThenAddsRubiesRemovesAdsAndCloses()
	{
		OpenShopFromSkip(new Dictionary<string, object> { { "ruby", 3 } });
		// Buttons: close, then the six packs.
		Play.TapButton("Shop", 2);
		// Unapproved, the purchase is only reported: rubies stay at 3 and the shop stays open.
		Assert.Contains(Play.Reports, r => r.StartsWith("billing purchase") && r.EndsWith(".30rubyitem"));
		Assert.Equal(3, LevelFactory.RubyCount);
		Assert.True(Shop.IsShopActive);

		Assert.True(Elreno.Adrotator.MyAdRotator.current.IsInterstitialsLoaded());
		UnityEngine.Purchasing.UnityPurchasing.ApproveNextPurchaseForTest();
		Play.TapButton("Shop", 2);
		Host.Step();
		Assert.False(Shop.IsShopActive);
		// 3 rubies plus the 30 from the pack gives 33.
		Assert.Equal(33, PlayerPrefs.GetInt("ruby"));
		Assert.Equal(1.99f, PlayerPrefs.GetFloat("Total-Purchases"));
		Assert.Equal("yes", PlayerPrefs.GetString("RemoveAds"));
		Assert.False(Elreno.Adrotator.MyAdRotator.current.IsInterstitialsLoaded());
		Assert.True(Play.Reported("sound purchase"));
		Assert.True(Play.Reported("facebook purchase 1.99 USD"));
		Assert.Contains(Play.Reports, r => r.StartsWith("facebook purchase") && r.Contains(".30rubyitem"));
	}

	[Fact]
	public void FreeRubyCountsDownAndIsCollectableAfterAnHour()
	{
		// 59:30 of the hour gone when the game starts; the level takes some seconds of it.
		OpenShopFromSkip(new Dictionary<string, object> { { "ruby", 3 }, { "Ruby-CountDown", 3570f } });
		// 3570 of 3600 seconds are gone at start and the level uses a few more, so under 30
		// remain.
		string countDown = Play.Drawn("Shop").Single(r => r.Kind == "label").Text;
		Assert.Matches("^00:[0-2][0-9]$", countDown);
		// Close, the six packs, and no collect button while the countdown runs.
		Assert.Equal(7, Play.Drawn("Shop").Count(r => r.Kind == "button"));

		Play.Wait(30);
		Assert.Contains(Play.Drawn("Shop"), r => r.Texture == "CollectButton");
		Play.TapButton("Shop", 1);
		Assert.Equal(4, PlayerPrefs.GetInt("ruby"));
		// Collecting adds one ruby and restarts the countdown from 0.
		Assert.Equal(0f, PlayerPrefs.GetFloat("Ruby-CountDown"));
		Host.Step();
		Assert.Equal("59:59", Play.Drawn("Shop").Single(r => r.Kind == "label").Text);
	}
}
