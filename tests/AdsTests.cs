using System;
using UnityEngine;
using Xunit;
using CBBinding = Chartboost.CBBinding;

public class AdsTests : SceneTest
{
    /// <summary>
    /// Read anew on each use, so an assert sees the balance after the last action.
    /// </summary>
    static int Coins => CoinManager.instance.GetCoins();

    [Fact]
    public void InterstitialOverTheGameHidesItAndDismissingRestoresTheEarlierState()
    {
        Scenes.Game game = StartGame();

        AdManager.instance.ShowInterstitial();
        Assert.True(CBBinding.isImpressionVisible());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(game.guiPlane.activeSelf);
        Assert.False(game.recordingPlane.activeSelf);
        Assert.True(game.layoverPlane.activeSelf);

        // A second overlay (a social dialog) hides the already hidden game.
        ((IFbUtil)game.controller).HideGame();
        CBBinding.UserDismiss();

        Assert.Equal(1f, Time.timeScale);
        Assert.True(game.guiPlane.activeSelf);
        Assert.True(game.recordingPlane.activeSelf);
        Assert.False(game.layoverPlane.activeSelf);
        Assert.False(game.continuePlane.activeSelf);
        Assert.False(game.gameOverPlane.activeSelf);
    }

    [Fact]
    public void BackKeyClosesChartboostAdAndInterstitialFallsBackToUpsightThenAsksBothToCache()
    {
        EngineHost.Frame();
        CBBinding.adsAvailable = false;
        AdManager.instance.ShowInterstitial();
        Assert.True(CBBinding.isImpressionVisible());

        PressBackAfterAWhile();
        Assert.False(CBBinding.isImpressionVisible());
        Assert.Equal(1f, Time.timeScale);

        // Chartboost still supplies nothing, so this call is expected to land on Upsight's default
        // placement.
        AdManager.instance.ShowInterstitial();
        Assert.Equal("default", Upsight.displayedPlacement);

        // With Upsight preloads failing, the dismiss leaves nothing preloaded; once both sources
        // are back, the next call shows nothing and the asserts below expect both to have cached
        // an ad.
        Upsight.adsAvailable = false;
        Upsight.UserDismiss(UpsightDismissType.NoThanks);
        CBBinding.adsAvailable = Upsight.adsAvailable = true;
        AdManager.instance.ShowInterstitial();

        Assert.False(CBBinding.isImpressionVisible());
        Assert.Null(Upsight.displayedPlacement);
        Assert.True(CBBinding.hasCachedInterstitial(ChartBoostState.CBAppConfig.location));
        Assert.True(UpsightAdsState.instance.HasAd);
    }

    [Fact]
    public void WatchedVideoAdGivesItsBonusAndSkippedOneGivesNone()
    {
        Assert.True(AdManager.instance.ShowVideo());
        // A finished video pays 15 coins; a skipped one pays none but, by the count below, is
        // still logged as viewed.
        UnityAds.FinishVideo(skipped: false);
        Assert.Equal(15, Coins);

        Assert.True(AdManager.instance.ShowVideo());
        UnityAds.FinishVideo(skipped: true);
        Assert.Equal(15, Coins);
        Assert.Equal(2, LocalAnalytics.instance.getEvent(LocalAnalytics.ProfilerEventType.VIDEO_AD_VIEWED).count);
    }

    [Fact]
    public void GameRecordingEndsAfterTheGameOverAndItsUploadGivesTheShareBonusUnlessRecordingAgain()
    {
        Scenes.Game game = StartGame();
        Assert.True(game.recordingPlane.activeSelf);
        game.controller.PlayerIsDead();
        EngineHost.Run(1.1f);
        Scenes.Tap(game.skipButton);
        Assert.True(Everyplay.IsRecording());
        EngineHost.Run(GameController.DELAY_GAME_OVER_SCREEN);

        Assert.False(Everyplay.IsRecording());
        Assert.False(game.recordingPlane.activeSelf);
        Assert.NotNull(EveryplayState.instance.thumbnailPath);
        // Upload 1 finishing pays the 15-coin share bonus; upload 2 finishing during the next
        // game's recording pays nothing.
        Everyplay.FinishUpload(1);
        EngineHost.Frame();
        Assert.Contains("Video Uploaded", GUI.shown);
        Assert.Equal(30, Coins);

        Scenes.Unload(game);
        game = StartGame();
        Assert.True(game.recordingPlane.activeSelf);
        Everyplay.FinishUpload(2);
        Assert.Equal(30, Coins);
    }

    [Fact]
    public void LoggedExceptionIsSentToAnalyticsAndAnErrorOnlyWithAutoSendErrors()
    {
        EngineHost.Frame();

        Debug.LogException(new InvalidOperationException("boom"));
        Debug.LogError("disk full");
        Assert.Contains(GoogleAnalytics.instance.hits, hit => hit.StartsWith("fatal exception") && hit.Contains("boom"));
        Assert.DoesNotContain(GoogleAnalytics.instance.hits, hit => hit.Contains("disk full"));

        UnityEngine.Object.FindObjectOfType<GoogleAnalytics>().autoSendErrors = true;
        Debug.LogError("disk full");
        Assert.Contains(GoogleAnalytics.instance.hits, hit => hit.StartsWith("exception") && hit.Contains("disk full"));
    }
}
