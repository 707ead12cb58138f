/*
 * Tests the plugin controllers (ads, Heyzap, game services, external services, analytics and
 * in-app purchases) apart from gameplay. Tests call singleton Instance members directly or send
 * messages through Run. They stand in for SDK callbacks by passing state strings to the Heyzap
 * DisplayListener methods. They then assert on fired events, AudioListener.pause, status flags and
 * Printed lines. Delayed calls such as the banner retry and the post-start service calls are
 * measured in frames.
 */
using Heyzap;
using Telrolin.Plugins.Ads;
using Telrolin.Plugins.Analytics;
using Telrolin.Plugins.ExternalServices;
using Telrolin.Plugins.GameServices;
using Telrolin.Plugins.IAP;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class PluginTests : GameTest
{
    /// <summary>
    /// In the menu the banner sits at the bottom; Play moves it to the top.
    /// </summary>
    private const string BannerShown = "Heyzap: banner shown at the bottom";

    [Fact]
    public void BannerShowsAtStartAndARetryFollowsAFailedCallbackAfterFiveSeconds()
    {
        Assert.True(AdsController.Instance.BannerAdIsLoaded);
        // After a failed banner callback no retry comes within 299 frames, but one does by frame
        // 301.
        Run("send Controllers BannerAdLoadedCallbackFail error", "frames 299");
        Assert.Equal(1, Times(BannerShown));
        Run("frames 2");
        Assert.Equal(2, Times(BannerShown));
    }

    [Fact]
    public void RewardedVideoReportsCompleteNotFetchedAndIncomplete()
    {
        string heard = "";
        AdsController.Instance.OnIncentivizedComplete += () => heard += "complete ";
        AdsController.Instance.OnIncentivizedNotFetched += () => heard += "not-fetched ";
        AdsController.Instance.OnIncentivizedIncomplete += () => heard += "incomplete";
        // The first video completes, the second reports not fetched, and an incomplete result is
        // then injected through the listener.
        Run("send Controllers ShowAwardedVideo menu", "send Controllers ShowAwardedVideo menu");
        HZIncentivizedAd.DisplayListener("incentivized_result_incomplete", "default");
        Assert.Equal("complete not-fetched incomplete", heard);
        Assert.True(AdsController.Instance.AwardedVideoIsAvailable());
    }

    [Fact]
    public void InterstitialAudioPausesTheGameAndTheUsageSwitchStopsCalls()
    {
        AdsController ads = AdsController.Instance;
        string heard = "";
        ads.OnVideoStartedEvent += () => heard += "started ";
        ads.OnVideoEndedEvent += () => heard += "ended";
        // audio_starting pauses all audio and raises the started event; audio_finished resumes
        // audio and raises the ended event.
        HZInterstitialAd.DisplayListener("audio_starting", "default");
        Assert.True(AudioListener.pause);
        HZInterstitialAd.DisplayListener("audio_finished", "default");
        Assert.False(AudioListener.pause);
        Assert.Equal("started ended", heard);

        // Turning usage off clears the banner flag and blocks the banner, interstitial and
        // OpenTestSuitCall. The one banner shown at start stays the only one, while OpenTestSuit
        // still opens the suite.
        ads.SetUsegeStatus(false);
        Assert.False(ads.BannerAdIsLoaded);
        ads.ShowBannerAd();
        ads.ShowInterstatialAd();
        ads.OpenTestSuitCall("menu");
        Assert.Equal(1, Times(BannerShown));
        Assert.DoesNotContain("Heyzap: interstitial ad shown", Printed);
        Assert.DoesNotContain("test suite", Printed);
        ads.OpenTestSuit();
        Assert.Contains("Heyzap: mediation test suite shown", Printed);

        ads.SetUsegeStatus(true);
        ads.ShowInterstatialAd("menu");
        Assert.Contains("Heyzap: interstitial ad shown", Printed);
    }

    [Fact]
    public void HeyzapStatesMapToEventsAudioAndTheBannerFlag()
    {
        // A separate controller is built and initialised before its listeners are subscribed.
        HeyzapAdsController heyzap = new HeyzapAdsController();
        heyzap.InitializeSdk();
        string heard = "";
        heyzap.OnVideoStartedEvent += () => heard += "started ";
        heyzap.OnVideoEndedEvent += () => heard += "ended ";
        heyzap.OnIncentivizedComplete += () => heard += "complete ";
        heyzap.OnIncentivizedIncomplete += () => heard += "incomplete ";

        // Banner "show" sets the loaded flag and "error" clears it.
        HZBannerAd.DisplayListener("show", "default");
        Assert.True(heyzap.BannerAdIsLoaded);
        HZBannerAd.DisplayListener("error", "default");
        Assert.False(heyzap.BannerAdIsLoaded);

        // Network and incentivized states drive the same events. "click" raises none, so heard
        // ends after "incomplete ".
        heyzap.HeyzapNetworkListener("network", "audio_starting");
        Assert.True(AudioListener.pause);
        HZIncentivizedAd.DisplayListener("audio_finished", "default");
        Assert.False(AudioListener.pause);
        heyzap.HeyzapNetworkListener("network", "incentivized_result_complete");
        HZIncentivizedAd.DisplayListener("incentivized_result_incomplete", "default");
        HZIncentivizedAd.DisplayListener("click", "default");
        Assert.Equal("started ended complete incomplete ", heard);
    }

    [Fact]
    public void GameServiceAuthenticatesAfterTwoSecondsOpensTheBoardAndSubmits()
    {
        // The service activates within 110 frames but authenticates only by frame 125.
        Run("frames 110");
        Assert.Contains("Google Play Games: activated", Printed);
        Assert.DoesNotContain("GAME SERVICE: Authenticated", Printed);
        Run("frames 15");
        Assert.Contains("GAME SERVICE: Authenticated", Printed);

        GameServiceController.Instance.OpenLeaderboard();
        GameServiceController.Instance.SubmitScore(42);
        Assert.Contains("Social: leaderboard shown", Printed);
        Assert.Contains("Social: score 42 sent to LEADERBOARD_ID_FALLDOWN", Printed);
        Assert.Contains("GAME SERVICE: Score submited", Printed);
    }

    [Fact]
    public void ExternalServicesOpenMoreAppsAndLogCrossPromoAfterTwoSeconds()
    {
        ExternalServiceController.Instance.OpenMoreApps();
        Assert.Contains("Appboy: news feed opened", Printed);
        // The news feed opens at once. The cross-promo event is logged between frames 110 and 125,
        // and only once.
        Run("frames 110");
        Assert.DoesNotContain("Appboy: event ShowCrossPromo", Printed);
        Run("frames 15");
        Assert.Equal(1, Times("Appboy: event ShowCrossPromo"));
    }

    [Fact]
    public void AnalyticsReportsSceneTransactionUserInfoAndId()
    {
        AnalyticsController analytics = AnalyticsController.Instance;
        analytics.LogCurrentScene();
        // The decimal 0.99 is printed as 0.99 alongside its currency.
        analytics.ReportTransaction("removeads", 0.99m, "USD", "receipt", "signature");
        analytics.ReportUserInfo(Gender.Female, 1990);
        analytics.ReportUserId();
        Assert.Contains("Analytics: Scene Loaded Scene=Menu", Printed);
        Assert.Contains("Analytics: transaction removeads 0.99 USD", Printed);
        Assert.Contains("Analytics: birth year 1990", Printed);
        Assert.Contains("Analytics: gender Female", Printed);
        Assert.Contains("Analytics: user id " + SystemInfo.deviceUniqueIdentifier, Printed);
    }

    [Fact]
    public void StoreHandsOnItsProductsAndAnswersUnpaidUnlessPaid()
    {
        InAppsController store = InAppsController.Instance;
        ProductInfo[] received = null;
        string results = "";
        // Handlers are attached before InitializeStore so its product data event is captured; it
        // carries the single removeads product.
        store.OnProductDataRecieved += products => received = products;
        store.OnProductPurchaseFailed += (product, reason) => results += reason + " ";
        store.OnProductPurchaseComplete += (product, bought) => results += "bought " + product.definition.id + " ";
        store.OnProductRestoreComplete += () => results += "restored ";

        store.InitializeStore();
        Assert.Equal(Scenes.RemoveAdsProductId, Assert.Single(received).Id);
        Assert.Equal(1, Times("Store: initialised"));

        store.PurchaseProduct(Scenes.RemoveAdsProductId);
        store.RestoreProducts();
        UnityPurchasing.Paid = true;
        store.PurchaseProduct(Scenes.RemoveAdsProductId);
        store.RestoreProducts();
        // Unpaid: declined, then restore completes. Paid: the purchase completes, and the restore
        // reports the purchase again before completing.
        Assert.Equal("PaymentDeclined restored bought removeads bought removeads restored ", results);
    }

    [Fact]
    public void ReloadingTheMenuDestroysTheSecondControllersAndTheFirstKeepsServing()
    {
        // Reloading the menu creates a second InAppsController, which is removed. Instance stays
        // the first, and the menu buttons still work.
        InAppsController first = InAppsController.Instance;
        SceneManager.LoadScene(0);
        Assert.Single(Object.FindObjectsOfType<InAppsController>());
        Assert.Same(first, InAppsController.Instance);
        Run("frames 1", "send MainMenu ButtonClickAction 2");
        Assert.Contains("Appboy: news feed opened", Printed);
    }
}
