using System;
using System.Linq;
using ChartboostSDK;
using Heyzap;
using SA.Analytics.Google;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;
using Share = IntegrationManager.typeOfSharing;

/// <summary>
/// The persistent hub: start-up, ads, rewarded videos, purchases, notifications, sharing and
/// analytics, with the plug-in stand-ins' static state set by each test.
/// </summary>
public class ServicesTests : GameTest
{
    static IntegrationManager Hub => IntegrationManager.Instance;

    static int Cash => PlayerPrefs.GetInt("total_cash");

    /// <summary>
    /// Titles of every PopUp now in the scene; tests compare it against expected arrays in order,
    /// or check it is empty.
    /// </summary>
    static string[] Titles()
    {
        return Object.FindObjectsOfType<PopUp>().Select(p => p.TitleText.text).ToArray();
    }

    static void ClosePopUps()
    {
        // Object.Destroy takes effect only at the end of the frame, so the Step is needed before
        // the next Titles call stops seeing these popups.
        foreach (PopUp p in Object.FindObjectsOfType<PopUp>()) Object.Destroy(p.gameObject);
        Engine.Step();
    }

    /// <summary>
    /// Runs the action with Unity Ads ready or not, then gives the hub its state back.
    /// </summary>
    static void WithUnityAds(bool ready, Action action)
    {
        bool was = Advertisement.isInitialized;
        Advertisement.isInitialized = ready;
        try
        {
            // The finally block restores the flag even when an assertion inside the action throws.
            action();
        }
        finally
        {
            Advertisement.isInitialized = was;
        }
    }

    [Fact]
    public void StartUpStartsEachEnabledService()
    {
        Load("Main");
        GoogleMobileAdSettings ads = GoogleMobileAdSettings.Instance;
        Assert.Equal("UA-000000-0", Manager.TrackingId);
        Assert.Equal(new[] { "Google-banner", "IOS-interstitial", "Windows-rewarded" }, new[] { ads.Android_BannersUnitId, ads.IOS_InterstisialsUnitId, ads.WP8_RewardedVideoAdUnitId });
        Assert.True(UM_AdManager.IsBannerShown(1));
        Assert.True(Advertisement.isInitialized);
        Assert.True(HZIncentivizedAd.IsAvailable());
        Assert.True(UM_InAppPurchaseManager.Client.IsConnected);
        Assert.Equal(UM_ConnectionState.CONNECTED, UM_GameServiceManager.Instance.ConnectionSate);
        // Caching a Chartboost rewarded video must reach the hub's delegate, which logs the
        // didCacheRewardedVideo line.
        Assert.Contains("didCacheRewardedVideo: Default", Logged(() => Chartboost.cacheRewardedVideo(CBLocation.Default)));
    }

    [Fact]
    public void HideBannerHidesItAgainThreeTimesThreeSecondsApart()
    {
        Load("Main");
        // After a hide, the hub is expected to hide the banner again three times, 3 s apart. The
        // 9.1 s run and second hide start a fresh cycle, the fourth manual show stays visible, and
        // a ShowBanner right after HideBanner keeps the banner up.
        Hub.HideBanner();
        Engine.Run(9.1f);
        Hub.HideBanner();
        Assert.False(UM_AdManager.IsBannerShown(1));
        for (int i = 0; i < 3; i++)
        {
            UM_AdManager.ShowBanner(1);
            Engine.Run(3.1f);
            Assert.False(UM_AdManager.IsBannerShown(1));
        }
        UM_AdManager.ShowBanner(1);
        Engine.Run(3.1f);
        Assert.True(UM_AdManager.IsBannerShown(1));
        Hub.HideBanner();
        Hub.ShowBanner();
        Engine.Run(3.1f);
        Assert.True(UM_AdManager.IsBannerShown(1));
    }

    [Fact]
    public void RemovedAdsSuppressBannerAndInterstitials()
    {
        Load("Main");
        // With remove_ads set to "Removed", none of the banner, interstitial or skippable-video
        // calls may log anything, even with Unity Ads ready and a Chartboost interstitial cached.
        PlayerPrefs.SetString("remove_ads", "Removed");
        UM_AdManager.HideBanner(1);
        Chartboost.cacheInterstitial(CBLocation.Default);
        WithUnityAds(true, () => Assert.Equal("", Logged(() =>
        {
            Hub.ShowBanner();
            Hub.ShowAdmobInterstetials();
            Hub.ShowChartBoost_Interstitial();
            Hub.ShowUnity_SkipableVideo();
            Hub.SpecialAdsCalling();
            Hub.ShowHeyzApp_SkipableVideo_Or_Interstitial();
        })));
        Assert.False(UM_AdManager.IsBannerShown(1));
    }

