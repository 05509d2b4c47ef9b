// Stand-in for the Chartboost plug-in: ads cached per location, shows and the rewarded-video events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK;

public enum CBLocation
{
    Default
}

public enum CBImpressionError
{
    NoAdFound
}

/// <summary>
/// One cached ad of each kind per location; a show uses it up.
/// </summary>
public static class Chartboost
{
    public static event Action<bool> didInitialize;
    public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
    public static event Action<CBLocation> didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo;
    public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
    public static event Action<CBLocation, int> didCompleteRewardedVideo;
    static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>(), rewardedVideos = new HashSet<CBLocation>();

    public static void Create()
    {
        Debug.Log("Chartboost: created");
    }

    public static void CreateWithAppId(string appId, string appSignature)
    {
        Debug.Log("Chartboost: created with app id " + appId);
    }

    public static void setAutoCacheAds(bool autoCacheAds)
    {
        Debug.Log("Chartboost: auto cache " + autoCacheAds + ", initialized");
        didInitialize?.Invoke(true);
    }

    public static void cacheInterstitial(CBLocation location)
    {
        interstitials.Add(location);
        Debug.Log("Chartboost: interstitial cached at " + location);
    }

    public static void cacheRewardedVideo(CBLocation location)
    {
        rewardedVideos.Add(location);
        Debug.Log("Chartboost: rewarded video cached at " + location);
        didCacheRewardedVideo?.Invoke(location);
    }

    public static bool hasInterstitial(CBLocation location)
    {
        return interstitials.Contains(location);
    }

    public static bool hasRewardedVideo(CBLocation location)
    {
        return rewardedVideos.Contains(location);
    }

    public static void showInterstitial(CBLocation location)
    {
        Debug.Log("Chartboost: interstitial at " + location + (interstitials.Remove(location) ? " shown" : " not cached"));
    }

    /// <summary>
    /// Here the show completes within the call: complete (reward fixed at 1) and close fire at
    /// once, whereas the SDK shows the ad and reports these later.
    /// </summary>
    public static void showRewardedVideo(CBLocation location)
    {
        if (!rewardedVideos.Contains(location))
        {
            Debug.Log("Chartboost: no rewarded video at " + location);
            didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
            return;
        }
        if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location))
        {
            Debug.Log("Chartboost: rewarded video declined at " + location);
            return;
        }
        rewardedVideos.Remove(location);
        Debug.Log("Chartboost: rewarded video shown at " + location);
        didCompleteRewardedVideo?.Invoke(location, 1);
        didCloseRewardedVideo?.Invoke(location);
    }

    public static void showMoreApps(CBLocation location)
    {
        Debug.Log("Chartboost: more apps shown at " + location);
    }
}
