// SDK stand-in (IronSource mediation): the component whose static events report the ads; the agent raises them.
using System;
using UnityEngine;

/// <summary>
/// These events fire even when no IronSourceEvents component is in the scene, because the agent
/// raises them through the static methods below; in the real SDK, native callbacks reach a
/// component instance first. The click, banner screen and left-application events are never raised
/// here.
/// </summary>
public class IronSourceEvents : MonoBehaviour
{
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void RaiseInterstitialAdReady()
    {
        onInterstitialAdReadyEvent?.Invoke();
    }

    internal static void RaiseInterstitialAdLoadFailed(IronSourceError error)
    {
        onInterstitialAdLoadFailedEvent?.Invoke(error);
    }

    internal static void RaiseInterstitialAdShowSucceeded()
    {
        onInterstitialAdShowSucceededEvent?.Invoke();
    }

    internal static void RaiseInterstitialAdShowFailed(IronSourceError error)
    {
        onInterstitialAdShowFailedEvent?.Invoke(error);
    }

    internal static void RaiseInterstitialAdOpened()
    {
        onInterstitialAdOpenedEvent?.Invoke();
    }

    internal static void RaiseInterstitialAdClosed()
    {
        onInterstitialAdClosedEvent?.Invoke();
    }

    internal static void RaiseBannerAdLoaded()
    {
        onBannerAdLoadedEvent?.Invoke();
    }

    internal static void RaiseBannerAdLoadFailed(IronSourceError error)
    {
        onBannerAdLoadFailedEvent?.Invoke(error);
    }

    internal static void RaiseRewardedVideoAdOpened()
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
    }

    internal static void RaiseRewardedVideoAdClosed()
    {
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void RaiseRewardedVideoAvailabilityChanged(bool available)
    {
        onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
    }

    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
    }

    internal static void RaiseRewardedVideoAdShowFailed(IronSourceError error)
    {
        onRewardedVideoAdShowFailedEvent?.Invoke(error);
    }
}
