/*
 * Tests the ad and store helper against the store and ad network classes. Each test starts the
 * player with an empty action under the name start, gives the shared helper a market and the SKU
 * list through initIAP, then checks the callback lists, the lines the player logged and the scene.
 * Purchase answers arrive on a later Player.Step, while the video answer comes at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AdSDKHelperTests : Play
{
    AdSDKHelper StartMenu(AdSDKHelper.MarketType market)
    {
        Player.Start(("start", () => { }));
        AdSDKHelper.Instance.initIAP(market, AdSDKParams.SKUs);
        return AdSDKHelper.Instance;
    }

    [Theory]
    [InlineData(AdSDKHelper.MarketType.GooglePlay)]
    [InlineData(AdSDKHelper.MarketType.Amazon)]
    public void PurchaseAnswersUnpaidAndRefusesASecondWhileOneWaits(AdSDKHelper.MarketType market)
    {
        AdSDKHelper ads = StartMenu(market);
        List<string> paid = new List<string>(), failed = new List<string>();

        // The second purchase comes while the first still waits, so it is refused with the logged
        // line and neither callback runs for it.
        ads.purchaseProduct(AdSDKParams.SKUs[0], paid.Add, failed.Add);
        ads.purchaseProduct(AdSDKParams.SKUs[1], paid.Add, failed.Add);
        Assert.Contains("Already has a purchase in process!", Player.Lines);
        // With no answer from the store, one step ends the waiting purchase in the failure
        // callback; a new purchase is then accepted and fails the same way.
        Player.Step();
        Assert.Single(failed);
        Assert.Empty(paid);

        ads.purchaseProduct(AdSDKParams.SKUs[1], paid.Add, failed.Add);
        Player.Step();
        Assert.Equal(2, failed.Count);
        Assert.Empty(paid);
    }

    [Fact]
    public void PaidAnswerFromTheStoreReachesTheSuccessCallback()
    {
        AdSDKHelper ads = StartMenu(AdSDKHelper.MarketType.GooglePlay);
        List<string> paid = new List<string>(), failed = new List<string>();

        ads.purchaseProduct(AdSDKParams.SKUs[3], paid.Add, failed.Add);
        // The success event is raised by hand with the same SKU, and the step hands it to the
        // success callback.
        GoogleIAB.purchaseSucceededEvent(AdSDKParams.SKUs[3]);
        Player.Step();

        Assert.Equal(new[] { AdSDKParams.SKUs[3] }, paid);
        Assert.Empty(failed);
    }

    [Fact]
    public void PurchaseBeforeAnyMarketIsSetDoesNothing()
    {
        Player.Start(("start", () => { }));
        List<string> answers = new List<string>();

        // No market has been set, so the purchase reaches neither callback, even after a step.
        AdSDKHelper.Instance.purchaseProduct(AdSDKParams.SKUs[0], answers.Add, answers.Add);
        Player.Step();

        Assert.Empty(answers);
    }

    [Fact]
    public void InterstitialsShowWhenReadyAndCacheAgain()
    {
        AdSDKHelper ads = StartMenu(AdSDKHelper.MarketType.GooglePlay);

        Assert.True(ads.showChartboostInterstitials());
        Assert.True(ads.showApplovinInterstitials());
        Assert.True(ads.showApplovinInterstitials());

        ChartboostSDK.Chartboost.NoAds = true;
        // With NoAds nothing is ready and the show fails; after clearing it the first call still
        // fails and the next succeeds, and only one Chartboost object is ever made.
        Assert.False(ads.showChartboostInterstitials());
        ChartboostSDK.Chartboost.NoAds = false;
        Assert.False(ads.showChartboostInterstitials());
        Assert.True(ads.showChartboostInterstitials());
        Assert.Single(Player.Scene(), g => g.name == "Chartboost");
    }

    [Fact]
    public void RewardedVideoReportsAWatchedVideoOnlyWhenOneIsReady()
    {
        AdSDKHelper ads = StartMenu(AdSDKHelper.MarketType.GooglePlay);
        List<bool> watched = new List<bool>();

        Assert.True(ads.hasChartboostVideo());
        ads.showChartboostVideo(watched.Add);
        // The callback has already run with true when showChartboostVideo returns, with no step
        // needed.
        Assert.Equal(new[] { true }, watched);

        ChartboostSDK.Chartboost.NoAds = true;
        Assert.False(ads.hasChartboostVideo());
        ads.showChartboostVideo(watched.Add);
        Assert.Single(watched);
    }

    [Fact]
    public void BannerIsLoadedOnceThenShownAndHidden()
    {
        AdSDKHelper ads = StartMenu(AdSDKHelper.MarketType.GooglePlay);

        ads.showAdmobBanner();
        ads.hideAdmobBanner();
        ads.showAdmobBanner();

        // Showing after hiding does not load again: there is one load line, and the last line is
        // the show at the bottom.
        Assert.Single(Player.Lines, "AdMob: banner loaded");
        Assert.Equal("AdMob: banner shown at Bottom", Player.Lines[^1]);
        Assert.Contains("AdMob: banner hidden", Player.Lines);
    }

    [Fact]
    public void PlayGamesKeepsScoresOnlyWhileSignedIn()
    {
        AdSDKHelper ads = StartMenu(AdSDKHelper.MarketType.GooglePlay);

        Assert.False(ads.isSignedGooglePlay());
        ads.signInGooglePlay();
        Assert.True(ads.isSignedGooglePlay());
        // This score is kept; the one posted after signing out is refused and logged, so the board
        // still shows 120.
        ads.postScore(120, "board");
        ads.signOutGooglePlay();
        Assert.False(ads.isSignedGooglePlay());
        ads.postScore(500, "board");
        ads.showLeaderboard("board");

        Assert.Contains("Play Games: score refused, not signed in", Player.Lines);
        Assert.Equal("Play Games: leaderboard board: 120", Player.Lines[^1]);
    }
}
