using System;
using JalvoVio.Internal.Ads;
using UnityEngine;

/// <summary>
/// The game's side of the ad network on the same object: starts it, keeps an interstitial and the
/// top banner requested, and shows the banner only to players without a VIP (no-ads) account,
/// telling listeners whether a banner is on screen.
/// </summary>
public class AdAdapter : MonoBehaviour
{
    [SerializeField] private string appKey;
    [SerializeField] private string bannerId;

    public event Action<bool> OnBannerVisible = delegate { };

    private IAdEvents adEvents;
    private bool bannerWanted;

    private void Awake()
    {
        adEvents = GetComponent<IAdEvents>();
    }

    private void Start()
    {
        IronSourceObject ironSource = GetComponent<IronSourceObject>();
        if (ironSource != null)
        {
            ironSource.InitSdk(appKey, bannerId);
            adEvents.RequestBanner();
        }
        else
        {
            // SuperSonicObject requests its banner itself.
            GetComponent<SuperSonicObject>().InitSdk(appKey);
        }
        adEvents.RequestInterstitial();
    }

    public void ShowBanner()
    {
        if (VIP.IsVIPAccount)
        {
            HideBanner();
            return;
        }
        bannerWanted = true;
        adEvents.ShowBannerAd();
        // Visible now if already loaded; otherwise BannerLoaded tells it later.
        OnBannerVisible(adEvents.IsBannerLoaded());
    }

    public void HideBanner()
    {
        bannerWanted = false;
        adEvents.HideBannerAd();
        OnBannerVisible(false);
    }

    /// <summary>
    /// Sent by the ad network when a banner has loaded; a banner nobody asked for is hidden again.
    /// </summary>
    public void BannerLoaded()
    {
        if (bannerWanted)
        {
            OnBannerVisible(true);
        }
        else
        {
            adEvents.HideBannerAd();
        }
    }

    /// <summary>
    /// Sent by the ad network when a full-screen ad has closed (or failed to show): a shown
    /// interstitial is used up, so the next one is requested.
    /// </summary>
    public void AdsClosedCallback()
    {
        adEvents.RequestInterstitial();
    }
}
