/*
 * Exercises the ad providers through AdAdapter. Each test first builds the analytics, game manager
 * and network checker services. It then puts provider components and AdAdapter on one object and
 * steps frames or engine time to see what reached the adapter. Results are read back in two ways:
 * OnBannerVisible values collected in a list, and MediationTest event names scraped from the "[GA]
 * event" lines of the log. Connectivity is flipped by writing NetworkChecker's flag directly. The
 * reward tests freeze Time.timeScale to show that the waits for a late reward run on unscaled
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JalvoVio.Internal.Ads;
using UnityEngine;
using Xunit;
using AdMob = JalvoVio.Internal.Ads.AdMobObject;

namespace Tests
{
    public class AdsTests : EngineTest
    {
        /// <summary>
        /// Set only by Services, so Online must not be called before Services has run.
        /// </summary>
        NetworkChecker net;

        /// <summary>
        /// Every test calls this before making ad components. It starts online, so early fetch
        /// failures are counted as FetchFailed rather than FetchFailedNoInternet.
        /// </summary>
        void Services()
        {
            Make<GoogleAnalyticsV4>();
            Make<GameManager>();
            net = Make<NetworkChecker>();
            Online(true);
        }

        void Online(bool on)
        {
            Set(net, "isConnectedToInternet", on);
        }

        // The ads object as the scene holds it: the providers, then AdAdapter.
        AdAdapter Ads(params Type[] providers)
        {
            Services();
            var go = new GameObject("Ads");
            // Kept inactive while the components are added, so that AdAdapter already has its
            // appKey and every provider is present when the object is activated below.
            go.SetActive(false);
            foreach (Type t in providers)
            {
                go.AddComponent(t);
            }
            AdAdapter adapter = Set(go.AddComponent<AdAdapter>(), "appKey", "app");
            go.SetActive(true);
            return adapter;
        }

        List<string> Events(string action)
        {
            // action goes into the pattern unescaped, so it must hold only word characters, as
            // every category here does. Each match yields the word after the category, in log
            // order. For example, "[GA] event MediationTest/AdmobIntersistial/Fetched 0" gives
            // "Fetched", and a failure line gives e.g. "FetchFailed2", since digits count as word
            // characters.
            return Regex.Matches(Log, @"\[GA\] event MediationTest/" + action + @"/(\w+)").Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void AdMob_AdsLoadShowAndReachAdAdapter()
        {
            // IronSourceObject sits beside AdMob, so banner loads from both providers reach the
            // adapter.
            AdAdapter adapter = Ads(typeof(IronSourceObject), typeof(AdMob), typeof(AdMobRewardAd));
            var admob = adapter.GetComponent<AdMob>();
            var visible = new List<bool>();
            // Subscribed before ShowBanner, so every visibility change from here on is recorded in
            // order.
            adapter.OnBannerVisible += visible.Add;
            adapter.ShowBanner();
            // Two frames let the other providers start before AdMob is initialised and asked for
            // ads by hand.
            Frames(2);
            admob.InitSdk("inter", "banner");
            admob.RequestBanner();
            admob.RequestInterstitial();
            Frames(3);
            Assert.True(admob.IsFullScreenAdLoaded());
            admob.ShowFullscreenAd();
            Frames(2);
            // Showing uses up the loaded interstitial, so it reads as not loaded until the next
            // fetch.
            Assert.False(admob.IsFullScreenAdLoaded());
            // IronSource's banner load, then AdMob's, reached AdAdapter while a banner was wanted
            Assert.Equal(new[] { false, true, true }, visible);
            Assert.Equal(new[] { "Fetched", "ShowAd", "Closed" }, Events("AdmobIntersistial"));
            // AdsClosedCallback reached AdAdapter, which requested the next interstitial
            Assert.Equal(new[] { "Fetched", "Fetched" }, Events("IronSource_Interstitial"));

            bool? rewarded = null;
            var reward = adapter.GetComponent<AdMobRewardAd>();
            reward.InitializeAndRequest("rewarded");
            reward.ShowRewardAd("p", r => rewarded = r);
            // One second covers the AdMob reward wait, which the close-before-reward test below
            // puts at 0.8 s.
            EngineHost.Advance(1);
            Assert.True(rewarded);
        }

        [Theory]
        [InlineData(typeof(IronSourceObject), "IronSource_Interstitial", "Fetched")]
        [InlineData(typeof(SuperSonicObject), "SuperIntersistial", "FetchSuccess")]
        public void IronSource_AdsLoadShowAndReachAdAdapter(Type provider, string action, string fetched)
        {
            // Runs once per provider. action is that provider's interstitial category and fetched
            // is its success word: "Fetched" for IronSource, "FetchSuccess" for SuperSonic.
            AdAdapter adapter = Ads(provider, typeof(IronSourceRewardAd));
            // Fetched through the interface, so the same steps drive either provider type.
            var ads = adapter.GetComponent<IAdEvents>();
            // Three frames pass before subscribing, so loads in that time are not recorded; this
            // is why visible ends with only the single true from ShowBanner.
            Frames(3);
            var visible = new List<bool>();
            adapter.OnBannerVisible += visible.Add;
            adapter.ShowBanner();
            ads.ShowFullscreenAd();
            Frames(3);
            // AdsClosedCallback reached AdAdapter, which requested the next one
            Assert.True(ads.IsFullScreenAdLoaded());
            Assert.Equal(new[] { true }, visible);
            // SkipWhile drops the fetches before the show, however many there were, and then
            // requires exactly show, close and one refetch.
            Assert.Equal(new[] { "ShowAd", "Closed", fetched }, Events(action).SkipWhile(e => e != "ShowAd"));
            if (provider == typeof(SuperSonicObject))
            {
                // its AdMobObject's banner: loaded, hidden by AdAdapter as nobody wanted it yet, then shown
                Assert.Equal(new[] { "Loaded", "HideBanner", "ShowBanner" }, Events("SuperBanner"));
            }

            bool? rewarded = null;
            adapter.GetComponent<IronSourceRewardAd>().ShowRewardAd("p", r => rewarded = r);
            // Asserted with no frame or time in between, so this reward result is delivered during
            // the ShowRewardAd call itself.
            Assert.True(rewarded);
            Assert.Equal(new[] { "Loaded", "ShowVideo", "Closed" }, Events("IronSource_Rewarded"));
        }

        [Fact]
        public void FetchFailedCounter_RestartsAtOneWhenConnectivityChanges()
        {
            Services();
            // There is no AdAdapter here: each provider is made on its own, and AdMob is
            // initialised with empty ids.
            var admob = Make<AdMob>();
            admob.InitSdk("", "");
            var admobReward = Make<AdMobRewardAd>();
            var ironReward = Make<IronSourceRewardAd>();
            var sonic = Make<SuperSonicObject>();
            // Each action makes one fetch fail. The AdMob ones request with empty ids, the
            // IronSource rewarded one reports the video unavailable, and the SuperSonic one calls
            // its load-failed callback.
            var failures = new Dictionary<string, Action>
            {
                { "AdmobIntersistial", () => admob.RequestInterstitial() },
                { "AdmobRewarded", () => admobReward.InitializeAndRequest("") },
                { "IronSource_Rewarded", () => Call(ironReward, "VideoAvailabilityChangedEvent", false) },
                { "SuperIntersistial", () => Call(sonic, "InterstitialAdLoadFailedEvent", new object[] { null }) },
            };
            foreach (var failure in failures)
            {
                // The counter grows while connectivity stays the same and restarts at 1 when it
                // changes. So true, true, false, false, true gives FetchFailed1, FetchFailed2,
                // FetchFailedNoInternet1, FetchFailedNoInternet2, FetchFailed1.
                foreach (bool online in new[] { true, true, false, false, true })
                {
                    Online(online);
                    failure.Value();
                    Frames(1);
                }
                Assert.Equal(new[] { "FetchFailed1", "FetchFailed2", "FetchFailedNoInternet1", "FetchFailedNoInternet2", "FetchFailed1" }, Events(failure.Key));
            }
            // the AdMob failures retry a minute later
            EngineHost.Advance(61);
            // More than the five failures provoked above means at least one retry ran during those
            // 61 seconds.
            Assert.True(Events("AdmobIntersistial").Count > 5);
            Assert.True(Events("AdmobRewarded").Count > 5);
        }

        [Fact] // the AdMob close comes a frame before the reward: the result waits 0.8 s of unscaled time for it
        public void AdMobReward_CloseBeforeReward_WaitsUnscaledForTheReward()
        {
            Services();
            var reward = Make<AdMobRewardAd>();
            reward.InitializeAndRequest("rewarded");
            // With scaled time stopped, a wait on scaled time would never end, so getting a result
            // here shows the wait is unscaled.
            Time.timeScale = 0;
            bool? rewarded = null;
            reward.ShowRewardAd("p", r => rewarded = r);
            EngineHost.Advance(0.7f);
            Assert.Null(rewarded);
            // 0.7 s is short of the 0.8 s wait and gives no result; 0.7 + 0.2 = 0.9 s passes it.
            EngineHost.Advance(0.2f);
            Assert.True(rewarded);
        }

        [Fact] // a close before the reward waits 3 s of unscaled time: a reward in time pays, else false
        public void IronSourceReward_CloseBeforeReward_WaitsThreeSeconds()
        {
            // Used only for the services and a started IronSource provider; each round makes its
            // own reward ad.
            Ads(typeof(IronSourceObject));
            Frames(1);
            Time.timeScale = 0;
            foreach (bool rewardComes in new[] { true, false })
            {
                var results = new List<bool>();
                var ad = Make<IronSourceRewardAd>();
                // the SDK's events for this show come later, close first
                ad.enabled = false;
                ad.ShowRewardAd("p", results.Add);
                ad.enabled = true;
                Call(ad, "OnRewardedVideoAdClosedEvent");
                // 2.9 s is inside the 3 s window. The later 0.2 s takes it to 3.1 s, when the
                // result comes out: true if the reward arrived in time, false otherwise.
                EngineHost.Advance(2.9f);
                Assert.Empty(results);
                if (rewardComes)
                {
                    Call(ad, "OnRewardedVideoAdRewardedEvent", new object[] { null });
                }
                EngineHost.Advance(0.2f);
                Assert.Equal(new[] { rewardComes }, results);
            }
            // Counted over both rounds, so exactly one of them logs this line.
            Assert.Single(Regex.Matches(Log, "emergency Close invoked"));
        }
    }
}
