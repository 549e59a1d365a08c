/*
 * Wraps the AdMob rewarded-video singleton: it loads a video, shows it on request, and reports
 * through a callback whether the reward was earned. The SDK event handlers only set volatile
 * flags, and Update turns them into work on the main thread. A close schedules a reload after 2 s
 * and a failed load retries after 60 s. If the app resumes while a shown ad was never reported
 * closed, a fallback closes it after 2.5 s of real time.
 */
using System;
using UnityEngine;
using System.Collections;
using JalvoVio;
using System.Collections.Generic;
using JalvoVio.Internal;
using GoogleMobileAds.Api;


namespace JalvoVio.Internal.Ads
{
    public class AdMobRewardAd : MonoBehaviour, IRewardAd
    {
        /// <summary>
        /// Set by each successful show and cleared before it is invoked, so a caller hears back at
        /// most once.
        /// </summary>
        private Action<bool> adResultCallback;
        /// <summary>
        /// Reset on each show and set by the rewarded event; PerformOnAdClosed reads it to choose
        /// between an immediate and a delayed report.
        /// </summary>
        private bool isRewarded;

        private volatile bool perform_onAdLoaded;
        private volatile bool perform_onAdFailedToLoad;
        private volatile bool perform_onAdClosed;
        private volatile bool perform_onAdRewarded;
        private volatile bool perform_onAdLeavingApplication;
        /// <summary>
        /// True from Show until a close is handled. This lets the resume fallback and the real
        /// close event run the close logic only once between them.
        /// </summary>
        private bool adClosedNotInvoked;
        private string id;
 
        /// <summary>
        /// Holds the pending post-close reload. LoadAd clears it when it runs, so repeated closes
        /// schedule a single reload.
        /// </summary>
        private Coroutine performLoadAdCor;

        /// <summary>
        /// Capped at 20 and restarted at 1 whenever connectivity differs from the previous failure;
        /// the count goes into the analytics label.
        /// </summary>
        private int fetchFailedCounter;
        private bool lastNoInternet = true;

        public bool IsReady { get { return RewardBasedVideoAd.Instance.IsLoaded(); } }

        private void Awake()
        {
            RewardBasedVideoAd.Instance.OnAdLoaded += OnAdLoaded;
            RewardBasedVideoAd.Instance.OnAdFailedToLoad += OnAdFailedToLoad;
            RewardBasedVideoAd.Instance.OnAdClosed += OnAdClosed;
            RewardBasedVideoAd.Instance.OnAdRewarded += OnAdRewarded;
            RewardBasedVideoAd.Instance.OnAdLeavingApplication += OnAdLeavingApplication;
        }

        private void OnDestroy()
        {
            RewardBasedVideoAd.Instance.OnAdLoaded -= OnAdLoaded;
            RewardBasedVideoAd.Instance.OnAdFailedToLoad -= OnAdFailedToLoad;
            RewardBasedVideoAd.Instance.OnAdClosed -= OnAdClosed;
            RewardBasedVideoAd.Instance.OnAdRewarded -= OnAdRewarded;
            RewardBasedVideoAd.Instance.OnAdLeavingApplication -= OnAdLeavingApplication;
        }

        public void InitializeAndRequest(string id)
        {
            this.id = id;
            LoadAd();
        }
            