    [Fact]
    public void InterstitialChainTriesHeyzapThenChartboostThenUnity()
    {
        Load("Main");
        WithUnityAds(true, () =>
        {
            Chartboost.cacheInterstitial(CBLocation.Default);
            Assert.Contains("Chartboost: interstitial at Default shown", Logged(Hub.ShowChartBoost_Interstitial));
            // Showing through the hub leaves a Chartboost interstitial cached, so the explicit
            // showInterstitial is needed to empty it before Heyzap can be seen as the fallback.
            Assert.True(Chartboost.hasInterstitial(CBLocation.Default));
            Chartboost.showInterstitial(CBLocation.Default);
            HZInterstitialAd.Fetch();
            Assert.Contains("Heyzap: interstitial shown", Logged(Hub.ShowChartBoost_Interstitial));

            HZInterstitialAd.Fetch();
            Chartboost.cacheInterstitial(CBLocation.Default);
            // SpecialAdsCalling prefers Heyzap, then Chartboost, then Unity Ads; each step here
            // uses up the source ahead of the next. When none is available and Unity is not
            // initialized, nothing is logged.
            string log = Logged(Hub.SpecialAdsCalling);
            Assert.Contains("Heyzap: interstitial shown", log);
            Assert.DoesNotContain("Chartboost", log);
            log = Logged(Hub.SpecialAdsCalling);
            Assert.Contains("Chartboost: interstitial at Default shown", log);
            Assert.DoesNotContain("Unity", log);
            Chartboost.showInterstitial(CBLocation.Default);
            Assert.Contains("Unity Ads: default placement shown", Logged(Hub.SpecialAdsCalling));
        });
        WithUnityAds(false, () => Assert.Equal("", Logged(Hub.SpecialAdsCalling)));
    }

    [Fact]
    public void OtherInterstitialsAndMoreGamesShow()
    {
        Load("Main");
        string log = Logged(Hub.ShowAdmobInterstetials);
        Assert.Contains("UM_AdManager: interstitial shown", log);
        // The AdMob interstitial is shown and then another is loaded, as the last log line.
        Assert.EndsWith("UM_AdManager: interstitial loaded" + Environment.NewLine, log);
        HZInterstitialAd.Fetch();
        WithUnityAds(true, () =>
        {
            // The Heyzap availability label reads False after a Heyzap interstitial and True after
            // the Unity Ads fallback.
            Assert.Contains("Heyzap: interstitial shown", Logged(Hub.ShowHeyzApp_SkipableVideo_Or_Interstitial));
            Assert.Equal("btn Heyzap Available Status = False", Text("HeyzappStatus"));
            Assert.Contains("Unity Ads: default placement shown", Logged(Hub.ShowHeyzApp_SkipableVideo_Or_Interstitial));
            Assert.Equal("btn Heyzap Available Status = True", Text("HeyzappStatus"));
            Assert.Contains("Unity Ads: default placement shown", Logged(Hub.ShowUnity_SkipableVideo));
        });
        WithUnityAds(false, () => Assert.Equal("", Logged(Hub.ShowUnity_SkipableVideo)));
        Assert.Contains("Chartboost: more apps shown at Default", Logged(Hub.ShowMoreGames));
    }

