// Stand-in for the Unity Ads plug-in: initialization, readiness and shows with a result callback.
namespace UnityEngine.Advertisements;

public enum ShowResult
{
    Failed, Skipped, Finished
}

public class ShowOptions
{
    public System.Action<ShowResult> resultCallback;
}

public static class Advertisement
{
    /// <summary>
    /// Test hook: the result of the next placement show, back to Finished after it.
    /// </summary>
    public static ShowResult NextResult = ShowResult.Finished;
    public static readonly bool isSupported = true;

    public static bool isInitialized { get; set; }

    public static void Initialize(string gameId, bool testMode = false)
    {
        isInitialized = true;
        Debug.Log("Unity Ads: initialized, game id " + gameId + ", test mode " + testMode);
    }

    public static bool IsReady(string placementId = null)
    {
        return isInitialized;
    }

    public static void Show()
    {
        Debug.Log("Unity Ads: default placement shown");
    }

    public static void Show(string placementId, ShowOptions options)
    {
        ShowResult result = NextResult;
        NextResult = ShowResult.Finished;
        Debug.Log("Unity Ads: placement " + placementId + " shown, " + result);
        options.resultCallback?.Invoke(result);
    }
}
