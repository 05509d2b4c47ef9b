using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using SA.Review;
using Heyzap;
using SA.Analytics.Google;
using ChartboostSDK;
using System.Collections.Generic;
using UnityEngine.Advertisements;

/// <summary>
/// Persistent hub for ads, rewards, purchases, notifications, analytics, game services and sharing.
/// Only the first instance to wake survives scene loads; later copies destroy themselves, so
/// inspector values on a duplicate placed in another scene are never used.
/// </summary>
public class IntegrationManager : MonoBehaviour
{
    public bool NeedPopup;
    public GameObject CanvasObj;
    public GameObject PopUpObj;
    public bool hasUnityAds;
    public bool hasGoogleMobileAds;
    public bool hasHeyzappAds;
    public bool hasChartboostAds;
    public bool hasLocalNotification;
    public bool hasAnalytics;
    public bool hasInappPurchases;
    /// <summary>
    /// Static, so it outlives scenes and stays true for the rest of the process once the first hub
    /// has woken.
    /// </summary>
    private static bool ObjCreated = false;
    protected static IntegrationManager _instance = null;
    public static IntegrationManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Looked up lazily on first access. This is a scene search, so while no hub exists
                // the property keeps returning null and repeats the search on every call.
                _instance = FindObjectOfType<IntegrationManager>();
            }
            return _instance;
        }
    }
    void Awake()
    {
        // The first hub is kept across loads. Any hub that wakes later, for example when its scene
        // is reloaded, is destroyed. Instance still finds the survivor because the duplicate is
        // destroyed before the search runs again.
        if (!ObjCreated)
        {
            DontDestroyOnLoad(gameObject);
            ObjCreated = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    [System.Serializable]
    public class myPlatform
    {
        public typeOfPlatform PlatformType; // variable type declaration

        [HideInInspector]
        public string Name = "Google Mobile Ads";  //variable name for the AdMob Ad network

        [Tooltip("Please enter the Banner ads ID ~AldeVia")]
        [Space(10)]
        public string AdmobBannerID = string.Empty; //variable name for storing the string to hold our Admob banner ad ID

        [Space(10)]
        [Tooltip("Please enter the Admob interstitial ads ID ~AldeVia")]
        public string AdmobInterstetialID = string.Empty; //variable name for storing the string to hold our Admob interstitial ad ID

        [Tooltip("Please enter the Admob rewarded video ads ID ~AldeVia")]
        [Space(10)]
        public string AdmobRewardedVideoID = string.Empty; //variable name for storing the string to hold our Admob rewarded video ad ID

        public string getBannerID()
        {
            return AdmobBannerID;
        }

        public string getInterstitialID()
        {
            return AdmobInterstetialID;
        }

        public string getRewardedID()
        {
            return AdmobRewardedVideoID;
        }

        public enum typeOfPlatform
        {
            Google,
            Windows,
            IOS,
        }
    }
    // public variable to update in Inspector
    [Tooltip("Please enter the Unity ID according to your plateform ~AldeVia")]
    public string UnityAds_AndroidID = string.Empty; //tooltip atribute lets us create pop up hint bubbles
    public string UnityAds_iOSID = string.Empty;
    public string UnityAds_zoneID = string.Empty;
    [HeaderAttribute("	***Unity Ads Settings***")]   // the space and header attributes we can call to make the script look neat
    [Space(10)]
    public bool UnityTestAds;

    [HeaderAttribute("	***Google Ads Settings***")]
    public myPlatform[] Settings; // name of the class array in which it store the platform wize admob ids
    /// <summary>
    /// Handle returned by CreateAdBanner. Show and hide calls use it, so it holds a meaningful
    /// value only after StartAdmob has run.
    /// </summary>
    int banner;
    /// <summary>
    /// Counts the repeated hide attempts that HideBanner schedules. It returns to 0 after the third
    /// attempt.
    /// </summary>
    int count;
    public Text BannerValuestatus; // this is only for overview that our banner ad is shown or not

    //this variable is for rewarded video
    private int _value;
    private string _reward;

    [HeaderAttribute("	***Heyzapp Ads Settings***")]
    [Space(10)]
    [TextArea]
    public string HeyzappID = string.Empty; //variable name for storing the string to hold our heyzap ID
    public Text HeyzappTxt; // this is only for overview that our heyzap is shown or not


    [HeaderAttribute("	***In-App Purchases Settings***")]
    [Space(10)]
    int inapp;

    [System.Serializable]
    public class InAppsManager
    {
        public Consumable[] Consumable;
        public NonConsumable[] NonConsumable;
    }

    [System.Serializable]
    public class Consumable
    {
        public string BundleID;
        public int Cash;
        public int Coins;
    }

    [System.Serializable]
    public class NonConsumable
    {
        public string BundleID;
        public string PlayerPrefs;
    }

    [HeaderAttribute("	***Local Notifications Settings***")]
    [Tooltip("Please create the notification that you want to be in your game.Also it has settings fo rewards after this notification ~AldeVia")]
    [Space(10)]
    public NotificationManager[] notificationmanager;

    [System.Serializable]
    public class NotificationManager // these are the variable names for the values we want to take for our notification
    {
        public string Description;

        public int Seconds;

        public bool isRewarded;

        public rType TypeOfReward;

        public int ValueRewards;

        public enum rType
        {
            Cash,
            Gold,
            Coins
        }
    }


    [Space(10)]
    [HeaderAttribute("	***Social Sharing Settings***")]
    public bool CanShare = true; //setting the canshare to check and verify that the user want to share or nnot 
    [TextArea]
    public string Description; // type the text here that you want to share 
    public Texture2D ShareTexture; // any texture 2D can be assigned here to be shared
    public typeOfSharing ShareType; // these are the types of sharing that we are going to adress

    public enum typeOfSharing
    {
        Native_Text,
        Native_ScreenShot,
        Facebook_Text,
        Facebook_ScreenShot,
        Facebook_Texture,
        WhatsApp,
        Twitter_text,
        Twitter_ScreenShot,
    }
    [HeaderAttribute("	***Google Analytics Settings***")]
    [Tooltip("Please enter the Google Analytics Tracking ID ~AldeVia")]
    [Space(10)]
    public string AnalyticsID = string.Empty;


    [Tooltip("Is this game has serviice then check it ~AldeVia")]
    [Space(10)]
    [HeaderAttribute("	***Google Play Services***")]
    public bool hasServices;

    bool ageGate = false;

    [HeaderAttribute("	***Chartboost***")]
    [Tooltip("Please Enter App ID & App Signature ~AldeVia")]
    [Space(10)]
    public string AppID = string.Empty;  //variable name for storing the string to hold our Chartboost AppID
    public string AppSignature = string.Empty; //variable name for storing the string to hold our Chartboost AppSignature
    bool autocache = true;

    bool showRewardedVideo = true;

    List<string> delegateHistory = new List<string>();

    /// <summary>
    /// Each integration starts only when its inspector flag is set. Chartboost events are
    /// subscribed right after Chartboost starts, so events raised during its setup reach the
    /// handlers.
    /// </summary>
    void Start()
    {

        //starts the google analytics
        if (hasAnalytics)
        {
            StartGoogleAnalytics();
        }

        //starts the admob ads
        if (hasGoogleMobileAds)
        {
            StartAdmob();
        }
        //starts the unity ads
        if (hasUnityAds)
        {
            StartUnityAds();
        }

        //starts the heyzap ads
        if (hasHeyzappAds)
        {
            StartHeyzApp();
        }

        //this starts and load the notification id in case of app is lauched by any notification
        if (hasLocalNotification)
        {
            // Registers the launch-notification handler before asking for the ID, so the ID loaded
            // at launch is delivered to OnNotificationIdLoaded.
            LoadLaunchNotification();
        }


        //start inapps purchases
        if (hasInappPurchases)
        {
            UM_InAppPurchaseManager.Client.OnBillingConnectFinished += OnConnectFinished;
            //this sets the init for the in app servcies
            UM_InAppPurchaseManager.Client.Connect();
        }


        if (hasChartboostAds)
        {
            StartChartboost();
            // Listen to some of the more common events:
            Chartboost.didInitialize += didInitialize;
            Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
            Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
            Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
            Chartboost.didClickRewardedVideo += didClickRewardedVideo;
            Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
            Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
            Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        }

        //this initates the google play servcies if the game has google play servcies
        if (hasServices && UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.Instance.Connect();
        }

        //this cache the interstitial ad that we need to show in app to make sure it shows and provide auto preloading
        Chartboost.cacheInterstitial(CBLocation.Default);

        //this cache the rewarded ad that we need to show in app to make sure it shows and provide auto preloading
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }


    /// <summary>
    /// note these admob function and unity video reward function and heyzap both starts with Somethoing.
    /// ads funcions* are the exact name of the function that you need to call.
    /// </summary>

    /// <summary>
    /// Admobs starters and functions
    /// </summary>
    public void StartAdmob()
    {
        // Copies unit IDs into the shared ad settings before Init, so Init reads the configured
        // IDs. The Windows entry fills the WP8 fields.
        for (int i = 0; i < Settings.Length; i++)
        {
            if (Settings[i].PlatformType == IntegrationManager.myPlatform.typeOfPlatform.Google)
            {
                GoogleMobileAdSettings.Instance.Android_BannersUnitId = Settings[i].getBannerID();
                GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId = Settings[i].getInterstitialID();
                GoogleMobileAdSettings.Instance.Android_RewardedVideoAdUnitId = Settings[i].getRewardedID();
            }
            else if (Settings[i].PlatformType == IntegrationManager.myPlatform.typeOfPlatform.IOS)
            {
                GoogleMobileAdSettings.Instance.IOS_BannersUnitId = Settings[i].getBannerID();
                GoogleMobileAdSettings.Instance.IOS_InterstisialsUnitId = Settings[i].getInterstitialID();
                GoogleMobileAdSettings.Instance.IOS_RewardedVideoAdUnitId = Settings[i].getRewardedID();
            }
            else if (Settings[i].PlatformType == IntegrationManager.myPlatform.typeOfPlatform.Windows)
            {
                GoogleMobileAdSettings.Instance.WP8_BannersUnitId = Settings[i].getBannerID();
                GoogleMobileAdSettings.Instance.WP8_InterstisialsUnitId = Settings[i].getInterstitialID();
                GoogleMobileAdSettings.Instance.WP8_RewardedVideoAdUnitId = Settings[i].getRewardedID();
            }
        }
        // Clears old actions before Init, so calling StartAdmob again does not stack handlers. The
        // interstitial is loaded right away so the first ShowAdmobInterstetials has an ad ready.
        UM_AdManager.ResetActions();
        UM_AdManager.Init();
        UM_AdManager.StartInterstitialAd();
        UM_AdManager.LoadInterstitialAd();
        banner = UM_AdManager.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
    }
    public void ShowBanner()
    {
        // Ads are suppressed only when the stored value is exactly "Removed", which the purchase
        // handler writes after a successful remove_ads purchase. A missing key falls through and
        // the ad is shown.
        if (PlayerPrefs.GetString("remove_ads").Equals("Removed"))
        {
            return;
        }
        UM_AdManager.ShowBanner(banner);
        // Stops any repeated hide still pending from HideBanner, so it cannot hide the banner that
        // was just shown, and resets the count for the next HideBanner.
        CancelInvoke("HideFūkingBanner");
        count = 0;
    }

    //you can make hide banner controlled by yourself as well with the following code
    public void HideBanner()
    {
        UM_AdManager.HideBanner(banner);
        // Hides the banner at once, then hides it again every 3 seconds for up to three attempts.
        // This covers a banner that reappears after the first hide.
        Invoke("HideFūkingBanner", 3);
    }

    /// <summary>
    /// Called by Invoke 3 seconds apart. After three calls (about 9 seconds) it resets count and
    /// stops repeating.
    /// </summary>
    void HideFūkingBanner()
    {
        UM_AdManager.HideBanner(banner);
        count++;
        if (count < 3)
        {
            CancelInvoke("HideFūkingBanner");
            Invoke("HideFūkingBanner", 3);
        }
        else
        {
            CancelInvoke("HideFūkingBanner");
            count = 0;
        }
    }
    //call this function when you need to show interstitial admob
    public void ShowAdmobInterstetials()
    {
        if (PlayerPrefs.GetString("remove_ads").Equals("Removed"))
        {
            return;
        }
        // Loads the next interstitial right after showing one, so the following call usually has
        // an ad ready.
        UM_AdManager.ShowInterstitialAd();
        UM_AdManager.LoadInterstitialAd();
    }

    //call this function when you need to show admob rewarded videos
    public void ShowAdmobRewardedVideo()
    {
        UM_AdManager.ShowRewardedVideoAd();
    }


    /// <summary>
    /// Unity ads Starter & functions
    /// </summary>
    /// 

    public void StartUnityAds()
    {
        // The Android game ID is always used. The iOS ID is not read here.
        string gameId = UnityAds_AndroidID;

        if (string.IsNullOrEmpty(gameId))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
        }
        else if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
        }
        else if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Ads is already initialized.");
        }
        else
        {
            Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", gameId, UnityTestAds ? "enabled" : "disabled"));
            // The test flag is passed only when it is true. When it is false, the one-argument
            // Initialize is called.
            if (UnityTestAds)
            {
                Advertisement.Initialize(gameId, UnityTestAds);
            }
            else
            {
                Advertisement.Initialize(gameId);
            }
        }
    }

    //checks if video ads are ready and can be shown
    public bool hasUnityAds_SkippableVideo()
    {
        // Checks readiness of the default placement, which is not the rewarded zone.
        return Advertisement.IsReady();
    }
    public bool hasUnityAds_RewardedVideo()
    {
        return Advertisement.IsReady(UnityAds_zoneID);
    }
    public bool HasChartboostReward()
    {
        return Chartboost.hasRewardedVideo(CBLocation.Default);
    }
    public bool HasHeyzapReward()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    //call this function when you need to show skipable unity videos
    public void ShowUnity_SkipableVideo()
    {
        if (PlayerPrefs.GetString("remove_ads").Equals("Removed"))
        {
            return;
        }
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    //call this function when you need to show rewarded video in unity you also need the 
    //get the call back part as well you can do that it includes the reward given to the game

    public void ShowUnityAds_RewardedVideo(string typeOfReward, int valueOfReward)
    {

        if (Advertisement.IsReady(UnityAds_zoneID))
        {
            _value = valueOfReward;
            _reward = typeOfReward;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(UnityAds_zoneID, options);
        }
        else
        {
            if (typeOfReward.Equals("doubleReward"))
            {
                FindObjectOfType<GameUp>().doubleReward("failed");
            }
        }
    }

    /// <summary>
    /// Shows the rewarded zone without setting the reward key. HandleShowResult then branches on
    /// whatever key the last call left.
    /// </summary>
    public void ShowUnityAds_RewardedVideo()
    {

        if (Advertisement.IsReady(UnityAds_zoneID))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(UnityAds_zoneID, options);
        }
    }
    /// <summary>
    /// Reward key "doubleReward" reports back to GameUp, "Cash_GunStore" reports back to the gun
    /// store, and any other key opens a popup under GameController's popup parent. Each of these
    /// finds its target in the current scene, so the matching object must exist when the video
    /// ends.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded credits.");

                if (_reward == "doubleReward")
                {
                    FindObjectOfType<GameUp>().doubleReward("completed");
                }
                else if (_reward == "Cash_GunStore")
                {
                    GunStoreController.Instance.OpenRewardVideoCallBack();
                }
                else
                {
                    GameController gameController = FindObjectOfType<GameController>();
                    GameObject videoPopUp = Instantiate(gameController.popup);
                    // The popup always says 100 Cash and passes the "addreward" action; the stored
                    // reward amount is not used here.
                    videoPopUp.GetComponent<PopUp>().setPopUp("Video Reward", "You have been rewarded with 100 Cash.", "CONTINUE", "addreward");
                    videoPopUp.name = "VideoCompleted";
                    videoPopUp.transform.SetParent(gameController.popUpParent.transform, false);
                }
                UpdateAnalytics("RewardVideo", "Completed", "Secessfull");
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                UpdateAnalytics("RewardVideo", "skipped", "skipped");

                if (_reward == "doubleReward")
                {
                    FindObjectOfType<GameUp>().doubleReward("incomplete");
                }
                else
                {
                    GameController gameController = FindObjectOfType<GameController>();
                    GameObject videoPopUp = Instantiate(gameController.popup);
                    videoPopUp.GetComponent<PopUp>().setPopUp("Video Skipped", "You have skipped the video.", "CONTINUE", "ok");
                    videoPopUp.name = "VideoSkipped";
                    videoPopUp.transform.SetParent(gameController.popUpParent.transform, false);
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                UpdateAnalytics("RewardVideo", "Failed", "Failed");

                if (_reward == "doubleReward")
                {
                    FindObjectOfType<GameUp>().doubleReward("failed");
                }
                else
                {
                    GameController gameController = FindObjectOfType<GameController>();
                    GameObject videoPopUp = Instantiate(gameController.popup);
                    videoPopUp.GetComponent<PopUp>().setPopUp("Connection Failure", "Check your internet connection!", "CONTINUE", "ok");
                    videoPopUp.name = "VideoFailure";
                    videoPopUp.transform.SetParent(gameController.popUpParent.transform, false);
                }
                break;
        }
    }

    /// <summary>
    /// Heyzap Ads fuctions and Heyzapp starter
    /// </summary>
    /// 

    public void StartHeyzApp()
    {
        // An empty ID skips starting Heyzap. A null ID still passes this check.
        if (HeyzappID != string.Empty)
        {
            // Caches both ad types right after start, so the first show call has a chance of being
            // ready.
            HeyzapAds.Start(HeyzappID, 0);
            HeyzappFetch();
        }
    }
    public void HeyzappFetch()
    {
        HZInterstitialAd.Fetch(); //call this function when you want to cache an interstitial ad
        HZIncentivizedAd.Fetch(); //call this function when you want to cache an incentivized ad
    }
    public void ShowHeyzApp_SkipableVideo_Or_Interstitial()
    {
        if (PlayerPrefs.GetString("remove_ads").Equals("Removed"))
        {
            return;
        }
        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();

        }
        else
        {
            // When no Heyzap interstitial is cached, it asks for one and shows a Unity ad now
            // instead. This Unity ad is not gated by IsReady.
            HZInterstitialAd.Fetch();
            Advertisement.Show();
        }
        // HeyzappTxt must be assigned, because this line runs on every call that is not blocked by
        // ad removal.
        HeyzappTxt.text = "btn Heyzap Available Status = " + HZInterstitialAd.IsAvailable();
    }
    public void ShowRandomRewardVideo()
    {
        // Range with int arguments excludes the upper bound, so value is 0 or 1, giving each
        // network about half the calls.
        int value = UnityEngine.Random.Range(0, 2);
        if (value == 0)
        {
            ShowHeyzApp_RewardsVideo("Cash", 100);
        }
        else
        {
            ShowUnityAds_RewardedVideo("Cash", 100);
        }
    }
    public void ShowHeyzApp_RewardsVideo(string typeOfReward, int valueOfReward)
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            // The listener closes over this call's reward arguments. Setting it again replaces the
            // listener from an earlier call.
            HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string tag)
            {
                if (adState.Equals("incentivized_result_complete"))
                {
                    GameController gameController = FindObjectOfType<GameController>();
                    GameObject videoPopUp = Instantiate(gameController.popup);
                    videoPopUp.GetComponent<PopUp>().setPopUp("Video Reward", "You have been rewarded with 100 Cash.", "CONTINUE", "addreward");
                    videoPopUp.name = "VideoCompleted";
                    videoPopUp.transform.SetParent(gameController.popUpParent.transform, false);
                    // The store branch runs only for a key other than Cash, Gold or Coin.
                    if (typeOfReward.Equals("Cash") || typeOfReward.Equals("Gold") || typeOfReward.Equals("Coin"))
                    {
                    }
                    else
                    {
                        if (typeOfReward == "Cash_GunStore")
                        {
                            GunStoreController.Instance.OpenRewardVideoCallBack();
                        }
                    }
                }
                if (adState.Equals("incentivized_result_incomplete"))
                {
                }

            };
            HZIncentivizedAd.SetDisplayListener(listener);
            HZIncentivizedAd.Show();
        }
        else
        {
            // Falls back to Unity without a reward key, so its result is handled using the key
            // left by an earlier call.
            ShowUnityAds_RewardedVideo();
            print("Show unity Rewarded Video Instead of heyzap");
        }
        // Refetches after every call, whether a Heyzap ad was used or the call fell back to Unity.
        HZIncentivizedAd.Fetch();
    }
    public void ShowHeyzApp_RewardsVideo()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
            {
                if (adState.Equals("incentivized_result_complete"))
                {
                    GameController gameController = FindObjectOfType<GameController>();
                    GameObject videoPopUp = Instantiate(gameController.popup);
                    videoPopUp.GetComponent<PopUp>().setPopUp("Video Reward", "You have been rewarded with 100 Cash.", "CONTINUE", "addreward");
                    videoPopUp.name = "VideoCompleted";
                    videoPopUp.transform.SetParent(gameController.popUpParent.transform, false);
                    if (NeedPopup)
                    {
                        GameObject instantobj = Instantiate(PopUpObj);
                        instantobj.name = "MyPopup";
                        instantobj.transform.SetParent(CanvasObj.transform, false);
                        instantobj.GetComponent<PopUp>().setPopUp("Get your reward", "You have completed the video, collect your reward of (Heyzap)", "Collect", "ok");
                    }
                }
                if (adState.Equals("incentivized_result_incomplete"))
                {
                    if (NeedPopup)
                    {
                        GameObject instantobj = Instantiate(PopUpObj);
                        instantobj.name = "MyPopup";
                        instantobj.transform.SetParent(CanvasObj.transform, false);
                        instantobj.GetComponent<PopUp>().setPopUp("Video incompleted", "Check you internet connection (heyzapp)", "OK", "ok");
                    }
                }

            };

            HZIncentivizedAd.SetDisplayListener(listener);
            HZIncentivizedAd.Show();
        }
        else
        {
            if (NeedPopup)
            {
                GameObject instantobj = Instantiate(PopUpObj);
                instantobj.name = "MyPopup";
                instantobj.transform.SetParent(CanvasObj.transform, false);
                instantobj.GetComponent<PopUp>().setPopUp("Video Unavailable", "Check you internet connection (heyzapp)", "OK", "ok");
            }
            ShowUnityAds_RewardedVideo();
            print("Show unity Rewarded Video Instead of heyzap");
        }
        HZIncentivizedAd.Fetch();

    }


    /// <summary>
    /// Interstitial fallback chain: Heyzap first, then Chartboost, then the Unity default
    /// placement. The first network that has an ad ready shows it. If none is ready, nothing is
    /// shown.
    /// </summary>
    public void SpecialAdsCalling()
    {
        if (PlayerPrefs.GetString("remove_ads").Equals("Removed"))
        {
            return;
        }
        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            // Caches the next interstitial right after showing, so the chain can use Chartboost
            // again later.
            Chartboost.showInterstitial(CBLocation.Default);
            // Immediately begin caching another interstitial after showing one.
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
        else if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }


    /// <summary>
    /// for the Analytics
    /// </summary>
    public void StartGoogleAnalytics()
    {
        // The tracking ID must be set before tracking starts.
        Manager.SetTrackingId(AnalyticsID);
        Manager.StartTracking();
    }
    public void UpdateAnalytics(string ScreenName)
    {
        Manager.Client.SendScreenHit(ScreenName);
    }
    /// <summary>
    /// The value defaults to 1, so each call counts as one event unless another value is given.
    /// </summary>
    public void UpdateAnalytics(string Cat, string Act, string Label, int value = 1)
    {
        Manager.Client.SendEventHit(Cat, Act, Label, value);
    }

    /// <summary>
    /// for the in app purchases
    /// </summary>
    void OnConnectFinished(UM_BillingConnectionResult result)
    {
        if (result.isSuccess)
        {
            if (NeedPopup)
            {
                GameObject instantobj = Instantiate(PopUpObj);
                instantobj.name = "MyPopup";
                instantobj.transform.SetParent(CanvasObj.transform, false);
                instantobj.GetComponent<PopUp>().setPopUp("Billing Initiated Success", "Successful to purchased (inapp)", "OK", "ok");
            }
        }
        else
        {
            if (NeedPopup)
            {
                GameObject instantobj = Instantiate(PopUpObj);
                instantobj.name = "MyPopup";
                instantobj.transform.SetParent(CanvasObj.transform, false);
                instantobj.GetComponent<PopUp>().setPopUp("Billing Initiated Failed", "Failed to purchased (inapp)", "OK", "ok");
            }
        }
    }


    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        // Unsubscribes first, so each subscription handles exactly one purchase result. Every
        // purchase path must subscribe again, or its result goes unhandled.
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
        //Here you can check which purchase was
        if (result.isSuccess)
        {
            // Only the product ID "remove_ads" sets the removal flag. That flag is what the ad
            // show methods check. Other products only trigger the popup.
            if (result.product.id.Equals("remove_ads"))
            {
                Debug.Log("add Removed");
                PlayerPrefs.SetString("remove_ads", "Removed");
                UpdateAnalytics("InApp", "AddRemoved", "Secessfull");
            }

            if (NeedPopup)
            {
                GameObject instantobj = Instantiate(PopUpObj);
                instantobj.name = "MyPopup";
                instantobj.transform.SetParent(CanvasObj.transform, false);
                string value = "Successful purchased: " + result.product.id + " =>Success (Inapp)";
                instantobj.GetComponent<PopUp>().setPopUp("Purchase success", value, "OK", "ok");
            }
        }
        else
        {
            if (NeedPopup)
            {
                GameObject instantobj = Instantiate(PopUpObj);
                instantobj.name = "MyPopup";
                instantobj.transform.SetParent(CanvasObj.transform, false);
                string value = "Successful purchased: " + result.product.id + " =>Failed (Inapp)";
                instantobj.GetComponent<PopUp>().setPopUp("Purchase Failed", value, "OK", "ok");
            }
        }
    }

    public void TestPurchase()
    {
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
            // Uses the Android manager directly, so this purchase path applies only on Android.
            AndroidInAppPurchaseManager.Instance.Purchase("android.test.Purchased");

        }
        else
        {
            if (NeedPopup)
            {
                GameObject instantobj = Instantiate(PopUpObj);
                instantobj.name = "MyPopup";
                instantobj.transform.SetParent(CanvasObj.transform, false);
                string value = "Inapp manager not initiated (Inapp)";
                instantobj.GetComponent<PopUp>().setPopUp("Error", value, "OK", "ok");
            }
        }
    }
    public void Purchase_NonConsumable(string InAppID)
    {
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            // An already owned product returns with no purchase and no message.
            if (UM_InAppPurchaseManager.Client.IsProductPurchased(InAppID))
            {
                //already purchased
            }
            else
            {
                UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
                UM_InAppPurchaseManager.Client.Purchase(InAppID);
            }
        }
        else
        {
            if (NeedPopup)
            {
                GameObject instantobj = Instantiate(PopUpObj);
                instantobj.name = "MyPopup";
                instantobj.transform.SetParent(CanvasObj.transform, false);
                string value = "Inapp not initiated (Inapp)";
                instantobj.GetComponent<PopUp>().setPopUp("Error", value, "OK", "ok");
            }
        }
    }

    //this one is for only consumables
    public void Purchase_Consumable(string InAppID)
    {
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            // Unlike the non-consumable path, there is no ownership check, so the product can be
            // bought again.
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
            UM_InAppPurchaseManager.Client.Purchase(InAppID);
        }
        else
        {
            if (NeedPopup)
            {
                GameObject instantobj = Instantiate(PopUpObj);
                instantobj.name = "MyPopup";
                instantobj.transform.SetParent(CanvasObj.transform, false);
                string value = "Inapp manager not initiated (Inapp)";
                instantobj.GetComponent<PopUp>().setPopUp("Error", value, "OK", "ok");
            }
        }
    }

    public string getLocalizePrice(string ProductID)
    {

        // Reads the Android inventory, so it needs the product details already loaded. Otherwise
        // the details lookup can fail before the price is read.
        return AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(ProductID).LocalizedPrice;
    }
    /// <summary>
    /// For Local Notification
    /// </summary>
    public void LocalNotifications()
    {
        for (int i = 0; i < notificationmanager.Length; i++)
        {
            // Each entry is scheduled its set number of seconds after the moment of scheduling,
            // titled with the product name.
            UM_NotificationController.Instance.ScheduleLocalNotification(Application.productName, notificationmanager[i].Description, notificationmanager[i].Seconds);
        }
    }
    void LoadLaunchNotification()
    {
        AndroidNotificationManager.Instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
        AndroidNotificationManager.Instance.LocadAppLaunchNotificationId();
    }

    //about starting the Local notification whe you put the app with notiffication 
    public void OnApplicationPause(bool pauseStatus)
    {
        // Schedules reminders when the app goes to the background and cancels all of them when it
        // returns. This keeps reminders from firing during play and reschedules them on each
        // pause.
        if (pauseStatus)
        {
            LocalNotifications();
        }
        else
        {
            UM_NotificationController.Instance.CancelAllLocalNotifications();
        }
    }

    //in case if the app is started with some local notifications
    void OnNotificationIdLoaded(int notificationid)
    {
        if (NeedPopup)
        {
            // Only IDs of 1 or more count as a launch from a notification.
            if (notificationid >= 1)
            {
                GameObject instantobj = Instantiate(PopUpObj);
                instantobj.name = "MyPopup";
                instantobj.transform.SetParent(CanvasObj.transform, false);
                string value = "App was laucnhed with notification id: " + notificationid.ToString() + " (Local Notifications)";
                instantobj.GetComponent<PopUp>().setPopUp("Notification ", value, "OK", "ok");
            }
        }
    }

    public void Share()
    {
        if (CanShare)
        {
            if (ShareType == typeOfSharing.Facebook_Text)
            {
                UM_ShareUtility.FacebookShare(Description);
            }
            else if (ShareType == typeOfSharing.Facebook_ScreenShot)
            {
                StartCoroutine(PostFBScreenshot());
            }
            else if (ShareType == typeOfSharing.Facebook_Texture)
            {
                UM_ShareUtility.FacebookShare(Description, ShareTexture);
            }
            else if (ShareType == typeOfSharing.Native_Text)
            {
                UM_ShareUtility.ShareMedia(Application.productName, Description);
            }
            else if (ShareType == typeOfSharing.Native_ScreenShot)
            {
                StartCoroutine(PostScreenshot());
            }
            else if (ShareType == typeOfSharing.Twitter_text)
            {
                UM_ShareUtility.TwitterShare(Description);
            }
            else if (ShareType == typeOfSharing.Twitter_ScreenShot)
            {
                StartCoroutine(PostTwitterScreenshot());
            }
            else if (ShareType == typeOfSharing.WhatsApp)
            {
                UM_ShareUtility.WhatsappShare(Description, ShareTexture);
            }
        }
    }

    // Facebook 
    public void Share_Facebook_Text()
    {
        // Simple Share
        UM_ShareUtility.FacebookShare(Description);
    }

    public void Share_Facebook_ScreenShot()
    {
        // Share From Gallery 
        StartCoroutine(PostFBScreenshot());
    }

    public void Share_Facebook_Texture()
    {
        // Share From Gallery 
        UM_ShareUtility.FacebookShare(Description, ShareTexture);
    }

    // Native Share



    public void Share_Native_Text()
    {
        UM_ShareUtility.ShareMedia(Application.productName, Description);

    }

    public void Share_Native_ScreenShot()
    {
        // Share From Gallery 
        StartCoroutine(PostScreenshot());
    }

    // Twitter 

    public void Share_Twitter_text()
    {
        // Simple Share

        UM_ShareUtility.TwitterShare(Description);
    }

    public void Share_Twitter_ScreenShot()
    {
        // Share From Gallery 
        StartCoroutine(PostTwitterScreenshot());
    }

    // WhatsApp
    public void Share_WhatsApp_Texture()
    {
        // Share From Gallery 
        UM_ShareUtility.WhatsappShare(Description, ShareTexture);
    }

    IEnumerator PostScreenshot()
    {

        // ReadPixels must wait until the frame is fully rendered, or it captures an incomplete
        // image. Each screenshot is full screen, RGB with no alpha, and has no mipmaps.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        UM_ShareUtility.ShareMedia(Application.productName, Description, tex);
        // The texture is destroyed as soon as the share call returns, so the share must use it
        // before then.
        Destroy(tex);
    }

    IEnumerator PostTwitterScreenshot()
    {

        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        UM_ShareUtility.TwitterShare(Description, tex);
        Destroy(tex);
    }

    IEnumerator PostFBScreenshot()
    {
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        UM_ShareUtility.FacebookShare(Description, tex);
        Destroy(tex);
    }



    void StartChartboost()
    {
        // Creates the Chartboost object, then sets up the app credentials, then enables auto
        // caching.
        Chartboost.Create();
        Chartboost.CreateWithAppId(AppID, AppSignature);
        Chartboost.setAutoCacheAds(autocache);
    }
    void didInitialize(bool status)
    {
        AddLog(string.Format("didInitialize: {0}", status));
    }

    //CALL this function when u need to show the Chart boost interstitials .......
    public void ShowChartBoost_Interstitial()
    {
        if (PlayerPrefs.GetString("remove_ads").Equals("Removed"))
        {
            return;
        }
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
            // Immediately begin caching another interstitial after showing one.
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
        else
        {
            // When Chartboost has no interstitial, the whole fallback chain is tried, which starts
            // with Heyzap.
            SpecialAdsCalling();
        }
    }

    //call this function when u need to show the Chart boost rewardede videos .......
    public void ShowChartBoost_RewardedVideo()
    {
        Chartboost.showRewardedVideo(CBLocation.Default);

        // Caches the next rewarded video right after showing, so a later call can show one.
        Chartboost.cacheRewardedVideo(CBLocation.Default);

    }
    /// <summary>
    /// Stores the reward key, so didCompleteRewardedVideo can route a gun store reward. Unlike the
    /// other overload, it does not cache the next video.
    /// </summary>
    public void ShowChartBoost_RewardedVideo(string typeOfReward, int valueOfReward)
    {

        _value = valueOfReward;
        _reward = typeOfReward;

        Chartboost.showRewardedVideo(CBLocation.Default);
    }

    //call this function when u need to show the Chart boost more games .......
    //NOTE that it will load more games only when there is more thn one apps on chartboost
    public void ShowMoreGames()
    {
        Chartboost.showMoreApps(CBLocation.Default);
    }
    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        AddLog(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
    }

    void didDismissRewardedVideo(CBLocation location)
    {
        AddLog("didDismissRewardedVideo: " + location);
    }

    void didCloseRewardedVideo(CBLocation location)
    {
        AddLog("didCloseRewardedVideo: " + location);
    }

    void didClickRewardedVideo(CBLocation location)
    {
        AddLog("didClickRewardedVideo: " + location);
    }

    void didCacheRewardedVideo(CBLocation location)
    {
        AddLog("didCacheRewardedVideo: " + location);
    }


    bool shouldDisplayRewardedVideo(CBLocation location)
    {
        AddLog("shouldDisplayRewardedVideo @" + location + " : " + showRewardedVideo);
        // Approves every rewarded video Chartboost asks about, because showRewardedVideo is never
        // changed.
        return showRewardedVideo;
    }

    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        // Only the "Cash_GunStore" key gives a reward here. The reward amount reported by
        // Chartboost is only logged.
        if (_reward == "Cash_GunStore")
        {
            GunStoreController.Instance.OpenRewardVideoCallBack();
        }
        AddLog(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
    }

    /// <summary>
    /// Not subscribed in Start, so this never runs.
    /// </summary>
    void didDisplayRewardedVideo(CBLocation location)
    {
        AddLog("didDisplayRewardedVideo: " + location);
    }



    /// <summary>
    /// Keeps the 20 newest entries, newest first. For example, when a 21st entry is inserted at
    /// index 0, the oldest entry at index 20 is removed.
    /// </summary>
    void AddLog(string text)
    {
        Debug.Log(text);
        delegateHistory.Insert(0, text + "\n");
        int len = delegateHistory.Count;
        if (len > 20)
        {
            delegateHistory.RemoveRange(20, len - 20);
        }
    }
}