        private void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
                // On resume, gives the SDK 2.5 s of real time to deliver its own close event
                // before closing locally.
                if (adClosedNotInvoked)
                    StartCoroutine(RealTimeInvoke(InvokeCloseIfNeeded, 2.5f));
            }
        }

        private void Update()
        {
            // The else-if chain handles one flag per frame. The others stay set and run on later
            // frames in this priority order.
            if (perform_onAdLoaded)
            {
                perform_onAdLoaded = false;
                PerformOnAdLoaded();
            }
            else
            if (perform_onAdFailedToLoad)
            {
                perform_onAdFailedToLoad = false;
                PerformOnAdFailedToLoad();
            }
            else
            if (perform_onAdClosed)
            {
                // Cleared here so a pending resume fallback finds nothing left to do.
                adClosedNotInvoked = false;
                perform_onAdClosed = false;
                PerformOnAdClosed();
            }
            else
            if (perform_onAdRewarded)
            {
                perform_onAdRewarded = false;
                PerformOnAdRewarded();
            }
            else
            if (perform_onAdLeavingApplication)
            {
                perform_onAdLeavingApplication = false;
                PerformOnAdLeavingApplication();
            }
        }

        public void LoadAd()
        {
            RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), id);
            performLoadAdCor = null;

        }

        public void ShowRewardAd(string placement, Action<bool> onFinishCallback)
        {
            // When no video is loaded, nothing is shown and the callback is never stored or
            // called.
            if (IsReady)
            {
                GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobRewarded", "ShowVideo", Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1 : 0);
                adResultCallback = onFinishCallback;
                adClosedNotInvoked = true;
                isRewarded = false;
                RewardBasedVideoAd.Instance.Show();
            }
        }

        /// <summary>
        /// Calls the callback at most once: it is dropped before the call.
        /// </summary>
        private void NotifyResult()
        {
            if (adResultCallback != null)
            {
                GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobRewarded", "Closed", isRewarded ? 1 : 0);
                // Dropped before the call, so a show started from the callback keeps its own.
                Action<bool> callback = adResultCallback;
                adResultCallback = null;
                callback(isRewarded);
            }            
        }

        private void InvokeCloseIfNeeded()
        {
            if (adClosedNotInvoked)
            {
                adClosedNotInvoked = false;
                PerformOnAdClosed();
            }
        }
        /// <summary>
        /// Counts unscaled frame time, so it finishes even when Time.timeScale is 0. With duration
        /// 2 at 60 fps it ends after about 120 frames.
        /// </summary>
        private IEnumerator RealTimeInvoke(Action func, float duration)
        {
            float t = 0f;
            while (t < 1.0f)
            {
                t += Time.unscaledDeltaTime / duration;
                yield return null;
            }
            func();
        }

        private void PerformOnAdLoaded()
        {
            GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobRewarded", "Loaded", Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1 : 0);
            Debug.Log("Reward: OnAdLoaded");
        }

        private void PerformOnAdFailedToLoad()
        {
            // Example: three failures while online log FetchFailed1, 2 and 3. A following failure
            // while offline logs FetchFailedNoInternet1.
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
                GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobRewarded", "FetchFailed" + fetchFailedCounter, 0);
            }
            else
            {
                if (!lastNoInternet)
                {
                    fetchFailedCounter = 1;
                }
                lastNoInternet = true;
                GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobRewarded", "FetchFailedNoInternet" + fetchFailedCounter, 0);
            }
            // Retries the load after 60 s of real time, independent of the post-close reload
            // handle.
            StartCoroutine(RealTimeInvoke(LoadAd, 60f));
            Debug.Log("Reward: OnAdFailedToLoad");
           
        }

        private void PerformOnAdClosed()
        {
            // If the reward is already known, the callback gets true at once. Otherwise the report
            // waits 0.8 s, so a reward event handled just after the close can still set
            // isRewarded.
            if (isRewarded && adResultCallback != null)
            {
                GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobRewarded", "Closed", isRewarded ? 1 : 0);
                Action<bool> callback = adResultCallback;
                adResultCallback = null;
                callback(true);
            }
            else
            {
                StartCoroutine(RealTimeInvoke(NotifyResult, 0.8f));
            }
            Debug.Log("Reward: OnAdClosed");
            // Schedules a reload 2 s after a close unless one is already pending.
            if(performLoadAdCor == null)
                performLoadAdCor = StartCoroutine(RealTimeInvoke(LoadAd, 2f));
        }

        private void PerformOnAdRewarded()
        {
            isRewarded = true;
            Debug.Log("Reward: OnAdRewarded");
        }

        private void PerformOnAdLeavingApplication()
        {
            GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobRewarded", "Clicked", 0);
            Debug.Log("Reward: OnAdLeavingApplication");
        }

        private void OnAdLoaded(object sender, EventArgs args)
        {
            perform_onAdLoaded = true;
        }

        private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            perform_onAdFailedToLoad = true;
        }

        private void OnAdClosed(object sender, EventArgs args)
        {
            perform_onAdClosed = true;
        }

        private void OnAdRewarded(object sender, Reward reward)
        {
            perform_onAdRewarded = true;
        }

        private void OnAdLeavingApplication(object sender, EventArgs args)
        {
            perform_onAdLeavingApplication = true;
        }
    }
}
