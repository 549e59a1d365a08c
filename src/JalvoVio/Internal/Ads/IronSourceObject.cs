/*
 * Wraps the ironSource SDK for interstitial and banner ads in a Unity component. InitSdk sets
 * consent and starts the SDK, and OnEnable and OnDisable attach and detach handlers on the static
 * IronSourceEvents callbacks. Interstitial results are logged as analytics events. A close,
 * whether after viewing or after a failed show, is passed to other components on the same
 * GameObject through SendMessage. Each failed interstitial load schedules its own retry with
 * Invoke, using a delay chosen from a failure counter and the NetworkChecker connectivity flag.
 * Banner state is kept only as a loaded flag, and the first successful banner load is announced
 * through SendMessage.
 */
using static SelbeDor.MediationTest;
using UnityEngine;

namespace JalvoVio.Internal.Ads
{
    public class IronSourceObject : MonoBehaviour, IAdEvents
    {
        /// <summary>
        /// Counts consecutive interstitial load failures in the current connectivity state. It is
        /// capped at 20, set to 1 when connectivity flips, and decides the retry delay in
        /// PerformFetchFailed.
        /// </summary>
        private int fetchFailedCounter;
        private bool isBannerLoaded;
        private volatile string errorDesc = string.Empty;
        /// <summary>
        /// Holds the connectivity seen at the previous load failure. Starting as true means the
        /// first failure while online counts as a switch, which sets the counter to 1.
        /// </summary>
        private bool lastNoInternet = true;
        /// <summary>
        /// Lets BannerLoaded go out only for the first banner load of this component.
        /// </summary>
        private bool firstTimeBannerLoaded = true;

        /// <summary>
        /// Must run before any other ad call. It adds the IronSourceEvents component on a new
        /// GameObject, passes consent, then starts the SDK for interstitial, rewarded video and
        /// banner units.
        /// </summary>
        public void InitSdk(string id, string bannerId)
        {
            new GameObject().AddComponent<IronSourceEvents>();

            // Consent is handed to the SDK before init, so it is already set when the SDK starts.
            UpdateConsent(true);
            
            IronSource.Agent.init(
                id,
                IronSourceAdUnits.INTERSTITIAL,
                IronSourceAdUnits.REWARDED_VIDEO,
                IronSourceAdUnits.BANNER);
            IronSource.Agent.shouldTrackNetworkState(true);

            Debug.Log("IS_BANNER: InitSdk");
            
            if (Debug.isDebugBuild)
            {
                // Only in debug builds, integration validation runs one second later through
                // Unity's Invoke, after init has been issued.
                Invoke(nameof(ValidateMediators), 1);
            }
        }
        
        private void ValidateMediators()
        {
            IronSource.Agent.validateIntegration();
        }

        private void OnEnable()
        {
            // The events are static, so handlers are added while enabled and removed in OnDisable.
            // Without that, a disabled or destroyed component would still be called.
            IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

            IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
            IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
            IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
            IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
            IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
            IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;

        }

        private void OnDisable()
        {
            IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;

            IronSourceEvents.onBannerAdLoadedEvent -= BannerAdLoadedEvent;
            IronSourceEvents.onBannerAdLoadFailedEvent -= BannerAdLoadFailedEvent;
            IronSourceEvents.onBannerAdClickedEvent -= BannerAdClickedEvent;
            IronSourceEvents.onBannerAdScreenPresentedEvent -= BannerAdScreenPresentedEvent;
            IronSourceEvents.onBannerAdScreenDismissedEvent -= BannerAdScreenDismissedEvent;
            IronSourceEvents.onBannerAdLeftApplicationEvent -= BannerAdLeftApplicationEvent;
        }

        private void OnApplicationPause(bool isPaused)
        {
            // Forwards Unity's pause and resume to the SDK.
            IronSource.Agent.onApplicationPause(isPaused);
        }

        public void UpdateConsent(bool consent)
        {
            IronSource.Agent.setConsent(consent);
        }

        public void ApplicationQuitRequest()
        {
            Application.Quit();
        }


        #region Internal

        public bool IsFullScreenAdLoaded()
        {
            return IronSource.Agent.isInterstitialReady();
        }

        /// <summary>
        /// Logs the show request and asks the SDK to show, without checking IsFullScreenAdLoaded
        /// itself. The outcome arrives later through the show-succeeded, show-failed or closed
        /// handlers.
        /// </summary>
        public void ShowFullscreenAd()
        {
            IronSource_Interstitial.ShowAd.LogEvent();
            IronSource.Agent.showInterstitial();
        }

        public void RequestInterstitial()
        {
            IronSource.Agent.loadInterstitial();
        }

