// Stand-in for the UM_/Android mobile plug-in: ad settings and manager, billing, local notifications, game services, sharing.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize
{
    SMART_BANNER
}

public class GoogleMobileAdSettings
{
    public static readonly GoogleMobileAdSettings Instance = new GoogleMobileAdSettings();
    public string Android_BannersUnitId, Android_InterstisialsUnitId, Android_RewardedVideoAdUnitId;
    public string IOS_BannersUnitId, IOS_InterstisialsUnitId, IOS_RewardedVideoAdUnitId;
    public string WP8_BannersUnitId, WP8_InterstisialsUnitId, WP8_RewardedVideoAdUnitId;
}

public static class UM_AdManager
{
    static readonly Dictionary<int, bool> banners = new Dictionary<int, bool>();
    static bool interstitialLoaded;
    static int lastBanner;

    public static bool IsBannerShown(int id)
    {
        return banners.TryGetValue(id, out bool shown) && shown;
    }

    public static void ResetActions()
    {
        Debug.Log("UM_AdManager: actions reset");
    }

    public static void Init()
    {
        Debug.Log("UM_AdManager: init, banner unit " + GoogleMobileAdSettings.Instance.Android_BannersUnitId);
    }

    /// <summary>
    /// Ad calls here only log and keep flags; the plug-in itself requests and displays ads from its
    /// ad network.
    /// </summary>
    public static void StartInterstitialAd()
    {
        Debug.Log("UM_AdManager: interstitials started");
    }

    public static void LoadInterstitialAd()
    {
        interstitialLoaded = true;
        Debug.Log("UM_AdManager: interstitial loaded");
    }

    public static void ShowInterstitialAd()
    {
        Debug.Log(interstitialLoaded ? "UM_AdManager: interstitial shown" : "UM_AdManager: no interstitial loaded");
        interstitialLoaded = false;
    }

    public static void ShowRewardedVideoAd()
    {
        Debug.Log("UM_AdManager: rewarded video shown");
    }

    /// <summary>
    /// The new banner's id (from 1); hidden until ShowBanner.
    /// </summary>
    public static int CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        int id = ++lastBanner;
        banners[id] = false;
        Debug.Log("UM_AdManager: banner " + id + " created, " + size + " at " + anchor);
        return id;
    }

    public static void ShowBanner(int id)
    {
        banners[id] = true;
        Debug.Log("UM_AdManager: banner " + id + " shown");
    }

    public static void HideBanner(int id)
    {
        banners[id] = false;
        Debug.Log("UM_AdManager: banner " + id + " hidden");
    }
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_InAppProduct
{
    public string id;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager
{
    public static readonly UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();
    /// <summary>
    /// Test hook: the next purchase succeeds; cleared by that purchase.
    /// </summary>
    public bool SucceedNextPurchase;
    public bool IsConnected;
    public event Action<UM_BillingConnectionResult> OnBillingConnectFinished;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;
    readonly HashSet<string> purchased = new HashSet<string>();

    /// <summary>
    /// Connects at once here and raises OnBillingConnectFinished with success before returning; the
    /// plug-in connects to the store's billing service and reports the outcome, which can be a
    /// failure.
    /// </summary>
    public void Connect()
    {
        IsConnected = true;
        Debug.Log("Billing: connected");
        OnBillingConnectFinished?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
    }

    public bool IsProductPurchased(string id)
    {
        return purchased.Contains(id);
    }

    /// <summary>
    /// No store purchase flow runs here: the outcome is just SucceedNextPurchase, and
    /// OnPurchaseFinished fires before returning; the plug-in opens the store's payment dialog.
    /// </summary>
    public void Purchase(string id)
    {
        bool paid = SucceedNextPurchase;
        SucceedNextPurchase = false;
        if (paid)
        {
            purchased.Add(id);
        }
        Debug.Log("Billing: purchase of " + id + (paid ? " succeeded" : " unpaid"));
        OnPurchaseFinished?.Invoke(new UM_PurchaseResult { isSuccess = paid, product = new UM_InAppProduct { id = id } });
    }
}

public class AndroidProductDetails
{
    public string LocalizedPrice;
}

public class AndroidInventory
{
    readonly Dictionary<string, AndroidProductDetails> products = new Dictionary<string, AndroidProductDetails>();

    /// <summary>
    /// Test hook: puts a product's price in the inventory (there are none otherwise).
    /// </summary>
    public void AddProductDetails(string sku, string localizedPrice)
    {
        products[sku] = new AndroidProductDetails { LocalizedPrice = localizedPrice };
        Debug.Log("Billing: " + sku + " priced " + localizedPrice);
    }

    public AndroidProductDetails GetProductDetails(string sku)
    {
        return products.GetValueOrDefault(sku);
    }
}

public class AndroidInAppPurchaseManager
{
    public static readonly AndroidInAppPurchaseManager Instance = new AndroidInAppPurchaseManager(), Client = Instance;
    public readonly AndroidInventory Inventory = new AndroidInventory();

    public void Purchase(string sku)
    {
        Debug.Log("Android billing: purchase of " + sku + " through the client");
        UM_InAppPurchaseManager.Client.Purchase(sku);
    }
}

public class UM_NotificationController
{
    public static readonly UM_NotificationController Instance = new UM_NotificationController();
    public readonly List<string> Scheduled = new List<string>();

    /// <summary>
    /// Only records the message and logs it; no system notification is posted, so nothing appears
    /// after the given seconds as it would through the plug-in.
    /// </summary>
    public void ScheduleLocalNotification(string title, string message, int seconds)
    {
        Scheduled.Add(message);
        Debug.Log("Notification \"" + title + "\" scheduled in " + seconds + " s: " + message);
    }

    public void CancelAllLocalNotifications()
    {
        Debug.Log("Notifications: " + Scheduled.Count + " cancelled");
        Scheduled.Clear();
    }
}

public class AndroidNotificationManager
{
    public static readonly AndroidNotificationManager Instance = new AndroidNotificationManager();
    /// <summary>
    /// Test hook: the notification the app was launched from (0: none).
    /// </summary>
    public int LaunchNotificationId;
    public event Action<int> OnNotificationIdLoaded;

    public void LocadAppLaunchNotificationId()
    {
        Debug.Log("Notifications: launched from notification " + LaunchNotificationId);
        OnNotificationIdLoaded?.Invoke(LaunchNotificationId);
    }
}

public enum UM_ConnectionState
{
    DISCONNECTED, CONNECTED
}

public class UM_GameServiceManager
{
    public static readonly UM_GameServiceManager Instance = new UM_GameServiceManager();
    public UM_ConnectionState ConnectionSate;

    public void Connect()
    {
        ConnectionSate = UM_ConnectionState.CONNECTED;
        Debug.Log("Game services: connected");
    }
}

public static class UM_ShareUtility
{
    /// <summary>
    /// The share calls only log the text and the image size; the plug-in opens the matching app or
    /// the system share sheet.
    /// </summary>
    public static void FacebookShare(string text, Texture2D image = null)
    {
        Debug.Log("Facebook share: " + text + Size(image));
    }

    public static void TwitterShare(string text, Texture2D image = null)
    {
        Debug.Log("Twitter share: " + text + Size(image));
    }

    public static void WhatsappShare(string text, Texture2D image)
    {
        Debug.Log("WhatsApp share: " + text + Size(image));
    }

    public static void ShareMedia(string caption, string message, Texture2D image = null)
    {
        Debug.Log("Share: " + caption + ", " + message + Size(image));
    }

    static string Size(Texture2D image)
    {
        return image == null ? "" : ", image " + image.width + "x" + image.height;
    }
}
