// Stand-in for the SA Google Analytics plug-in (SA.Analytics.Google): tracking id and hits.
using UnityEngine;

namespace SA.Analytics.Google;

public class AnalyticsClient
{
    /// <summary>
    /// Hits are only logged here, whereas the plug-in sends them to Google Analytics.
    /// </summary>
    public void SendScreenHit(string screenName)
    {
        Debug.Log("Analytics " + Manager.TrackingId + ": screen " + screenName);
    }

    public void SendEventHit(string category, string action, string label, int value)
    {
        Debug.Log("Analytics " + Manager.TrackingId + ": event " + category + "/" + action + "/" + label + " = " + value);
    }
}

public static class Manager
{
    public static readonly AnalyticsClient Client = new AnalyticsClient();

    public static string TrackingId { get; private set; }

    public static void SetTrackingId(string trackingId)
    {
        TrackingId = trackingId;
        Debug.Log("Analytics: tracking id " + trackingId);
    }

    public static void StartTracking()
    {
        Debug.Log("Analytics " + TrackingId + ": tracking started");
    }
}
