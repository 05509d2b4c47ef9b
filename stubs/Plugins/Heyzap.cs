// Stand-in for the Heyzap plug-in: start, and fetch / availability / show of interstitial and incentivized ads.
using UnityEngine;

namespace Heyzap;

public static class HeyzapAds
{
    public static void Start(string publisherId, int options)
    {
        Debug.Log("Heyzap: started, id " + publisherId + ", options " + options);
    }
}

public static class HZInterstitialAd
{
    static bool fetched;

    public static void Fetch()
    {
        fetched = true;
        Debug.Log("Heyzap: interstitial fetched");
    }

    public static bool IsAvailable()
    {
        return fetched;
    }

    public static void Show()
    {
        Debug.Log(fetched ? "Heyzap: interstitial shown" : "Heyzap: no interstitial fetched");
        fetched = false;
    }
}

public static class HZIncentivizedAd
{
    public delegate void AdDisplayListener(string state, string tag);

    /// <summary>
    /// Test hook: the state the next show reports, back to complete after it.
    /// </summary>
    public static string NextState = "incentivized_result_complete";
    static bool fetched;
    static AdDisplayListener listener;

    public static void Fetch()
    {
        fetched = true;
        Debug.Log("Heyzap: incentivized ad fetched");
    }

    public static bool IsAvailable()
    {
        return fetched;
    }

    public static void SetDisplayListener(AdDisplayListener displayListener)
    {
        listener = displayListener;
        Debug.Log("Heyzap: display listener set");
    }

    /// <summary>
    /// The listener gets only the result state, at once and with a null tag; the SDK also reports
    /// states such as show and hide.
    /// </summary>
    public static void Show()
    {
        if (!fetched)
        {
            Debug.Log("Heyzap: no incentivized ad fetched");
            return;
        }
        fetched = false;
        string state = NextState;
        NextState = "incentivized_result_complete";
        Debug.Log("Heyzap: incentivized ad shown, " + state);
        listener?.Invoke(state, null);
    }
}
