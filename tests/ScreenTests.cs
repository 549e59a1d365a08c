/*
 * Drives the game's menu screens, offer screens, daily gift counter and a few small components
 * inside the EngineTest host. Each test builds the objects a scene needs with Make and sets
 * private fields through Set, which returns the component it was given so calls can be chained.
 * EngineHost.RegisterScene ties a scene path to a builder callback that runs when SceneManager
 * loads that scene. Time moves only through Frames and Advance. Static flags and the app version
 * that a test changes are put back right after use or in finally blocks.
 */
using System;
using System.IO;
using JalvoVio.Internal.Ads;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts from its own scene setup; the fields below are filled by the helper methods
    /// and then read by the assertions.
    /// </summary>
    public class ScreenTests : EngineTest
    {
        /// <summary>
        /// The same path strings are used to register the scenes and to query them by name in
        /// Loaded, so they must match.
        /// </summary>
        const string StartScene = "Scenes/StartGameScene", OffersScene = "Scenes/OffersScene";
        /// <summary>
        /// hud is created inactive by GameScene so tests can see the game scene switch it on;
        /// loading is created by RegisterOffers.
        /// </summary>
        GameObject hud, loading;
        Text counter;
        GameObject progress, ready;
        /// <summary>
        /// This field is set only inside the offers scene callback, so it stays null until
        /// OffersScene has actually been loaded.
        /// </summary>
        OffersSceneManager offers;
        CanvasGroup fader;

        // The game scene's managers as the scene holds them, with the other screens registered (empty).
        PrefabReferences GameScene()
        {
            Make<GameManager>();
            Make<SceneLoader>();
            Make<RankingCloudAdapter>();
            // The overlay starts fully transparent, so a later alpha of 0 shows that a fade
            // finished and returned, not that it never ran.
            fader = Make<CanvasGroup>("Overlay");
            fader.alpha = 0f;
            Set(Make<GlobalFader>(), "overlay", fader);
            hud = new GameObject("HUD");
            hud.SetActive(false);
            var refs = Make<PrefabReferences>();
            // PrefabReferences is how the screens reach the game scene manager, IAP manager and,
            // in the banner test, the ad adapter.
            refs.GameSceneManager = Set(Make<GameSceneManager>(), "hud", hud);
            refs.IAPManager = Make<IAPManager>();
            // Every scene gets an empty builder so LoadScene succeeds for it; StartScreen and
            // RegisterOffers register Start and Offers again with builders that fill them in.
            foreach (string scene in new[] { StartScene, OffersScene, "Scenes/OptionsScene", "Scenes/StoreScene" })
            {
                EngineHost.RegisterScene(scene, () => { });
            }
            return refs;
        }

        StartGameSceneManager StartScreen()
        {
            // start is assigned inside the callback, so callers depend on LoadScene running the
            // builder before this method returns.
            StartGameSceneManager start = null;
            EngineHost.RegisterScene(StartScene, () =>
            {
                // The screen is made inactive so its contents and tapToPlay fields are set before
                // it becomes active.
                start = Make<StartGameSceneManager>("StartScreen", false);
                Set(start, "contents", new[] { Make<CanvasGroup>("Menu") });
                Set(start, "tapToPlay", new GameObject("TapToPlay"));
                start.gameObject.SetActive(true);
            });
            SceneManager.LoadScene(StartScene, LoadSceneMode.Additive);
            return start;
        }

        static bool Loaded(string scene)
        {
            return SceneManager.GetSceneByName(scene).isLoaded;
        }

        [Fact]
        public void SpaceFadesStartScreenTurnsHudOnStartsSessionAndUnloadsIt()
        {
            GameScene();
            var menu = ((CanvasGroup[])Get(StartScreen(), "contents"))[0];
            // One frame lets the start screen run its startup before the key press.
            Frames(1);

            EngineHost.PressKey(KeyCode.Space);
            // After 0.3 s the menu has stopped taking input but the HUD is still off; by 1.5 s in
            // total the HUD is on, the state is Gameplay and the start scene is gone.
            EngineHost.Advance(0.3f);
            Assert.False(menu.interactable);
            Assert.False(hud.activeInHierarchy);
            EngineHost.Advance(1.2f);
            Assert.True(hud.activeInHierarchy);
            Assert.Equal(GameManager.GameState.Gameplay, GameManager.Instance.CurrentState);
            Assert.False(Loaded(StartScene));
        }

        [Fact]
        public void StartScreenButtonsSwapScenesOrSignIn()
        {
            GameScene();
            StartScreen().OnOptionsButtonClick();
            EngineHost.Advance(0.6f);
            Assert.True(Loaded("Scenes/OptionsScene"));
            Assert.False(Loaded(StartScene));

            // The store button copies SelectedCar into CarToSelectOnStoreEnter, so 2 in gives 2
            // out.
            PlayerPrefs.SetInt("SelectedCar", 2);
            StartScreen().OnStoreButtonClick();
            EngineHost.Advance(1.2f);
            Assert.True(Loaded("Scenes/StoreScene"));
            Assert.Equal(2, PlayerPrefs.GetInt("CarToSelectOnStoreEnter"));

            RegisterOffers();
            StartScreen().OnVIPButtonClick();
            EngineHost.Advance(0.6f);
            Assert.True(Loaded(OffersScene));
            Assert.False(Loaded(StartScene));
            // The second 0.6 s lets the fader finish, bringing alpha back to 0 with the VIP slot
            // on screen.
            EngineHost.Advance(0.6f);
            Assert.Equal(0f, fader.alpha);
            Shown("VIP");

            var start = StartScreen();
            start.RateMe();
            Assert.True(PlayerPrefsAdapter.WasRateMeClicked);
            Assert.Single(Application.OpenedUrls);
            // The first leaderboards click only signs in; the screen opens only on a later click,
            // and achievements then opens as well.
            start.OnLeaderboardsButtonClick();
            Assert.Contains("signed in", Log);
            Assert.DoesNotContain("leaderboards screen", Log);
            start.OnLeaderboardsButtonClick();
            start.OnAchievementsButtonClick();
            Assert.Contains("leaderboards screen", Log);
            Assert.Contains("achievements screen", Log);
        }

        // The offers scene: RateMe, UpdateNow and VIP slots, each with its prefab Offers/<Name>Offer.
        void Offers(double minutes)
        {
            GameScene();
            // The stored gameplay time decides which offers report themselves ready when the scene
            // starts.
            PlayerPrefsAdapter.OneGameplayTime = TimeSpan.FromMinutes(minutes);
            RegisterOffers();
            SceneManager.LoadScene(OffersScene, LoadSceneMode.Additive);
            Frames(1);
        }

        void RegisterOffers()
        {
            loading = new GameObject("Loading");
            loading.SetActive(false);
            EngineHost.RegisterScene(OffersScene, () =>
            {
                offers = Make<OffersSceneManager>("Offers", false);
                foreach (Type type in new[] { typeof(RateMe), typeof(UpdateNowOffer), typeof(VIPOffer) })
                {
                    // Slot names drop "Offer": RateMe stays RateMe, UpdateNowOffer becomes
                    // UpdateNow and VIPOffer becomes VIP, giving resources such as
                    // Offers/VIPOffer.
                    string name = type.Name.Replace("Offer", "");
                    var slot = new GameObject(name);
                    slot.transform.SetParent(offers.transform, false);
                    Set(slot.AddComponent(type), "offerSceneManager", offers);
                    // Each prefab is inactive and has OK and Exit buttons, which the tests press
                    // through onClick.
                    var prefab = Make<Offer>(name + "Offer", false);
                    prefab.OKButton = Make<Button>("OK", true, prefab.transform);
                    prefab.exitButton = Make<Button>("Exit", true, prefab.transform);
                    EngineHost.RegisterResource("Offers/" + name + "Offer", prefab.gameObject);
                }
                // includeInactive is true because the slots are still under an inactive manager at
                // this point.
                Set(offers.GetComponentInChildren<VIPOffer>(true), "loadingObject", loading);
                offers.gameObject.SetActive(true);
            });
        }

        Offer Shown(string slot)
        {
            // Without includeInactive this finds only an active offer, so the parent slot name
            // tells which offer is on screen now.
            Offer offer = offers.GetComponentInChildren<Offer>();
            Assert.Equal(slot, offer.transform.parent.name);
            return offer;
        }

        [Fact]
        public void OffersShowReadyOnesInTurnAndOkOpensStorePage()
        {
            // With NewWorldSeenLastSession at 1 and 10 minutes played, RateMe comes first; after
            // OK, the next offer shown is VIP.
            PlayerPrefs.SetInt("NewWorldSeenLastSession", 1);
            Offers(10);

            Shown("RateMe").OKButton.onClick.Invoke();
            Frames(1);
            Assert.True(PlayerPrefsAdapter.WasRateMeClicked);
            Assert.Equal(new[] { "market://details?id=com.telrenex.driftychase" }, Application.OpenedUrls);
            // Closing the last offer unloads the offers scene and loads the start scene again.
            Shown("VIP").exitButton.onClick.Invoke();
            Assert.False(Loaded(OffersScene));
            Assert.True(Loaded(StartScene));
        }

        // The VIP button forces the VIP offer past its rules; unpaid keeps it, paid makes the account VIP and moves on.
        [Fact]
        public void VipOfferForcedAndBoughtUnpaidThenPaid()
        {
            PlayerPrefsAdapter.ForceVIPOffer = true;
            Offers(0);
            // The flag is cleared as soon as the offers scene uses it.
            Assert.False(PlayerPrefsAdapter.ForceVIPOffer);
            try
            {
                Shown("VIP").OKButton.onClick.Invoke();
                // While the purchase is pending, the loading object is on; two frames later an
                // unpaid answer hides it and leaves the VIP offer up.
                Assert.True(loading.activeInHierarchy);
                Frames(2);
                Assert.False(loading.activeInHierarchy);
                Assert.False(VIP.IsVIPAccount);

                Billing.BillingStore.SetAnswerPaidForTest(true);
                Shown("VIP").OKButton.onClick.Invoke();
                Frames(2);
                Assert.True(VIP.IsVIPAccount);
                Assert.False(Loaded(OffersScene));
            }
            finally
            {
                // The billing answer is put back even if an assertion fails, so later tests get an
                // unpaid store.
                Billing.BillingStore.SetAnswerPaidForTest(false);
            }
        }

        [Fact]
        public void OfferReadinessRules()
        {
            Make<GameManager>();
            RateMe rate = Make<RateMe>();
            UpdateNowOffer update = Make<UpdateNowOffer>();
            VIPOffer vip = Make<VIPOffer>("VIP", false);
            // The live version 1.10 written here is what UpdateNow compares Application.version
            // against.
            File.WriteAllText(Path.Combine(DataPath, "gtm-container.json"), "{\"LiveVersionNumber\":\"1.10\"}");
            PlayerPrefs.SetInt("NewWorldSeenLastSession", 1);
            Application.version = "1.9";
            try
            {
                PlayerPrefsAdapter.OneGameplayTime = TimeSpan.FromMinutes(1);
                // UpdateNow turns ready somewhere between 1 and 5 minutes of play; RateMe and VIP
                // need more than 5 and are ready at 7.5.
                Assert.False(update.IsReady());
                PlayerPrefsAdapter.OneGameplayTime = TimeSpan.FromMinutes(5);
                Assert.True(update.IsReady());
                Assert.False(rate.IsReady());
                Assert.False(vip.IsReady());
                PlayerPrefsAdapter.OneGameplayTime = TimeSpan.FromMinutes(7.5);
                Assert.True(rate.IsReady());
                Assert.True(vip.IsReady());

                // 1.9 was older than 1.10 even though it sorts later as text, so the check
                // compares versions; 1.10.0 counts as up to date.
                Application.version = "1.10.0";
                Assert.False(update.IsReady());
                // RateMe also needs NewWorldSeenLastSession set and no earlier click, and VIP is
                // never ready for a VIP account.
                PlayerPrefs.SetInt("NewWorldSeenLastSession", 0);
                Assert.False(rate.IsReady());
                PlayerPrefs.SetInt("NewWorldSeenLastSession", 1);
                PlayerPrefsAdapter.WasRateMeClicked = true;
                Assert.False(rate.IsReady());
                VIP.SetAccountAsVIP();
                Assert.False(vip.IsReady());
            }
            finally
            {
                Application.version = "1.0";
            }
        }

        void Counter(string stored)
        {
            // null leaves the gift time unset, which the counter shows as READY.
            if (stored != null)
            {
                PlayerPrefs.SetString("TVOSNextFreeGiftTime", stored);
            }
            // PrefsDataFacade is created only once per test, because Counter runs several times in
            // one test.
            if (PrefsDataFacade.Instance == null)
            {
                Make<PrefsDataFacade>();
            }
            counter = Make<Text>();
            progress = new GameObject("Progress");
            ready = new GameObject("Ready");
            // The counter is inactive until its three fields are set, then one frame lets it draw
            // its first text.
            var gift = Make<TVOSDailyGiftCounter>("Gift", false);
            Set(Set(Set(gift, "counterText", counter), "progressOffer", progress), "tvBankIsReadyOffer", ready);
            gift.gameObject.SetActive(true);
            Frames(1);
        }

        static string In(double seconds)
        {
            // The "s" format writes the UTC time without a zone suffix, which is what the counter
            // reads back from the stored string.
            return DateTime.UtcNow.AddSeconds(seconds).ToString("s");
        }

        [Fact]
        public void TVGiftCounterShowsTimeLeftUntilStoredGiftTime()
        {
            Counter(In(3723.5));
            // 3723.5 s is 1 h 2 min 3.5 s; the time that passes before drawing may show 1:02:03 or
            // 1:02:02, so the pattern allows both.
            Assert.Matches("^<color=#FFFFFFFF>1:02:0[23]</color>$", counter.text);
            Assert.True(progress.activeInHierarchy);
            Assert.False(ready.activeInHierarchy);
        }

        // NO_VALUE and a past time read READY with the ready offer; days are dropped from h:mm:ss.
        [Fact]
        public void TVGiftCounterNoValuePastTimeAndDays()
        {
            Counter(null);
            Assert.Equal("<color=#FFFFFFFF>READY</color>", counter.text);
            Assert.True(ready.activeInHierarchy);
            Assert.False(progress.activeInHierarchy);
            // A time 60 s in the past reads the same as no value: READY, with the ready object on.
            Counter(In(-60));
            Assert.Equal("<color=#FFFFFFFF>READY</color>", counter.text);
            Assert.True(ready.activeInHierarchy);
            Assert.False(progress.activeInHierarchy);
            Counter(In(93784.5));
            // 93784.5 s is 1 day 2 h 3 min 4.5 s; the day is dropped, leaving 2:03:04 or 2:03:03.
            Assert.Matches("^<color=#FFFFFFFF>2:03:0[34]</color>$", counter.text);
        }

        static GameObject[] Variants(bool lowEnd)
        {
            // The low-end flag holds only while the selector activates, so it decides the variant
            // and is then reset for later code.
            QualityManager.isLowendDevice = lowEnd;
            var pair = new[] { new GameObject("Default"), new GameObject("LowEnd") };
            pair[0].SetActive(false);
            pair[1].SetActive(false);
            var selector = Make<ContinueResultRenderTextureSelector>("Selector", false);
            Set(Set(selector, "defaultVariation", pair[0]), "lowEndVariation", pair[1]);
            selector.gameObject.SetActive(true);
            QualityManager.isLowendDevice = false;
            return pair;
        }

        [Fact]
        public void RenderVariantKeptButtonClipPlayedLeaderboardOpenTimeRecorded()
        {
            GameObject[] high = Variants(false), low = Variants(true);
            var sounds = Make<ButtonSounds>();
            Set(Set(sounds, "audioClips", new[] { new AudioClip { name = "Click" } }), "audioSource", Make<AudioSource>());
            var fix = Make<LeaderboardFix>();
            Time.timeScale = 0f;
            EngineHost.Advance(1f);

            // The selector keeps the variant that matches the device and destroys the other, so
            // the destroyed one compares equal to null.
            Assert.True(high[0].activeInHierarchy && high[1] == null);
            Assert.True(low[0] == null && low[1].activeInHierarchy);
            sounds.Play();
            Assert.Contains("[Audio] Click", Log);
            fix.OnLeaderboardsOpen();
            // Time scale is 0 here, so a recorded 1 s after Advance(1f) shows the open time
            // follows real elapsed time, not scaled time.
            Assert.Equal(1f, (float)Get(fix, "leaderboardOpenTime"), 2);
        }

        [Fact]
        public void BannerShrinksCameraWhileShown()
        {
            PrefabReferences refs = GameScene();
            var ads = new GameObject("Ads");
            // The ads object stays inactive until IronSourceObject is added and appKey is set, so
            // AdAdapter starts with both in place.
            ads.SetActive(false);
            ads.AddComponent<IronSourceObject>();
            refs.AdAdapter = Set(ads.AddComponent<AdAdapter>(), "appKey", "key");
            ads.SetActive(true);
            Frames(1);
            Camera camera = Make<Camera>();
            var adjuster = Set(Make<BannerCameraAdjuster>("Adjuster", false), "screenCamera", camera);
            Set(adjuster, "bannersAllowed", true);
            // IsMobile is true only while the adjuster activates, which is when it decides whether
            // banners apply.
            PlatformRecognition.IsMobile = true;
            adjuster.gameObject.SetActive(true);
            PlatformRecognition.IsMobile = false;

            // While the banner is shown, the camera uses 0.9 of the screen height; hiding the
            // banner gives back the full 1.
            Assert.Equal(0.9f, camera.rect.height);
            refs.AdAdapter.HideBanner();
            Assert.Equal(1f, camera.rect.height);
        }
    }
}
