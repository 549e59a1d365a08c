// SDK stand-in (IronSource mediation): the agent; ads are always filled once the SDK is initialised.
using System;
using UnityEngine;

public class IronSource
{
    private static readonly IronSource agent = new IronSource();

    private bool initialized;
    private bool interstitialReady;
    private bool rewardedVideoAvailable;

    private IronSource()
    {
    }

    public static IronSource Agent
    {
        get { return agent; }
    }

    /// <summary>
    /// Init succeeds at once and, when rewarded video is listed, reports it available right away;
    /// the real SDK loads ads in the background and reports availability later.
    /// </summary>
    public void init(string appKey, params string[] adUnits)
    {
        initialized = true;
        Debug.Log("[IronSource] init " + appKey + " " + string.Join(",", adUnits));

        if (Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0)
        {
            rewardedVideoAvailable = true;
            IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(true);
        }
    }

    public void shouldTrackNetworkState(bool track)
    {
    }

    public void validateIntegration()
    {
        Debug.Log("[IronSource] validateIntegration");
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public void setConsent(bool consent)
    {
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void loadInterstitial()
    {
        if (!initialized)
        {
            IronSourceEvents.RaiseInterstitialAdLoadFailed(new IronSourceError(1, "Init not called"));
            return;
        }

        interstitialReady = true;
        // Events here fire synchronously inside the call, before it returns, unlike the real SDK,
        // whose callbacks arrive later.
        IronSourceEvents.RaiseInterstitialAdReady();
    }

    // A shown interstitial is used up until the next load.
    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            IronSourceEvents.RaiseInterstitialAdShowFailed(new IronSourceError(2, "No interstitial to show"));
            return;
        }

        interstitialReady = false;
        IronSourceEvents.RaiseInterstitialAdOpened();
        IronSourceEvents.RaiseInterstitialAdShowSucceeded();
        IronSourceEvents.RaiseInterstitialAdClosed();
    }

    public bool isRewardedVideoAvailable()
    {
        return rewardedVideoAvailable;
    }

    // The video is watched to the end: opened, rewarded, closed; it stays available.
    public void showRewardedVideo()
    {
        if (!rewardedVideoAvailable)
        {
            IronSourceEvents.RaiseRewardedVideoAdShowFailed(new IronSourceError(2, "No rewarded video to show"));
            return;
        }

        IronSourceEvents.RaiseRewardedVideoAdOpened();
        IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement());
        IronSourceEvents.RaiseRewardedVideoAdClosed();
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        if (!initialized)
        {
            IronSourceEvents.RaiseBannerAdLoadFailed(new IronSourceError(1, "Init not called"));
            return;
        }

        IronSourceEvents.RaiseBannerAdLoaded();
    }

    public void displayBanner()
    {
    }

    public void hideBanner()
    {
    }
}
