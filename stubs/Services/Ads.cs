// Stand-in for the outside services the scripts call: the ad service, the analytics service and
// the billing service. Each one only prints what it was asked to do.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    /// <summary>Video ads: ready once initialized; a shown ad always plays to the end.</summary>
    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.Print("ads: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }

    /// <summary>Options for Show: the callback that receives how the ad ended.</summary>
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}

/// <summary>
/// Stand-in for the ad service's banner and interstitial control. One instance outlives scene loads.
/// </summary>
public class GoogleAdsControl : MonoBehaviour
{
    public static GoogleAdsControl Instance;
    public static bool isCheckAds;

    static GoogleAdsControl()
    {
        var go = new GameObject("GoogleAdsControl");
        Engine.MakePrefab(go);
        Instance = go.AddComponent<GoogleAdsControl>();
    }

    public void ShowBanner()
    {
        Engine.Print("ads: banner shown");
    }

    public void HideBanner()
    {
        Engine.Print("ads: banner hidden");
    }

    public void ShowInterestitial()
    {
        Engine.Print("ads: interstitial");
    }
}

/// <summary>
/// Stand-in for the analytics service: screen names are printed. One instance outlives scene loads.
/// </summary>
public class GoogleAnalyticsV3 : MonoBehaviour
{
    static GoogleAnalyticsV3 instance;

    static GoogleAnalyticsV3()
    {
        var go = new GameObject("GoogleAnalyticsV3");
        Engine.MakePrefab(go);
        instance = go.AddComponent<GoogleAnalyticsV3>();
    }

    public static GoogleAnalyticsV3 getInstance()
    {
        return instance;
    }

    public void LogScreen(string title)
    {
        Engine.Print("analytics: " + title);
    }
}

/// <summary>
/// Stand-in for the billing service: the third hero is never paid for here; only a test sets checkBuyChar3.
/// </summary>
public class IAPController : MonoBehaviour
{
    public static int checkBuyChar3;
}