        private void InterstitialAdLoadFailedEvent(IronSourceError error)
        {
            PerformFetchFailed();
            // Keeps both SDK codes and the description for the log. PerformFetchFailed has already
            // scheduled the retry by this point.
            errorDesc = $"Code : {error.getCode()}/{error.getErrorCode()} desc: {error.getDescription()}";
            Debug.Log("SuperSonic:LoadFailed " + errorDesc);
        }

        private void InterstitialAdShowSucceededEvent()
        {
            Debug.Log("SuperSonic:Show");
        }

        private void InterstitialAdShowFailedEvent(IronSourceError error)
        {
            // A failed show is also reported as a close, so whatever waits on AdsClosedCallback is
            // released in both cases.
            PerformShowAdFailed();
            PerformClose();
            Debug.Log($"SuperSonic:FailedShow {error.getDescription()}::{error.getCode()}");
        }

        private void InterstitialAdClickedEvent()
        {
            PerformClick();
            Debug.Log("SuperSonic:AdClicked");
        }

        private void InterstitialAdClosedEvent()
        {
            PerformClose();
        }

        private void InterstitialAdReadyEvent()
        {
            PerformFetchSuccess();
            Debug.Log("SuperSonic:Fetched");
        }

        private void InterstitialAdOpenedEvent()
        {
            Debug.Log("SuperSonic:Opened");
        }

        #endregion


        #region MyCallbacks

        private void PerformClose()
        {
            Debug.Log("SuperSonic:Close");
            IronSource_Interstitial.Closed.LogEvent();
            // Unity delivers this to every component on the same GameObject that has an
            // AdsClosedCallback method.
            SendMessage("AdsClosedCallback");
        }

        /// <summary>
        /// Example while online from the start: the counter goes from 0 to 1, and because
        /// lastNoInternet is true it is set to 1, so the retry comes in 10 s. The fifth straight
        /// online failure reaches 5, and from then on retries wait 60 s. Going offline sets the
        /// counter back to 1, and retries wait 60 s while offline.
        /// </summary>
        private void PerformFetchFailed()
        {
            // The cap keeps the counter bounded. Above 5, the value only changes the number that
            // gets logged.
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
                IronSource_Interstitial.FetchFailed.LogEvent(fetchFailedCounter);
            }
            else
            {
                if (!lastNoInternet)
                {
                    fetchFailedCounter = 1;
                }
                
                lastNoInternet = true;
                IronSource_Interstitial.FetchFailedNoInternet.LogEvent(fetchFailedCounter);
            }
            
            // Connectivity is read again at this moment. Each failure that reaches here schedules
            // the next RequestInterstitial.
            Invoke(nameof(RequestInterstitial),
                Singleton<NetworkChecker>.Instance.p_isConnectedToInternet && fetchFailedCounter < 5 ? 10f : 60f);
        }

        private void PerformClick()
        {
            IronSource_Interstitial.Clicked.LogEvent();
        }

        private void PerformFetchSuccess()
        {
            IronSource_Interstitial.Fetched.LogEvent();
        }

        private void PerformShowAdFailed()
        {
            IronSource_Interstitial.ShowAdFailed.LogEvent();
        }

        #endregion
        
        //BANNER EVENTS
        
        private void BannerAdLoadedEvent()
        {
            // Set on every load. Only the first load also notifies other components.
            isBannerLoaded = true;
            if (firstTimeBannerLoaded)
            {
                SendMessage("BannerLoaded");
                firstTimeBannerLoaded = false;
            }

            Debug.Log("IS_BANNER: BannerAdLoadedEvent");
        }

        private void BannerAdLoadFailedEvent(IronSourceError error)
        {
            // No reload is scheduled here, so RequestBanner has to be called again.
            isBannerLoaded = false;
            Debug.Log("IS_BANNER: BannerAdLoadFailedEvent");
        }

        private void BannerAdClickedEvent()
        {
            Debug.Log("IS_BANNER: BannerAdClickedEvent");
        }

        private void BannerAdScreenPresentedEvent()
        {
            Debug.Log("IS_BANNER: BannerAdScreenPresentedEvent");
        }

        private void BannerAdScreenDismissedEvent()
        {
            Debug.Log("IS_BANNER: BannerAdScreenDismissedEvent");
        }

        private void BannerAdLeftApplicationEvent()
        {
            Debug.Log("IS_BANNER: BannerAdLeftApplicationEvent");
        }

        /// <summary>
        /// Reflects the latest load or failure event, not whether the banner is currently shown.
        /// </summary>
        public bool IsBannerLoaded()
        {
            return isBannerLoaded;
        }

        public void ShowBannerAd()
        {
            IronSource.Agent.displayBanner();
        }
        
        public void HideBannerAd()
        {
            IronSource.Agent.hideBanner();
        }

        public void RequestBanner()
        {
            Debug.Log("IS_BANNER: RequestBanner");
            // Requests the standard banner size, anchored at the top of the screen.
            IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.TOP);
        }
    }
}