    [Fact]
    public void UnityRewardedVideoOpensAPopupForEachResult()
    {
        Load("Main");
        WithUnityAds(true, () =>
        {
            // A finished video opens a "Video Reward" popup under "PopUps"; pressing it credits
            // the 100 within 1 s (1000 to 1100). Skipped and Failed results open "Video Skipped"
            // and "Connection Failure".
            Hub.ShowUnityAds_RewardedVideo("Cash", 100);
            PopUp reward = Object.FindObjectsOfType<PopUp>().Single(p => p.TitleText.text == "Video Reward");
            Assert.Equal("PopUps", reward.transform.parent.name);
            reward.ButtonPressed();
            Engine.Run(1);
            Assert.Equal(1100, Cash);
            Assert.Empty(Titles());
            Advertisement.NextResult = ShowResult.Skipped;
            Hub.ShowUnityAds_RewardedVideo("Cash", 100);
            Advertisement.NextResult = ShowResult.Failed;
            Hub.ShowUnityAds_RewardedVideo("Cash", 100);
            Assert.Equal(new[] { "Video Skipped", "Connection Failure" }, Titles());
        });
        ClosePopUps();
        WithUnityAds(false, () =>
        {
            Assert.False(Hub.hasUnityAds_RewardedVideo());
            // When Unity Ads is not ready, the call must open no popup.
            Hub.ShowUnityAds_RewardedVideo("Cash", 100);
        });
        Assert.Empty(Titles());
    }

    [Fact]
    public void DoubleRewardCreditsTheBonusAgainOnlyWhenFinished()
    {
        // GameStatus "GameUp" with LevelBonus 200 makes the main menu credit 200 within 1 s,
        // giving 1200.
        PlayerPrefs.SetString("GameStatus", "GameUp");
        PlayerPrefs.SetInt("LevelBonus", 200);
        Load("Main");
        Engine.Run(1);
        Assert.Equal(1200, Cash);
        WithUnityAds(true, () =>
        {
            Hub.ShowUnityAds_RewardedVideo("doubleReward", 200);
            Engine.Run(1);
            Assert.Equal(1400, Cash);
            // Only a finished doubleReward video adds the bonus again. Skipped, failed or
            // unavailable videos leave 1400 and open no popups.
            Advertisement.NextResult = ShowResult.Skipped;
            Hub.ShowUnityAds_RewardedVideo("doubleReward", 200);
            Advertisement.NextResult = ShowResult.Failed;
            Hub.ShowUnityAds_RewardedVideo("doubleReward", 200);
        });
        WithUnityAds(false, () => Hub.ShowUnityAds_RewardedVideo("doubleReward", 200));
        Engine.Run(1);
        Assert.Equal(1400, Cash);
        Assert.Empty(Titles());
    }

    [Fact]
    public void StoreRewardCreditsFiveHundredOncePerVideo()
    {
        Load("Main");
        // Each network credits "Cash_GunStore" at once, with no frame needed: 1000 + 500 for
        // Unity, then 2000 after Chartboost and 2500 after Heyzap.
        WithUnityAds(true, () => Hub.ShowUnityAds_RewardedVideo("Cash_GunStore", 500));
        Assert.Equal(1500, Cash);
        Assert.True(Find<GunStoreUICnotroller>().EarnedCash.activeSelf);
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        Hub.ShowChartBoost_RewardedVideo("Cash_GunStore", 500);
        Assert.Equal(2000, Cash);
        Hub.HeyzappFetch();
        Hub.ShowHeyzApp_RewardsVideo("Cash_GunStore", 500);
        Assert.Equal(2500, Cash);
    }

    [Fact]
    public void HeyzapRewardedVideoShowsAndAnswersItsResult()
    {
        Load("Main");
        Hub.HeyzappFetch();
        Hub.ShowHeyzApp_RewardsVideo("Cash", 100);
        Assert.Equal(new[] { "Video Reward" }, Titles());
        ClosePopUps();
        // The no-argument form opens both "Video Reward" and "Get your reward" for a completed
        // video.
        Hub.ShowHeyzApp_RewardsVideo();
        Assert.Equal(new[] { "Video Reward", "Get your reward" }, Titles());
        ClosePopUps();
        HZIncentivizedAd.NextState = "incentivized_result_incomplete";
        Hub.ShowHeyzApp_RewardsVideo();
        Assert.Equal(new[] { "Video incompleted" }, Titles());
        ClosePopUps();
        // A direct Show in state "none" leaves no Heyzap reward. The hub call with Unity not ready
        // then opens "Video Unavailable", after which HasHeyzapReward is true.
        HZIncentivizedAd.NextState = "none";
        HZIncentivizedAd.Show();
        Assert.False(Hub.HasHeyzapReward());
        WithUnityAds(false, Hub.ShowHeyzApp_RewardsVideo);
        Assert.Equal(new[] { "Video Unavailable" }, Titles());
        Assert.True(Hub.HasHeyzapReward());
    }

