/*
 * Wraps a Google Mobile Ads banner and interstitial for one GameObject. RequestBanner and
 * RequestInterstitial each tear down the previous ad object, build a new one with handlers
 * attached, and load it with a default request. The SDK event handlers only set volatile flags and
 * m_bannerLoaded. Update polls those flags and does the Unity-side work: SendMessage callbacks,
 * analytics events and retries scheduled 60 seconds later. InitSdk has to run before any request,
 * because the ad unit ids it stores are read when the ad objects are constructed.
 */
using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdMobObject : MonoBehaviour
{


    /// <summary>
    /// Set by the banner load handler, and cleared on load failure and whenever a new banner view
    /// is built, so it only describes the current banner.
    /// </summary>
    private volatile bool m_bannerLoaded = false;
    private InterstitialAd m_interstitial;
    private BannerView m_bannerView;

    /// <summary>
    /// Raised by SDK handlers and consumed in Update; volatile so that a write in a handler is seen
    /// by the next Update read.
    /// </summary>
    volatile bool m_performCloseIntersistial = false;
    volatile bool m_performRerequestBanner = false;
    volatile bool m_performRerequestInter = false;
    volatile bool m_performQuit = false;
    volatile bool m_performAdClicked = false;
    volatile bool m_performBannerLoaded = false;
    volatile bool m_performBannerLoadFailed = false;
    volatile bool m_performBannerClick = false;


    /// <summary>
    /// Stored by InitSdk and read only when InitBannerObject or InitInterstitialObject constructs a
    /// new ad object.
    /// </summary>
    private string AD_BANNER_ID;
    private string AD_INTERSISTIAL_ID;



    /// <summary>
    /// Because of the else-if chain, at most one pending flag is handled per frame. For example, if
    /// a banner load and an interstitial close are both pending, the close runs this frame and the
    /// banner flag waits for the next one.
    /// </summary>
    void Update()
    {
        if (m_performCloseIntersistial)
        {

            // Unsubscribing before Destroy stops the old interstitial's events from reaching this
            // component. Nulling the field makes IsFullScreenAdLoaded return false until a new
            // interstitial is requested.
            if (m_interstitial != null)
            {
                m_interstitial.OnAdLoaded -= HandleInterstitialLoaded;
                m_interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
                m_interstitial.OnAdOpening -= HandleInterstitialOpening;
                m_interstitial.OnAdClosed -= HandleInterstitialClosed;
                m_interstitial.OnAdLeavingApplication -= HandleInterstitialLeftApplication;
                m_interstitial.Destroy();

                m_interstitial = null;
            }


            m_performCloseIntersistial = false;

            // RequireReceiver makes Unity log an error if no component on this GameObject has an
            // AdsClosedCallback method.
            SendMessage("AdsClosedCallback", SendMessageOptions.RequireReceiver);
		
		}
        else if (m_performRerequestBanner)
        {
            m_performRerequestBanner = false;
            // Invoke calls RequestBanner by name on this component after 60 seconds, so each
            // failed banner load is retried a minute later with a new banner view.
            Invoke("RequestBanner", 60);

		}
        else if (m_performRerequestInter)
        {
            m_performRerequestInter = false;
            Invoke("RequestInterstitial", 60);

		}
        else if (m_performBannerLoaded)
        {
            // The value is 1 when NetworkChecker reports a connection and 0 otherwise, so banner
            // events can be split by connectivity.
            GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperBanner", "Loaded", Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1L : 0L);


            m_performBannerLoaded = false;
            SendMessage("BannerLoaded", SendMessageOptions.RequireReceiver);


		}
        else if (m_performAdClicked)
        {
            m_performAdClicked = false;

        }
        else if (m_performQuit)
        {
            m_performQuit = false;
            Invoke("Quit", 0.3f);

		}
        else if (m_performBannerLoadFailed)
        {
            GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperBanner", "FailedLoad", Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1L : 0L);
            m_performBannerLoadFailed = false;
        }
        else if (m_performBannerClick)
        {
            GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperBanner", "Clicked", Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1L : 0L);
            m_performBannerClick = false;
        }


    }


    /// <summary>
    /// Only stores the ids; no ad is created or loaded until RequestBanner or RequestInterstitial
    /// is called.
    /// </summary>
    public void InitSdk(String bannerId, String intersistialId)
    {
        AD_BANNER_ID = bannerId;
        AD_INTERSISTIAL_ID = intersistialId;
    }



    public bool IsFullScreenAdLoaded()
    {
        // Returns false if no interstitial has been requested yet or if a close has already
        // destroyed it.
        return m_interstitial != null && m_interstitial.IsLoaded();
    }


    public bool IsBannerLoaded()
    {
        return m_bannerLoaded;
    }



    public void ShowBannerAd()
    {
        // Before the first RequestBanner there is no view, so showing or hiding does nothing and
        // logs nothing.
        if (m_bannerView == null)
        {
            return;
        }

        GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperBanner", "ShowBanner", Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1L : 0L);

        m_bannerView.Show();
    }

    public void HideBannerAd()
    {

        if (m_bannerView == null)
        {
            return;
        }

        GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperBanner", "HideBanner", Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1L : 0L);

        m_bannerView.Hide();
    }

    /// <summary>
    /// Each call replaces the current banner view, so any banner on screen is destroyed and the new
    /// one starts unloaded.
    /// </summary>
    public void RequestBanner()
    {
        InitBannerObject();
        m_bannerView.LoadAd(CreateAdRequest());
    }

    public void RequestInterstitial()
    {
        InitInterstitialObject();
        m_interstitial.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// Needs m_interstitial to have been set by RequestInterstitial and not yet cleared by a close;
    /// callers can check IsFullScreenAdLoaded first.
    /// </summary>
    public void ShowFullscreenAd()
    {
        GoogleAnalyticsV4.instance.LogEvent("AdImpressed", "AdImpressed", string.Empty, 0L);
        m_interstitial.Show();
    }



    /// <summary>
    /// Removes the handlers from any previous interstitial and destroys it before creating the new
    /// one, so stale events cannot set this component's flags.
    /// </summary>
    private void InitInterstitialObject()
    {

        if (m_interstitial != null)
        {
            m_interstitial.OnAdLoaded -= HandleInterstitialLoaded;
            m_interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
            m_interstitial.OnAdOpening -= HandleInterstitialOpening;
            m_interstitial.OnAdClosed -= HandleInterstitialClosed;
            m_interstitial.OnAdLeavingApplication -= HandleInterstitialLeftApplication;
            m_interstitial.Destroy();
        }



        m_interstitial = new InterstitialAd(AD_INTERSISTIAL_ID);
        m_interstitial.OnAdLoaded += HandleInterstitialLoaded;
        m_interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        m_interstitial.OnAdOpening += HandleInterstitialOpening;
        m_interstitial.OnAdClosed += HandleInterstitialClosed;
        m_interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

    }


    private void InitBannerObject()
    {


        if (m_bannerView != null)
        {
            m_bannerView.OnAdLoaded -= HandleAdLoaded;
            m_bannerView.OnAdFailedToLoad -= HandleAdFailedToLoad;
            m_bannerView.OnAdOpening -= HandleAdOpened;
            m_bannerView.OnAdClosed -= HandleAdClosed;
            m_bannerView.OnAdLeavingApplication -= HandleAdLeftApplication;
            m_bannerView.Destroy();
        }




        // A smart-size banner anchored to the top of the screen, built from the id stored by
        // InitSdk.
        m_bannerView = new BannerView(AD_BANNER_ID, AdSize.SmartBanner, AdPosition.Top);
        m_bannerView.OnAdLoaded += HandleAdLoaded;
        m_bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        m_bannerView.OnAdOpening += HandleAdOpened;
        m_bannerView.OnAdClosed += HandleAdClosed;
        m_bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        // The new view has not loaded yet; HandleAdLoaded sets this back to true.
        m_bannerLoaded = false;
    }


    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }


    /// <summary>
    /// Releases the native ad objects when the component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (m_bannerView != null)
        {
            m_bannerView.Destroy();
        }

        if (m_interstitial != null)
        {
            m_interstitial.Destroy();
        }

        m_bannerView = null;
        m_interstitial = null;
	}


    #region Intersitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        // Only flags the retry; Update schedules RequestInterstitial 60 seconds later.
        m_performRerequestInter = true;
    }

    public void HandleInterstitialOpening(object sender, EventArgs args)
    {
        print("HandleInterstitialOpening event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");

        // Destroying the interstitial and sending AdsClosedCallback are deferred to Update.
        m_performCloseIntersistial = true;
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        m_performAdClicked = true;
        print("HandleInterstitialLeftApplication event received");
    }

    #endregion



    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
        // IsBannerLoaded turns true at once, while the BannerLoaded message waits for Update.
        m_bannerLoaded = true;
        m_performBannerLoaded = true;

    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
        // A failure raises two flags. Update logs FailedLoad on one frame and schedules the retry
        // on a later frame, since it handles the retry flag first.
        m_bannerLoaded = false;
        m_performBannerLoadFailed = true;

        m_performRerequestBanner = true;
	}

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        // Leaving the app from the banner is logged as a click by Update.
        m_performBannerClick = true;

        print("HandleAdLeftApplication event received");
    }

    #endregion
}
