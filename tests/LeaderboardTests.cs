/*
 * Runs the leaderboard client against a real local server process. LeaderboardServerFixture starts
 * the server once per test class on a free loopback port with a known salt. Each test builds a
 * LeaderboardsManager pointed at that server and takes its private protocol object. Requests are
 * asynchronous, so callbacks store each response and Wait.Until polls for it before asserting. The
 * popup and tier panel tests read private UI fields back through Get, and the user id and player
 * name are held in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using VelraDor;
using VelraDor.UI;
using Xunit;

namespace Tests
{
    // The leaderboard server stand-in on a free loopback port, for the tests of one class.
    public sealed class LeaderboardServerFixture : IDisposable
    {
        /// <summary>
        /// The same salt goes to the server and to Manager. Any other salt is refused as NOT_LEGIT.
        /// </summary>
        public const string Salt = "test-salt";
        public readonly string Host;
        readonly Process server;

        public LeaderboardServerFixture()
        {
            // Port 0 lets the OS choose a free loopback port, which is read and released so the
            // server can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Host = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // DOTNET_HOST_PATH is used when set, otherwise dotnet from PATH. The server is given
            // its dll beside the test assembly, the host with a trailing slash, and the salt.
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                ArgumentList = { Path.Combine(AppContext.BaseDirectory, "LeaderboardServer.dll"), Host + "/", Salt },
                RedirectStandardOutput = true
            };
            server = Process.Start(start);
            // Redirected output is read asynchronously so the server never blocks on a full pipe.
            server.BeginOutputReadLine();
            using (var http = new HttpClient())
            {
                var clock = Stopwatch.StartNew();
                // createuser is posted until it succeeds. The filter retries every 100 ms only
                // while under 10 s and while the server is running; after that the exception
                // escapes and the fixture fails.
                while (true)
                {
                    try
                    {
                        http.PostAsync(Host + "/createuser", new StringContent("")).Result.EnsureSuccessStatusCode();
                        break;
                    }
                    catch (Exception) when (clock.ElapsedMilliseconds < 10000 && !server.HasExited)
                    {
                        Thread.Sleep(100);
                    }
                }
            }
        }

        public void Dispose()
        {
            server.Kill();
            server.Dispose();
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit share one server across all tests in this class and dispose it
    /// afterwards.
    /// </summary>
    public class LeaderboardTests : EngineTest, IClassFixture<LeaderboardServerFixture>
    {
        readonly LeaderboardServerFixture server;

        public LeaderboardTests(LeaderboardServerFixture server)
        {
            this.server = server;
        }

        static string UserId
        {
            // Empty until the manager has created its user.
            get { return PlayerPrefs.GetString("LEADERBOARDS_USER_ID", ""); }
        }

        static Sprite[] Sprites(int n)
        {
            // Textureless sprites used only for comparison by reference.
            return Enumerable.Range(0, n).Select(i => Sprite.Create(null, default, default)).ToArray();
        }

        static readonly Sprite[] Cars = Sprites(3);
        static readonly Color Gold = new Color(1, 0.8f, 0);

        LeaderboardsProtocol Manager(string salt = LeaderboardServerFixture.Salt, string host = null)
        {
            // The manager stays inactive until the host, salt and tier definitions are set, so its
            // startup uses them.
            var m = Make<LeaderboardsManager>(active: false);
            Set(Set(m, "hostname", host ?? server.Host), "secureSalt", salt);
            // Three tiers, with only Gold using the gold colour and each tier taking the car
            // sprite of its index.
            var tiers = new[] { "Bronze", "Silver", "Gold" }.Select((n, i) => new TierDefinition { tierName = n, tierColor = i == 2 ? Gold : Color.white, carSprite = Cars[i] });
            Set(m, "leaderboardDefinitions", new List<LeaderboardDefinition> { new LeaderboardDefinition { tiers = tiers.ToList() } });
            m.gameObject.SetActive(true);
            return (LeaderboardsProtocol)Get(m, "protocol");
        }

        static ChangeNamePopup Popup(out InputField field, out GameObject loading)
        {
            var popup = Make<ChangeNamePopup>(active: false);
            // The out parameters are assigned inside the Set calls, and the loading screen starts
            // hidden.
            Set(Set(popup, "inputField", field = Make<InputField>()), "loadingScreen", loading = new GameObject("Loading"));
            loading.SetActive(false);
            popup.gameObject.SetActive(true);
            return popup;
        }

        /// <summary>
        /// Filtering runs first, so the click sends or rejects the filtered text.
        /// </summary>
        static void Type(ChangeNamePopup popup, InputField field, string text)
        {
            field.text = text;
            popup.OnInputFieldValueChanged();
            popup.OnButtonChangeNameClicked();
        }

        static LeaderboardInfo Join(LeaderboardsProtocol protocol)
        {
            LeaderboardResponse<LeaderboardInfo> joined = null;
            protocol.JoinLeaderboard(UserId, "daily", r => joined = r);
            Wait.Until(() => joined != null);
            Assert.True(joined.isSuccess);
            return joined.value;
        }

        [Fact]
        public void Protocol_SignedRequestsOneAtATimeParsedIntoLeaderboardInfo()
        {
            var protocol = Manager();
            // The manager creates the user asynchronously, so the test waits until its id is
            // stored.
            Wait.Until(() => UserId.Length > 0);
            string name = LeaderboardsManager.LeaderboardUserManager.GetPlayerName();
            LeaderboardInfo info = Join(protocol);
            Assert.Equal(("daily", false), (info.type, info.isClaimed));
            Assert.StartsWith("daily-", info.leaderboardID);
            // The time left is counted in seconds and must lie within one day.
            Assert.InRange(info.GetLeaderboardTimeLeft(), 1, 86400);
            Assert.Contains(info.entries, e => e.id == UserId && e.name == name && e.score == 0);
            var got = new List<LeaderboardResponse<LeaderboardInfo>>();
            // a callback that throws does not stop the queue
            protocol.ReportScore(info.leaderboardID, UserId, 40, r => { got.Add(r); throw new InvalidOperationException("callback"); });
            protocol.ReportScore(info.leaderboardID, UserId, 70, got.Add);
            protocol.ReadLeaderboard(UserId, info.leaderboardID, got.Add);
            Wait.Until(() => got.Count == 3);
            Assert.All(got, r => Assert.Equal((true, ResponseStatus.OK), (r.isSuccess, r.responseStatus)));
            // Scores arrive as 40, then 70, and the read sees 70, so the requests ran one after
            // another in call order.
            Assert.Equal(new[] { 40, 70, 70 }, got.Select(r => r.value.entries.Single(e => e.id == UserId).score));
        }

        // Each refusal keeps its status; a wrong salt is NOT_LEGIT and no answer at all is ERROR.
        [Fact]
        public void Protocol_ResponseStatusMapping()
        {
            var protocol = Manager();
            Wait.Until(() => UserId.Length > 0);
            var wrongSalt = Manager("wrong-salt");
            // Nothing answers on port 1, so the status maps to ERROR.
            var noServer = Manager(host: "http://127.0.0.1:1");
            var seen = new Dictionary<string, string>();
            // Each callback stores the success flag and status under its key, and the test waits
            // for all eight keys.
            Action<LeaderboardResponse<T>> Keep<T>(string key)
            {
                return r => seen[key] = r.isSuccess + " " + r.responseStatus;
            }
            wrongSalt.UpdateUser(UserId, "Bob", Keep<bool>("salt"));
            noServer.UpdateUser(UserId, "Bob", Keep<bool>("none"));
            // The manager has already created this user, so creating it again is refused.
            protocol.CreateUser(UserId, "Bob", Keep<bool>("exists"));
            protocol.UpdateUser("nobody", "Bob", Keep<bool>("unknown"));
            protocol.JoinLeaderboard(UserId, "monthly", Keep<LeaderboardInfo>("monthly"));
            protocol.ReadLeaderboard(UserId, "daily-0", Keep<LeaderboardInfo>("read"));
            protocol.ReportScore("daily-0", UserId, 5, Keep<LeaderboardInfo>("report"));
            // Claiming a weekly board right after joining it is refused as NOT_CLAIM.
            protocol.JoinLeaderboard(UserId, "weekly", r => protocol.ClaimReward(r.value.leaderboardID, UserId, Keep<bool>("claim")));
            Wait.Until(() => seen.Count == 8);
            Assert.Equal("False NOT_LEGIT", seen["salt"]);
            Assert.Equal("False ERROR", seen["none"]);
            Assert.Equal("False USER_ALREADY_EXISTS", seen["exists"]);
            Assert.Equal("False ERROR", seen["unknown"]);
            Assert.Equal("False LEADERBOARD_NOT_FOUND", seen["monthly"]);
            Assert.Equal("False LEADERBOARD_NOT_FOUND", seen["read"]);
            Assert.Equal("False LEADERBOARD_NOT_FOUND", seen["report"]);
            Assert.Equal("False NOT_CLAIM", seen["claim"]);
        }

        [Fact]
        public void ChangeName_SendsFilteredNameAndClosesOnSuccess()
        {
            var protocol = Manager();
            Wait.Until(() => UserId.Length > 0);
            var popup = Popup(out InputField field, out GameObject loading);
            Assert.Equal(LeaderboardsManager.LeaderboardUserManager.GetPlayerName(), field.text);
            // Commas, colons and the exclamation mark are dropped, and spaces stay.
            Type(popup, field, "Neo, the: One!");
            Assert.Equal("Neo the One", field.text);
            // Loading shows while the request runs, and a successful reply closes the popup and
            // hides it.
            Assert.True(loading.activeInHierarchy);
            Wait.Until(() => !popup.gameObject.activeInHierarchy);
            Assert.False(loading.activeInHierarchy);
            Assert.Equal("Neo the One", LeaderboardsManager.LeaderboardUserManager.GetPlayerName());
            Assert.Contains(Join(protocol).entries, e => e.id == UserId && e.name == "Neo the One");
        }

        // Only letters, digits and " -|*^@&" stay; 3 to 16 of them are sent; a refused change shows NO_CONNECTION;
        // an error text shown is never sent.
        [Fact]
        public void ChangeName_FiltersCharactersChecksLengthAndReportsFailure()
        {
            Manager("wrong-salt");
            var popup = Popup(out InputField field, out GameObject loading);
            string stored = field.text;
            // The é is also dropped, since the filter keeps only the listed characters.
            field.text = "a,b:c;d!e?f.g\u00e9-h|i*j^k@l&m 9";
            popup.OnInputFieldValueChanged();
            Assert.Equal("abcdefg-h|i*j^k@l&m 9", field.text);
            // "A,l:" filters to two characters and the other has 17. Both give INVALID_NAME and no
            // request is sent.
            foreach (string tooShortOrLong in new[] { "A,l:", "0123456789abcdefg" })
            {
                Type(popup, field, tooShortOrLong);
                Assert.Equal("INVALID_NAME", field.text);
                Assert.False(loading.activeInHierarchy);
                // Clicking again while the error text is shown sends nothing.
                popup.OnButtonChangeNameClicked();
                Assert.False(loading.activeInHierarchy);
            }
            // Three and sixteen characters are both accepted. The wrong salt makes the reply fail,
            // which shows NO_CONNECTION and keeps the popup open.
            foreach (string valid in new[] { "Bob", "0123456789abcdef" })
            {
                Type(popup, field, valid);
                Assert.True(loading.activeInHierarchy);
                Wait.Until(() => field.text == "NO_CONNECTION");
                Assert.False(loading.activeInHierarchy);
                Assert.True(popup.gameObject.activeInHierarchy);
                popup.OnButtonChangeNameClicked();
                Assert.Equal("INVALID_NAME", field.text);
                Assert.False(loading.activeInHierarchy);
            }
            // Refused changes leave the stored name as it was.
            Assert.Equal(stored, LeaderboardsManager.LeaderboardUserManager.GetPlayerName());
        }

        [Fact]
        public void TierPanel_ShowsTierIconsSelectionAndTierInfo()
        {
            Manager();
            // The current tier is index 1, Silver.
            PlayerPrefs.SetInt("LEADERBOARD_CURRENT_TIER", 1);
            var rewards = Make<RewardManager>(active: false);
            // Tier t pays 1000 × t for places 1 to 3 and 500 for places 4 to 10, so Gold shows 3
            // 000.
            Set(rewards, "tierRewards", Enumerable.Range(1, 3).Select(t => new TierRewards { rewards = new List<TierReward> { new TierReward { minPlace = 1, maxPlace = 3, cash = 1000 * t }, new TierReward { minPlace = 4, maxPlace = 10, cash = 500 } } }).ToList());
            rewards.gameObject.SetActive(true);
            var info = Make<TierInfoVisualManager>();
            GameObject check = new GameObject(), done = new GameObject(), grid = new GameObject();
            Set(Set(Set(info, "checkmark", check), "completed", done), "tierGrid", grid);
            Set(Set(Set(info, "tierTitle", Make<Text>()), "tierTitleStars", new[] { Make<Image>() }), "car", Make<Image>());
            var rows = Enumerable.Range(0, 2).Select(i => Set(Set(Make<TierRewardElement>(), "places", Make<Text>()), "reward", Make<Text>())).ToList();
            Set(info, "tierRewards", rows);
            var panel = Make<LeaderboardEntriesTierPanel>();
            var tiers = Enumerable.Range(0, 3).Select(i => new GameObject("Tier", typeof(RectTransform)).AddComponent<Image>()).ToArray();
            for (int i = 0; i < 3; i++)
            {
                tiers[i].transform.position = new Vector3(100 * i, 5, 0);
            }
            Sprite[] on = Sprites(3), off = Sprites(3);
            var icons = Enumerable.Range(0, 3).Select(i => Make<Image>()).ToArray();
            var selection = new GameObject("Selection", typeof(RectTransform)).transform;
            var board = Make<LeaderboardVisualManager>();
            Set(Set(Set(panel, "tiers", tiers), "tierIcons", icons), "selection", selection);
            Set(Set(Set(Set(panel, "tierActiveSprites", on), "tierInActiveSprites", off), "leaderboardsScreen", board), "tiersScreen", info);
            panel.RefreshVisuals();
            // Tiers up to the current one use the active sprite, and the tier above it uses the
            // inactive one.
            Assert.Equal(new[] { on[0], on[1], off[2] }, icons.Select(i => i.sprite));
            // The selection starts on the current tier's position.
            Assert.Equal(tiers[1].transform.position, selection.position);
            // Choosing a tier other than the current one opens the tier info for it and hides the
            // board.
            panel.ButtonTier(2);
            Assert.True(info.gameObject.activeInHierarchy && !board.gameObject.activeInHierarchy);
            var title = (Text)Get(info, "tierTitle");
            Assert.Equal(("Gold", Gold, Gold, Cars[2]), (title.text, title.color, ((Image[])Get(info, "tierTitleStars"))[0].color, ((Image)Get(info, "car")).sprite));
            // For a tier above the current one, the reward grid shows and neither mark does.
            Assert.True(grid.activeInHierarchy && !check.activeInHierarchy && !done.activeInHierarchy);
            // The reward text separates thousands with a space.
            Assert.Equal(("1-3 PLACES", "+    &    3 000"), (((Text)Get(rows[0], "places")).text, ((Text)Get(rows[0], "reward")).text));
            Assert.Equal("4-10 PLACES", ((Text)Get(rows[1], "places")).text);
            Assert.Equal(tiers[2].transform.position, selection.position);
            panel.ButtonTier(0);
            Assert.Equal("Bronze", title.text);
            // For a tier below the current one, the grid hides and both the checkmark and
            // completed show.
            Assert.True(!grid.activeInHierarchy && check.activeInHierarchy && done.activeInHierarchy);
            // Choosing the current tier returns to the board.
            panel.ButtonTier(1);
            Assert.True(board.gameObject.activeInHierarchy && !info.gameObject.activeInHierarchy);
        }
    }
}
