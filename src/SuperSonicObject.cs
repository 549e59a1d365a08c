/*
 * Runs interstitials through the IronSource agent and forwards banner calls to an AdMobObject that
 * it adds to the same GameObject. InitSdk initializes IronSource for rewarded video and
 * interstitial units, then creates the AdMobObject and starts its first banner request. IronSource
 * interstitial events are subscribed while the component is enabled, and they only set volatile
 * flags. Update turns those flags into analytics events, the AdsClosedCallback message, and a
 * RequestInterstitial retry 60 seconds after a load failure. The banner methods need InitSdk to
 * have run first, because admobObject is null until then.
 */
using System;
using UnityEngine;

/// <summary>
/// Method caller for SuperSonic SDK.
/// </summary>
public class SuperSonicObject : MonoBehaviour, IAdEvents
{
    volatile bool performClose = false;
    volatile bool performFetchFailed = false;
    volatile bool performClick = false;
    volatile bool performShow = false;
    volatile bool performFetchSuccess = false;
    volatile bool performShowFailed = false;

    /// <summary>
    /// Counts interstitial load failures since the last change in connectivity, capped at 20.
    /// lastNoInternet holds the connectivity seen at the previous failure.
    /// </summary>
    int fetchFailedCounter = 0;
    bool lastNoInternet = true;

    private AdMobObject admobObject;

    public void InitSdk (String id)
    {
		IronSource.Agent.init (id, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
		IronSource.Agent.validateIntegration();

        // Because AdMobObject sits on the same GameObject, its AdsClosedCallback and BannerLoaded
        // messages reach the same receivers as this component's.
        admobObject = gameObject.AddComponent<AdMobObject>();
		String bannerId = "YOUR_ADMOB_BANNER_UNIT_ID";

        // Only a banner id is given, because this class serves interstitials through IronSource.
        admobObject.InitSdk(bannerId, null);
        admobObject.RequestBanner();
    }

    public void ApplicationQuitRequest()
    {
        Application.Quit();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the handlers attached only while the
    /// component is enabled, and avoids duplicate subscriptions across enable cycles.
    /// </summary>
    void OnEnable()
	{

        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
		IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
		IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
	}

	

	void OnDisable()
	{
        IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialAdReadyEvent;
		IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailedEvent;
		IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
	}

	#region Interstitial callback events

	void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        performFetchFailed = true;
        Debug.Log("SuperSonic:LoadFailed");
    }

	void InterstitialAdShowSucceededEvent()
    {
        performShow = true;
        Debug.Log("SuperSonic:Show");
    }

	void InterstitialAdShowFailedEvent(IronSourceError error)
    {
        // A show failure also raises performClose, so the game gets AdsClosedCallback as if the ad
        // had closed. The ShowFailed log follows on a later frame, because Update handles the
        // close first.
        performClose = true;
        performShowFailed = true;
        Debug.Log("SuperSonic:FailedShow");
    }
    
	void InterstitialAdClickedEvent()
    {
        performClick = true;
        Debug.Log("SuperSonic:AdClicked");
    }
    
	void InterstitialAdClosedEvent()
    {
        performClose = true;
        Debug.Log("SuperSonic:Close");
    }
    
	void InterstitialAdReadyEvent()
    {
        performFetchSuccess = true;
        Debug.Log("SuperSonic:Fetched");
    }
    
	void InterstitialAdOpenedEvent()
    {
    }
	#endregion

	void OnApplicationPause(bool isPaused)
	{
		// Passes the pause state on to the IronSource agent.
		IronSource.Agent.onApplicationPause(isPaused);
	}

	void Update()
    {
        // Only one flag is handled per frame, in this order, so a close takes priority over the
        // other pending events.
        if (performClose)
        {
            performClose = false;
            GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperIntersistial", "Closed", 0);
            SendMessage("AdsClosedCallback", SendMessageOptions.RequireReceiver);
        }
        else if (performFetchFailed)
        {
            // Example: the first failure while online increments the counter from 0 to 1 and logs
            // FetchFailed1, and the next one logs FetchFailed2. If the connection then drops, the
            // counter is incremented and then reset to 1, and FetchFailedNoInternet1 is logged.
            if (fetchFailedCounter < 20)
            {
                fetchFailedCounter++;
            }

            if (Singleton<NetworkChecker>.Instance.p_isConnectedToInternet)
            {
                if (lastNoInternet)
                {
                    fetchFailedCounter = 1;
                }
                lastNoInternet = false;
                GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperIntersistial", "FetchFailed" + fetchFailedCounter, 0);
            }
            else
            {
                if (!lastNoInternet)
                {
                    fetchFailedCounter = 1;
                }
                lastNoInternet = true;
                GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperIntersistial", "FetchFailedNoInternet" + fetchFailedCounter, 0);
            }


            // Retries 60 seconds later; RequestInterstitial skips the load if an ad has become
            // ready in the meantime.
            Invoke("RequestInterstitial", 60);
            performFetchFailed = false;
        }
        else if (performClick)
        {
            GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperIntersistial", "Click", 0);

            performClick = false;
        }
        else if (performFetchSuccess)
        {
            // The event name gets a NoInternet suffix when NetworkChecker reports no connection at
            // the time of logging.
            GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperIntersistial", "FetchSuccess" + (Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? string.Empty : "NoInternet"), 0);
            performFetchSuccess = false;
        }
        else if (performShow)
        {
            performShow = false;
        }
        else if (performShowFailed)
        {
            GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperIntersistial", "ShowFailed" + (Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? string.Empty : "NoInternet"), 0);
            performShowFailed = false;
        }
    }

    public bool IsFullScreenAdLoaded()
    {
        return IronSource.Agent.isInterstitialReady();
    }

    public void ShowFullscreenAd()
    {
        GoogleAnalyticsV4.instance.LogEvent("MediationTest", "SuperIntersistial", "ShowAd", 0);
        IronSource.Agent.showInterstitial();
    }

    public void RequestInterstitial()
    {

        // Skips the load when an interstitial is already ready, so repeated requests do not reload
        // a ready ad.
        if (!IsFullScreenAdLoaded())
        {
            IronSource.Agent.loadInterstitial();
        }

    }

    public bool IsBannerLoaded()
    {
        // Throws if InitSdk has not run, since admobObject is only assigned there; the other
        // banner methods below share this.
        return this.admobObject.IsBannerLoaded();
    }

    public void ShowBannerAd()
    {
        this.admobObject.ShowBannerAd();
    }

    public void HideBannerAd()
    {
        this.admobObject.HideBannerAd();
    }

    public void RequestBanner()
    {
        this.admobObject.RequestBanner();
    }

}