    [Fact]
    public void ChartboostRewardedVideoShowsAndCachesTheNext()
    {
        Load("Main");
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        string log = Logged(Hub.ShowChartBoost_RewardedVideo);
        Assert.Contains("Chartboost: rewarded video shown at Default", log);
        // The completion callback reports reward 1 at Default, which HasChartboostReward then
        // reflects.
        Assert.Contains("didCompleteRewardedVideo: reward 1 at location Default", log);
        Assert.True(Hub.HasChartboostReward());
    }

    [Fact]
    public void RandomAndAdmobRewardedVideosShow()
    {
        Load("Main");
        Hub.HeyzappFetch();
        // With Heyzap fetched and Unity ready, exactly one reward popup is expected.
        WithUnityAds(true, Hub.ShowRandomRewardVideo);
        Assert.Equal(new[] { "Video Reward" }, Titles());
        Assert.Contains("UM_AdManager: rewarded video shown", Logged(Hub.ShowAdmobRewardedVideo));
    }

    [Fact]
    public void RemoveAdsPurchaseSetsTheFlagOnlyWhenPaid()
    {
        Load("Main");
        Hub.Purchase_Consumable("remove_ads");
        Assert.Equal("", PlayerPrefs.GetString("remove_ads"));
        Assert.Equal(new[] { "Purchase Failed" }, Titles());
        ClosePopUps();
        UM_InAppPurchaseManager.Client.SucceedNextPurchase = true;
        Hub.Purchase_Consumable("remove_ads");
        Assert.Equal("Removed", PlayerPrefs.GetString("remove_ads"));
        Assert.Contains("Purchase success", Titles());
    }

    [Fact]
    public void OwnedNonConsumableIsSkippedTestPurchaseAndPriceGoThroughBilling()
    {
        Load("Main");
        UM_InAppPurchaseManager.Client.SucceedNextPurchase = true;
        Hub.Purchase_NonConsumable("vip_pack");
        Assert.Contains("Purchase success", Titles());
        ClosePopUps();
        // A non-consumable already bought is skipped: no log and no popup.
        Assert.Equal("", Logged(() => Hub.Purchase_NonConsumable("vip_pack")));
        Assert.Empty(Titles());
        Hub.TestPurchase();
        Assert.Contains(Object.FindObjectsOfType<PopUp>(), p => p.MessageText.text.Contains("android.test.Purchased =>Failed"));
        // getLocalizePrice returns the price held in the billing inventory for that product id.
        AndroidInAppPurchaseManager.Client.Inventory.AddProductDetails("cash_pack", "$0.99");
        Assert.Equal("$0.99", Hub.getLocalizePrice("cash_pack"));
    }

    [Fact]
    public void PurchasesWithoutBillingOpenErrorPopups()
    {
        Load("Main");
        bool was = UM_InAppPurchaseManager.Client.IsConnected;
        // With billing disconnected, each purchase entry point opens an "Error" popup and logs
        // nothing containing "purchase".
        UM_InAppPurchaseManager.Client.IsConnected = false;
        try
        {
            string log = Logged(() =>
            {
                Hub.Purchase_Consumable("cash_pack");
                Hub.Purchase_NonConsumable("vip_pack");
                Hub.TestPurchase();
            });
            Assert.DoesNotContain("purchase", log);
            Assert.Equal(new[] { "Error", "Error", "Error" }, Titles());
        }
        finally
        {
            UM_InAppPurchaseManager.Client.IsConnected = was;
        }
    }

    [Fact]
    public void PauseSchedulesNotificationsAndResumeCancelsThem()
    {
        Load("Main");
        // The first resume runs with nothing scheduled; pausing schedules the two reminders in
        // this order and resuming cancels both.
        Engine.SendApplicationPause(false);
        Engine.SendApplicationPause(true);
        Assert.Equal(new[] { "Your guns are waiting, soldier!", "A new daily mission is ready." }, UM_NotificationController.Instance.Scheduled);
        Engine.SendApplicationPause(false);
        Assert.Empty(UM_NotificationController.Instance.Scheduled);
    }

