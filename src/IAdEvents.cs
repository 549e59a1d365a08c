/// <summary>
/// What an ad network on the ads object offers the game: a full-screen ad, the banner, and quitting.
/// </summary>
public interface IAdEvents
{
    void ApplicationQuitRequest();
    bool IsFullScreenAdLoaded();
    void ShowFullscreenAd();
    void RequestInterstitial();
    bool IsBannerLoaded();
    void ShowBannerAd();
    void HideBannerAd();
    void RequestBanner();
}
