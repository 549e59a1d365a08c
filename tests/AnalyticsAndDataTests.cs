/*
 * Checks game services one area at a time, mostly by scraping the engine host's Log. The areas are
 * cross-promotion pictures read from files under DataPath, events fanned out to the analytics
 * sinks, and cash-per-minute reports when a better car is bought. They also cover encrypted prefs
 * with their tamper checks and the VIP code, remote tables parsed from a gtm-container.json
 * written just before each reader is constructed, and notification lists built per country.
 * Culture-sensitive tests swap CultureInfo.CurrentCulture and restore it in a finally block, so
 * later tests see the original culture even after a failed assertion.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using JalvoVio.Internal.Notification;
using SelbeDor;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Car = CarDefinitions.CarEnum;

namespace Tests
{
    public class AnalyticsAndDataTests : EngineTest
    {
        // The game's side of the notification plugin: a notification with conditions is not allowed.
        class Game : JalvoVio.ILocalNotificationPerGame
        {
            /// <summary>
            /// Null conditions mean allowed. So any entry with a matching "_conditions" key, even
            /// an empty object, is refused, and the parser falls back to its "else" text.
            /// </summary>
            public bool IsNotificationAllowed(JSONNode conditions) => conditions == null;
            /// <summary>
            /// Fills the {name} placeholder: "Hi {name}" becomes "Hi Ann", as the notification
            /// tests expect.
            /// </summary>
            public string GetRealMessage(string msg) => msg.Replace("{name}", "Ann");
            public string GetCountryCode() => null;
            public string GetJsonStringFromPlayfab() => null;
            public string GetDataFromGTM() => null;
        }

        /// <summary>
        /// Builds a header only, with no pixel data. w and h each go in as two big-endian bytes
        /// after two zero bytes, so only sizes up to 65535 come through; e.g. 1000 is written as 3
        /// and 232.
        /// </summary>
        static byte[] Png(int w, int h) => new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, (byte)(w >> 8), (byte)w, 0, 0, (byte)(h >> 8), (byte)h };

        /// <summary>
        /// Overwrites the container on each call; remote readers constructed after it see the new
        /// content.
        /// </summary>
        void Gtm(string json) => File.WriteAllText(Path.Combine(DataPath, "gtm-container.json"), json);

        /// <summary>
        /// Reads only [GA] lines. Each match is the bucket name plus the logged value, e.g.
        /// "Car-01_150-160 0".
        /// </summary>
        string[] Economy() => Regex.Matches(Log, @"\[GA\] event Economy/CashPerMinuteInGame/(\S+ \d+)").Select(m => m.Groups[1].Value).ToArray();

        /// <summary>
        /// Builds the services the store and the cash reporter need, with a five-slot carStats
        /// array in the CarStatsDB.
        /// </summary>
        StoreManager CashWorld()
        {
            Make<GoogleAnalyticsV4>();
            Make<GameManager>();
            Make<ScoreCounter>();
            Make<PrefabReferences>().CarStatsDB = Set(Make<CarStatsDB>(), "carStats", new CarStatsDB.CarStats[5]);
            Make<CashPerMinuteAnalyticsReporter>();
            return Make<StoreManager>();
        }

        /// <summary>
        /// The session starts, time passes, and only then is the session cash set, as it stands
        /// when the report is taken.
        /// </summary>
        void Drive(float seconds, int cash)
        {
            GameplayManager.OnSessionStarted();
            EngineHost.Advance(seconds);
            ScoreCounter.Instance.SessionCash = cash;
        }

        [Fact]
        public void CrossPromotion_ShowsDownloadedPicturesAndOpensTheStore()
        {
            Make<GoogleAnalyticsV4>();
            Make<GameManager>();
            Directory.CreateDirectory(Path.Combine(DataPath, "Racer"));
            File.WriteAllBytes(Path.Combine(DataPath, "Racer", "Icon.png"), Png(64, 64));
            File.WriteAllBytes(Path.Combine(DataPath, "Racer", "FullScreen.png"), Png(1000, 1600));
            // The promoted game's name matches the Racer folder written above, and its package is
            // the one the store link opens. The manager is activated only after promotedGames is
            // set.
            var ads = Set(Make<CustomAdsManager>(null, false), "promotedGames", "Racer,com.studio.racer,1,1.0");
            ads.gameObject.SetActive(true);
            var button = Set(Set(Make<ButtonCustomAdsManager>(), "customAdsManager", ads), "icon", Make<Image>());
            button.gameObject.AddComponent<CanvasGroup>();
            var full = Make<FullScreenCustomAdsManager>();
            full.gameObject.AddComponent<CanvasGroup>();
            var content = new GameObject("Content");
            content.SetActive(false);
            var loading = Make<LoadingSceneManager>();
            // Each Set hands back its target, so the chain fills three fields of the same
            // full-screen component.
            Set(Set(Set(full, "adsImage", Make<Image>()), "loadingSceneManager", loading), "Content", content);

            button.LoadButtonAds();
            // 64 is the width in the Icon.png header, so the icon texture came from the downloaded
            // file.
            Assert.Equal(64, ((Image)Get(button, "icon")).material.GetTexture("_ImageTex").width);
            button.OnButtonAdsClick();
            full.LoadFullScreenAds();
            // 1000 comes from FullScreen.png's header, showing the full-screen picture was loaded
            // too.
            Assert.Equal(1000, ((Image)Get(full, "adsImage")).sprite.texture.width);
            Assert.True(content.activeInHierarchy && loading.IsCustomAdShowing);
            Frames(4);
            full.StartGameOrStore();
            Assert.Equal(Enumerable.Repeat("market://details?id=com.studio.racer", 2), Application.OpenedUrls);
            Assert.False(full.gameObject.activeInHierarchy || loading.IsCustomAdShowing);

            VIP.SetAccountAsVIP();
            button.LoadButtonAds();
            // A VIP account hides the promotion button when it loads again.
            Assert.False(button.gameObject.activeInHierarchy);
        }

        [Fact]
        public void Analytics_EventsReachEachSink()
        {
            var ga = Make<GoogleAnalyticsV4>();
            var analytics = ga.gameObject.AddComponent<CrossPlatformAnalytics>();
            // The value 5 is logged after the path: "[GA] event Store/Buy/Car 5".
            analytics.LogEvent("Store", "Buy", "Car", 5);
            analytics.LogTransaction("t1", "store", 1.99, 0, 0);
            // A MediationTest event reaches three sinks. GA and MicroAnalytics get slash paths and
            // a value; GameAnalytics gets a design event with colons and no value.
            MediationTest.Tapdaq_Interstitial.Closed.LogEvent();
            // 2.6 is logged as 3: rounded, since cutting it off would give 2.
            MediationTest.IronSource_Rewarded.ShowVideo.LogEvent(2.6f);
            GA_Design.NewEvent("Shop:Open", 3);
            // The unused progression levels stay empty, giving "Level1// score 7".
            GA_Progression.NewEvent(GAProgressionStatus.Complete, "Level1", 7);
            GA_Resource.NewEvent(GAResourceFlowType.Source, "Cash", 100, "Gift", "Daily");
            var reporter = Make<VelraDorOpenToEnterReporter>();
            // After one frame the reporter has logged Showed. The first open then logs Entered and
            // the second EnteredAgain.
            Frames(1);
            reporter.ReportCardOpened();
            reporter.ReportCardOpened();
            // Each line only has to appear somewhere in the log; order and count are not checked.
            foreach (string line in new[]
            {
                "[GA] event Store/Buy/Car 5", "[GA] transaction t1/store 1.99 0 0",
                "[GA] event MediationTest/Tapdaq_Interstitial/Closed 0", "[MicroAnalytics] event MediationTest/Tapdaq_Interstitial/Closed 0",
                "[GameAnalytics] design MediationTest:Tapdaq_Interstitial:Closed",
                "[GA] event MediationTest/IronSource_Rewarded/ShowVideo 3", "[MicroAnalytics] event MediationTest/IronSource_Rewarded/ShowVideo 3",
                "[GameAnalytics] design Shop:Open 3", "[GameAnalytics] progression Complete Level1// score 7",
                "[GameAnalytics] resource Source Cash 100 Gift/Daily",
                "[GA] event VelraDor/MainScreenShowToEnter/Showed 0", "[GA] event VelraDor/MainScreenShowToEnter/Entered 0",
                "[GA] event VelraDor/MainScreenShowToEnter/EnteredAgain 0",
            })
            {
                Assert.Contains(line, Log);
            }
        }

        [Fact]
        public void CashPerMinute_ReportedForThePreviousBestCarWhenABetterOneIsBought()
        {
            StoreManager store = CashWorld();
            store.BuyCar(Car.Jeep);
            Drive(120.5f, 350);
            ScoreCounter.Instance.CashFromFreeGift = 50;
            // as a crash with a continue offered does
            CashPerMinuteAnalyticsReporter.Instance.AddCashPerMinuteData();
            store.BuyCar(Car.SUV);
            // The bucket line logs 0 to GA, while MicroAnalytics gets the rate itself. That rate
            // is 150, from 350 cash over about two minutes, with 50 of it from the free gift.
            Assert.Equal(new[] { "CarNotPlayed 0", "Car-01_150-160 0" }, Economy());
            Assert.Contains("[MicroAnalytics] event Economy/CashPerMinuteInGame/Car-01_150-160 150", Log);
        }

        [Fact] // time counts only on the road, interstitial cash is left out, a worse car bought reports nothing
        public void CashPerMinute_BestCarBucketRules()
        {
            StoreManager store = CashWorld();
            store.BuyCar(Car.SUV);
            // The selected car is the SUV, matching the one just bought.
            PlayerPrefs.SetInt("SelectedCar", (int)Car.SUV);
            Drive(60.5f, 180);
            GameManager.Instance.CurrentState = GameManager.GameState.Continue;
            // These 30 s in the Continue state are off the road and do not count.
            EngineHost.Advance(30);
            ScoreCounter.Instance.CashFromInterstitial = 50;
            CashPerMinuteAnalyticsReporter.Instance.AddCashPerMinuteData();
            store.BuyCar(Car.Jeep);
            store.BuyCar(Car.SPORTSBEAST);
            // About one minute on the road with 180 cash, 50 of it from the interstitial, is about
            // 130 per minute, inside the 120-150 bucket.
            Assert.Equal(new[] { "CarNotPlayed 1", "Car-02_120-150 0" }, Economy());
        }

        [Fact]
        public void ProtectedPrefs_RoundTripEncrypted_AndVIP()
        {
            Make<GameManager>();
            // Saved values are stored encrypted: the pref starts with "CRIMSON" and does not hold
            // the plain number.
            new AntiHackInt("Cash") { p_value = 1234 }.SaveToPrefs();
            new AntiHackString("Name") { p_value = "Ann" }.SaveToPrefs();
            Assert.StartsWith("CRIMSON", PlayerPrefs.GetString("Cash"));
            Assert.DoesNotContain("1234", PlayerPrefs.GetString("Cash"));
            var cash = new AntiHackInt("Cash");
            cash.LoadFromPrefs();
            var name = new AntiHackString("Name");
            name.LoadFromPrefs();
            // Loading fresh objects by key restores both values.
            Assert.Equal((1234, "Ann"), (cash.p_value, name.p_value));
            Assert.False(VIP.IsVIPAccount);
            VIP.SetAccountAsVIP();
            Assert.True(VIP.IsVIPAccount);
        }

        [Fact]
        public void AntiHack_TamperedValueReadsAsDefaultWithCheaterLog()
        {
            Make<GameManager>();
            // p_value starts at 77 each time, so reading back zero shows that a rejected or
            // missing pref resets the value.
            Func<AntiHackInt> load = () =>
            {
                var cash = new AntiHackInt("Cash") { p_value = 77 };
                cash.LoadFromPrefs();
                return cash;
            };
            // With no stored pref, the value is 0 and no cheater line is logged.
            Assert.Equal(0, load().p_value);
            Assert.DoesNotContain("CHEATER", Log);
            // A plain, unencrypted number is rejected and logged as cheating.
            PlayerPrefs.SetString("Cash", "5000");
            Assert.Equal(0, load().p_value);
            Assert.Contains("[Error] CHEATER", Log);
            // The payload is encrypted but holds two different values around the separator. It
            // still reads as 0, and both halves appear in the log joined by "::".
            PlayerPrefs.SetString("Cash", new SimpleAES().Encrypt("99999|::AAA::|1234"));
            Assert.Equal(0, load().p_value);
            Assert.Contains("[Error] CHEATER 99999::1234", Log);
            PlayerPrefs.SetString("Name", new SimpleAES().Encrypt("Bob|::AAA::|Ann"));
            var name = new AntiHackString("Name") { p_value = "Zed" };
            name.LoadFromPrefs();
            // The string version gives null on the same mismatch, not its earlier "Zed".
            Assert.Null(name.p_value);
        }

        [Fact]
        public void VIP_OnlyTheControlCode()
        {
            Make<GameManager>();
            // Neighbouring values and the negated code are all refused; only the exact code
            // passes.
            foreach (int code in new[] { 7742, 7744, -7743 })
            {
                new AntiHackInt("VIP") { p_value = code }.SaveToPrefs();
                Assert.False(VIP.IsVIPAccount);
            }
            new AntiHackInt("VIP") { p_value = 7743 }.SaveToPrefs();
            Assert.True(VIP.IsVIPAccount);
        }

        // Remote values write decimals with a dot on a device whose culture uses a comma.
        static void OnCommaDevice(Action body)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German formats decimals with a comma, so a parser that used the current culture
            // would misread "1.5" and "0.5".
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                body();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RemoteConfig_TablesParsedFromTheContainer() => OnCommaDevice(() =>
        {
            // Records are split by ';' and fields by ','. Each car record holds cash multiplier,
            // price, free gift value, gift minimum, gift maximum and score required, so
            // "2,300,11,6,21,50" is read as asserted below.
            Gtm("{\"CarStatsDB\":\"1.5,100,10,5,20,0;2,300,11,6,21,50\",\"CityStatsDB\":\"100,5;200,6\",\"DailyGiftFrequencies\":\"0.5;0.3;0.2\"}");
            var cars = new RemoteCarStatsDB();
            var car = cars.GetStats(1);
            Assert.Equal((2f, 300, 11, 6, 21, 50), (car.CashMultiplier, car.Price, car.FreeGiftValue, car.GiftMinValue, car.GiftMaxValue, car.ScoreRequired));
            Assert.Equal(1.5f, cars.GetStats(0).CashMultiplier);
            var cities = new RemoteCityStatsDB();
            // "100,5;200,6" gives two cities; the second has length 200 and speed 6.
            Assert.Equal((2, 200, 6), (cities.Length, cities.GetStats(1).Length, cities.GetStats(1).Speed));
            Assert.Equal(new[] { 0.5f, 0.3f, 0.2f }, new RemoteDailyGiftFrequencies().GetFrequencies());
        });

        [Fact]
        public void RemoteConfig_ShortRecordsLeaveNullSlots_EmptyStringLogsError()
        {
            // "1,2,3" has too few fields for a car, and so does the city record "100".
            Gtm("{\"CarStatsDB\":\"1,2,3;2,300,10,5,20,50\",\"CityStatsDB\":\"100;200,6\"}");
            var cars = new RemoteCarStatsDB();
            // A short record leaves its slot null and logs an error naming it. An index past the
            // records also gives null rather than throwing.
            Assert.Null(cars.GetStats(0));
            Assert.Equal(300, cars.GetStats(1).Price);
            Assert.Null(cars.GetStats(2));
            var cities = new RemoteCityStatsDB();
            Assert.Null(cities.GetStats(0));
            Assert.Equal(6, cities.GetStats(1).Speed);
            Assert.Contains("[Error] Car Stats DB parse error in car 0", Log);
            Assert.Contains("[Error] City Stats DB parse error in city 0", Log);
            // With no DailyGiftFrequencies key, GetFrequencies gives null.
            Assert.Null(new RemoteDailyGiftFrequencies().GetFrequencies());
            Gtm("{}");
            // Only the log written from here on is searched, so these errors are not confused with
            // the ones above.
            int from = Log.Length;
            Assert.Null(new RemoteCarStatsDB().GetStats(0));
            var none = new RemoteCityStatsDB();
            Assert.Equal((0, null), (none.Length, none.GetStats(0)));
            // The city table is enumerable and yields nothing when the remote string is empty.
            Assert.Empty(none);
            Assert.Contains("[Error] Car Stats DB parse error, remote string empty", Log.Substring(from));
            Assert.Contains("[Error] City Stats DB parse error, remote string empty", Log.Substring(from));
        }

        [Fact]
        public void Notifications_ParsedForTheCountry() => OnCommaDevice(() =>
        {
            string json = "{\"n1\":{\"title\":\"T\",\"message\":\"Hi {name}\"},\"reminder1\":{\"title\":\"R\",\"message\":\"Back\"},"
                + "\"scheduled\":{\"unique_key\":\"k\",\"timestamp\":5,\"appid_\":\"app\",\"title_\":\"S\",\"message_\":\"Go\"}}";
            // The arguments are country, notification JSON, schedule string and the game. The
            // schedule "n1-0.5" comes out as time 43200, its decimal read with a dot under the
            // comma culture. useSound stays true because the entry has no sound_off.
            var parser = new ExternalDataParser("us", json, "n1-0.5", new Game());
            var n = Assert.Single(parser.GetNotificationList());
            Assert.Equal((43200, "T", "Hi Ann", true), (n.time, n.title, n.message, n.useSound));
            Assert.Equal(("R", "Back"), (parser.GetReminderNotification().title, parser.GetReminderNotification().message));
            // The scheduled entry's fields come from the keys with a trailing underscore.
            var s = parser.GetScheduledNotification();
            Assert.Equal(("k", 5, "app", "S", "Go"), (s.uniqueKey, s.timestamp, s.appId, s.title, s.message));
        });

        [Fact] // the country's entry wins over the plain one; "else" texts when not allowed; unconfigured gives nothing
        public void Notifications_CountryFallbacks()
        {
            string json = "{\"n1\":{\"title\":\"T1\",\"message\":\"M1\"},\"n1_DE\":{\"title\":\"D1\",\"message\":\"DM1\",\"sound_off\":true},"
                + "\"n2\":{\"title\":\"T2\",\"message\":\"M2\"},\"n4\":{\"title\":\"T4\",\"message_else\":\"E4 {name}\"},\"n4_conditions\":{},"
                + "\"n5\":{\"title\":\"T5\",\"message\":\"M5\"},\"n5_conditions\":{},"
                + "\"reminder1\":{\"title\":\"R\",\"message\":\"M\"},\"reminder1_DE\":{\"title\":\"RD\",\"message\":\"MD\"},"
                + "\"scheduled\":{\"unique_key\":\"k\",\"timestamp\":1,\"appid_\":\"a\",\"title_\":\"S\",\"message_\":\"G\"},"
                + "\"scheduled_DE\":{\"unique_key\":\"kd\",\"timestamp\":2,\"appid_\":\"a\",\"title_\":\"SD\",\"message_\":\"GD\"}}";
            // With "de", the "_DE" entries win, and sound_off on n1_DE turns its sound off. n3 has
            // no entry, so it is logged and skipped. n4 has conditions, so its message_else is
            // used with {name} filled; n5 has conditions but no else text and is dropped. "bad"
            // has no time and yields nothing.
            var parser = new ExternalDataParser("de", json, "n1-1;n2-2;n3-1;n4-1;n5-1;bad", new Game());
            Assert.Equal(new[] { "D1 DM1 False", "T2 M2 True", "T4 E4 Ann True" },
                parser.GetNotificationList().Select(n => n.title + " " + n.message + " " + n.useSound));
            Assert.Contains("Pair Not Found for n3", Log);
            Assert.Equal("RD", parser.GetReminderNotification().title);
            Assert.Equal("kd", parser.GetScheduledNotification().uniqueKey);
            // An empty country gives no notifications and no scheduled one from the same JSON.
            var unconfigured = new ExternalDataParser("", json, "n1-1", new Game());
            Assert.Empty(unconfigured.GetNotificationList());
            Assert.Null(unconfigured.GetScheduledNotification());
        }

        [Fact]
        public void DeviceLocale_FromTheAndroidBridge_IosCannotRunHere()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
            try
            {
                // Here the Android proxy takes language and region from the current culture: pt-BR
                // gives "pt" and "BR".
                Assert.Equal("pt", new LangAndroidProxy().GetDeviceLocale());
                Assert.Equal("BR", new LangAndroidProxy().GetDeviceCountryCode());
                CultureInfo.CurrentCulture = new CultureInfo("fr");
                // A culture without a region, "fr", gives an empty country code.
                Assert.Equal("fr", new LangAndroidProxy().GetDeviceLocale());
                Assert.Equal("", new LangAndroidProxy().GetDeviceCountryCode());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // The iOS proxy throws on this platform.
            Assert.ThrowsAny<Exception>(() => new LangIosProxy().GetDeviceCountryCode());
        }

        [Fact]
        public void PushNotificationAdapter_StartRuns()
        {
            Make<PushNotificationAdapter>();
            Frames(1);
            // One frame lets Start run; the test only checks that no error line was logged.
            Assert.DoesNotContain("[Error]", Log);
        }
    }
}