    [Fact]
    public void LaunchNotificationAndBillingConnectionOpenPopups()
    {
        Load("Main");
        AndroidNotificationManager notifications = AndroidNotificationManager.Instance;
        // Launch id 0 opens no popup; id 3 opens a "Notification " popup naming it, and the id is
        // reset in finally.
        notifications.LocadAppLaunchNotificationId();
        Assert.Empty(Titles());
        notifications.LaunchNotificationId = 3;
        try
        {
            notifications.LocadAppLaunchNotificationId();
        }
        finally
        {
            notifications.LaunchNotificationId = 0;
        }
        Assert.Contains(Object.FindObjectsOfType<PopUp>(), p => p.TitleText.text == "Notification " && p.MessageText.text.Contains("id: 3"));
        ClosePopUps();
        // Connecting billing answers with a "Billing Initiated Success" popup.
        UM_InAppPurchaseManager.Client.Connect();
        Assert.Equal(new[] { "Billing Initiated Success" }, Titles());
    }

    [Fact]
    public void ShareSendsByShareTypeAndEachShareCall()
    {
        Load("Main");
        IntegrationManager hub = Hub;
        // Screenshots are expected at 1280x720 and shared textures at 64x64, each appended after
        // the description.
        string text = hub.Description, shot = ", image 1280x720", texture = ", image 64x64";
        var cases = new (Share type, Action call, string expected)[]
        {
            (Share.Native_Text, hub.Share_Native_Text, "Share: Sniper, " + text),
            (Share.Native_ScreenShot, hub.Share_Native_ScreenShot, "Share: Sniper, " + text + shot),
            (Share.Facebook_Text, hub.Share_Facebook_Text, "Facebook share: " + text),
            (Share.Facebook_ScreenShot, hub.Share_Facebook_ScreenShot, "Facebook share: " + text + shot),
            (Share.Facebook_Texture, hub.Share_Facebook_Texture, "Facebook share: " + text + texture),
            (Share.WhatsApp, hub.Share_WhatsApp_Texture, "WhatsApp share: " + text + texture),
            (Share.Twitter_text, hub.Share_Twitter_text, "Twitter share: " + text),
            (Share.Twitter_ScreenShot, hub.Share_Twitter_ScreenShot, "Twitter share: " + text + shot),
        };
        foreach (var c in cases)
        {
            hub.ShareType = c.type;
            // Share() dispatched on each ShareType must log the same line as calling that type's
            // own method directly.
            Assert.Equal(c.expected, Logged(hub.Share, 0.02f).Trim());
            Assert.Equal(c.expected, Logged(c.call, 0.02f).Trim());
        }
        // With CanShare false, Share logs nothing.
        hub.CanShare = false;
        try
        {
            Assert.Equal("", Logged(hub.Share, 0.02f));
        }
        finally
        {
            hub.CanShare = true;
        }
    }

    [Fact]
    public void UpdateAnalyticsSendsScreenAndEventHits()
    {
        Load("Main");
        string log = Logged(() =>
        {
            Hub.UpdateAnalytics("Store");
            Hub.UpdateAnalytics("InApp", "Buy", "cash_pack");
        });
        Assert.Contains("Analytics UA-000000-0: screen Store", log);
        // An event hit is sent with value 1 after category, action and label.
        Assert.Contains("Analytics UA-000000-0: event InApp/Buy/cash_pack = 1", log);
    }

    [Fact]
    public void TestingScenePrintsThroughTheSingletonAndANewInstance()
    {
        Load("Testing");
        // Reloading the Testing scene logs "deleted", leaves one controller, and prints four lines
        // in order. Substring(9) drops the nine-letter "printThis" prefix.
        string[] log = Logged(() => Load("Testing")).Split(Environment.NewLine);
        Assert.Contains("deleted", log);
        Assert.Equal(new[] { "Call by instance", "call by new instance", "Call by instance again", "call by new instance agian" },
            log.Where(l => l.StartsWith("printThis")).Select(l => l.Substring(9)));
        Assert.Single(Object.FindObjectsOfType<testing_gameCnotroller>());
    }

    [Fact]
    public void GameControllerSingletonIsTheLoadedScenesOwn()
    {
        // Over two loads of Main, Instance must be the component on that scene's own
        // GameController object each time.
        for (int i = 0; i < 2; i++)
        {
            Load("Main");
            Assert.Same(GameObject.Find("GameController").GetComponent<GameControllerSingleton>(), GameControllerSingleton.Instance);
        }
    }
}
