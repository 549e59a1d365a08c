/*
 * Runs rewarded videos through the ironSource SDK and tells the caller, once per show, whether a
 * reward was earned. ShowRewardAd stores the callback and sets rewardStatus to Pending. The SDK's
 * rewarded and closed events may then arrive in either order, and the RewardingStatus value
 * decides when RewardAndClose reports the result. A close with no reward waits three seconds of
 * real time for a late reward before reporting false. Availability changes from the SDK are logged
 * as loaded or failed-to-load events, with a failure counter that tracks connectivity.
 */
using System;
using System.Collections;
using static SelbeDor.MediationTest;
using UnityEngine;

namespace JalvoVio.Internal.Ads
{
    public class IronSourceRewardAd : MonoBehaviour, IRewardAd 
    {
        /// <summary>
        /// Holds the callback for the show in progress. RewardAndClose clears it.
        /// </summary>
        private Action<bool> onFinishCallback;
        
        private int fetchFailedCounter;
        private string errorDesc = string.Empty;
        /// <summary>
        /// Tracks one show. It is Pending after ShowRewardAd, then Reward or ClosedInvoked
        /// depending on which event came first, and Finished once the result is reported.
        /// </summary>
        private RewardingStatus rewardStatus;
        private bool lastNoInternet = true;

        private void OnEnable()
        {
            IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoShowFailEvent;
        }

        private void OnDisable()
        {
            IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnRewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnRewardedVideoShowFailEvent;
        }

        /// <summary>
        /// The SDK reports availability rather than single loads, so each change to unavailable
        /// counts as a failed load.
        /// </summary>
        private void VideoAvailabilityChangedEvent(bool canShowAd)
        {
            if (canShowAd)
            {
                PerformOnAdLoaded();
            }
            else
            {
                PerformOnAdFailedToLoad();
            }
        }

        private void OnRewardedVideoShowFailEvent(IronSourceError error)
        {
            errorDesc = $"Code : {error.getCode()}/{error.getErrorCode()} desc: {error.getDescription()}";
            // A failed show then goes through the close path. While Pending, the caller gets false
            // after the three-second wait.
            PerformOnAdFailedToShow();
            PerformOnAdClosed();
        }

        private void OnRewardedVideoAdOpenedEvent()
        {
            PerformOnAdOpening();
        }

        private void OnRewardedVideoAdRewardedEvent(IronSourcePlacement placement)
        {
            PerformOnAdRewarded();
        }

        private void OnRewardedVideoAdClosedEvent()
        {
            PerformOnAdClosed();
        }


        /// <summary>
        /// Asks the SDK on every read. Nothing is cached here.
        /// </summary>
        public bool IsReady => IronSource.Agent.isRewardedVideoAvailable();

        public void InitializeAndRequest(string id) {}

        private void LoadAd() { }

        public void ShowRewardAd(string placement, Action<bool> onFinishCallback)
        {
            // When no video is available, the callback gets false at once, and the stored callback
            // and status stay as they were.
            if (IsReady)
            {
                this.onFinishCallback = onFinishCallback;
                IronSource_Rewarded.ShowVideo.LogEvent(Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1 : 0);
                rewardStatus = RewardingStatus.Pending;
                IronSource.Agent.showRewardedVideo();
            }
            else
            {
                onFinishCallback(false);
            }
        }

        /// <summary>
        /// Advances t by real frame time divided by duration, so t reaches 1 after duration seconds
        /// regardless of Time.timeScale. With 3 seconds at 60 fps, that is about 180 frames.
        /// </summary>
        private IEnumerator EmergencyCloseIfNeeded(float duration)
        {
            float t = 0;
            while (t < 1)
            {
                t += Time.unscaledDeltaTime / duration;
                yield return 0;
            }

            // Fires only if no reward arrived during the wait. A reward in between has already
            // moved the status to Finished.
            if (rewardStatus == RewardingStatus.ClosedInvoked)
            {
                Debug.LogError("RewardSonic: emergency Close invoked");
                RewardAndClose(false);
            }
        }

        #region MyCallbacks

        private void PerformOnAdFailedToShow()
        {
            IronSource_Rewarded.ShowFailed.LogEvent(Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1 : 0);
            Debug.Log("RewardSonic: AdFailedToShow " + errorDesc);
        }

        private void PerformOnAdLoaded()
        {
            IronSource_Rewarded.Loaded.LogEvent(Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1 : 0);
            Debug.Log("RewardSonic: OnAdLoaded");
        }

        private void PerformOnAdFailedToLoad()
        {
            // Counts the same way as the interstitial wrapper: capped at 20, and set to 1 whenever
            // connectivity differs from the last failure. No retry is scheduled here.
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
                IronSource_Rewarded.FetchFailed.LogEvent(fetchFailedCounter);
            }
            else
            {
                if (!lastNoInternet)
                {
                    fetchFailedCounter = 1;
                }
                
                lastNoInternet = true;
                IronSource_Rewarded.FetchFailedNoInternet.LogEvent(fetchFailedCounter);
            }

            Debug.Log("RewardSonic: OnAdFailedToLoad");
        }

        private void PerformOnAdOpening()
        {
            Debug.Log("RewardSonic: OnAdOpening");
        }

        private void PerformOnAdStarted()
        {
            Debug.Log("RewardSonic: OnAdStarted");
        }

        private void PerformOnAdClosed()
        {
            // Close came before the reward, so the result is held for up to three seconds, since a
            // reward event may still follow.
            if (rewardStatus == RewardingStatus.Pending)
            {
                rewardStatus = RewardingStatus.ClosedInvoked;
                StartCoroutine(EmergencyCloseIfNeeded(3f));
            }
            else
            {
                // A reward already seen reports true. Finished or any other state reports false,
                // and a second close after Finished finds no callback.
                RewardAndClose(rewardStatus == RewardingStatus.Reward);
            }
        }

        private void PerformOnAdRewarded()
        {
            // A reward after the close ends the wait with true. The waiting coroutine later sees
            // Finished and does nothing.
            if (rewardStatus == RewardingStatus.ClosedInvoked)
            {
                RewardAndClose(true);
            }
            else
            {
                // Reward came before the close, so the close handler reports true later. A reward
                // after Finished also lands here, but no callback is left to reach.
                rewardStatus = RewardingStatus.Reward;
                Debug.Log("RewardSonic: I got OnAdRewarded");
            }
        }

        private void RewardAndClose(bool isRewarded)
        {
            rewardStatus = RewardingStatus.Finished;
            IronSource_Rewarded.Closed.LogEvent(Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1 : 0);
            if (onFinishCallback != null)
            {
                // The callback is cleared before use, so each show reports its result at most once
                // and a show started from the callback keeps its own.
                Action<bool> callback = onFinishCallback;
                onFinishCallback = null;
                callback(isRewarded);
            }
        }

        private void PerformOnAdLeavingApplication()
        {
            Debug.Log("RewardSonic: OnAdLeavingApplication");
        }

        #endregion

        private enum RewardingStatus
        {
            Pending,
            ClosedInvoked,
            Reward,
            SkipReward,
            Finished,
        }
    }
}
