/*
 * Runs integration tests of the PlayFab-backed daily and weekly leaderboards and the UI that shows
 * them. Scores come from Fresh, a rising process-wide counter, so each test's scores sit above
 * every entry written before. Seed posts rival scores from throwaway accounts before the tested
 * player logs in. Rankings assembles the manager, its adapter, PrefabReferences and
 * PlayFabManager, and tests then use Wait.Until, which steps the engine in real time while answers
 * arrive on other threads. Helpers build RankingEntryItem rows and a seven-row screen, read
 * private text and colour fields by reflection, and check ranks, highlights, screen state, rival
 * choice and the debug panel.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using R = CustomRankingManager.RankingType;

namespace Tests
{
    internal static class Wait
    {
        // Engine frames until done, for up to 5 s of real time (network answers arrive on other threads).
        public static void Until(Func<bool> done)
        {
            // Checks done, then steps one frame and sleeps 1 ms between checks. The closing assert
            // re-checks done, so a timeout fails the test with "timed out" instead of returning
            // silently.
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 5000)
            {
                EngineHost.Step();
                Thread.Sleep(1);
            }
            Assert.True(done(), "timed out");
        }
    }

    public class RankingTests : EngineTest
    {
        /// <summary>
        /// Given to every screen and mini ranking as normalColor and highlightedColor. The local
        /// player's row is expected in Hi and all other rows in Lo.
        /// </summary>
        static readonly Color Lo = new Color(0.5f, 0.5f, 0.5f), Hi = new Color(1, 1, 0);
        /// <summary>
        /// Static and never reset, so values keep rising across all tests run in one process.
        /// </summary>
        static int top = 1000000;

        // A score above every earlier one on the process-wide PlayFab boards.
        static int Fresh()
        {
            // The first call returns 1001000 and the next 1002000. The 1000 step leaves room for
            // values such as mine - 500 or rival + 1 that must fall between two fresh scores.
            return top += 1000;
        }

        // Other players of the title, each with its score on both boards; the reset ends their session.
        static void Seed(params int[] scores)
        {
            SeedOn(new[] { "Weekly Rankings", "Daily Rankings" }, scores);
        }

        static void SeedOn(string[] boards, int[] scores)
        {
            foreach (int score in scores)
            {
                // A new GUID as CustomId, with CreateAccount set, makes a fresh account for each
                // score. No callbacks are passed, so a failed login or update is not noticed here.
                PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = Guid.NewGuid().ToString(), CreateAccount = true }, null, null);
                // Three frames let the login finish before the statistics update is sent under
                // that account.
                Frames(3);
                var stats = boards.Select(n => new StatisticUpdate { StatisticName = n, Value = score });
                PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = stats.ToList() }, null, null);
            }
            EngineHost.Reset();
        }

        static CustomRankingManager Rankings()
        {
            // Made inactive so the adapter field is set before the manager wakes. Tests then wait
            // for the boards without calling LogIn themselves.
            var crm = Make<CustomRankingManager>(active: false);
            Set(crm, "customRankingAdapter", crm.gameObject.AddComponent<CustomRankingAdapter>()).gameObject.SetActive(true);
            Make<PrefabReferences>().CustomRankingManager = crm;
            // PlayFabManager is also made inactive so titleId is set before it wakes.
            Set(Make<PlayFabManager>(active: false), "titleId", "T").gameObject.SetActive(true);
            return crm;
        }

        static bool Loaded(CustomRankingManager crm)
        {
            return crm.AreLeaderboardsLoaded(R.Daily) && crm.AreLeaderboardsLoaded(R.Weekly);
        }

        static void Report(CustomRankingManager crm, int score)
        {
            // Waits for loading first, then waits until the player's own entry shows exactly the
            // new score and both boards are loaded again.
            Wait.Until(() => Loaded(crm));
            crm.ReportScore(score);
            Wait.Until(() => crm.GetMyLeaderboardEntry()?.StatValue == score && Loaded(crm));
        }

        static RankingEntryItem Item(Transform parent = null)
        {
            // Made inactive so the three Text fields are assigned before the item wakes.
            var item = Make<RankingEntryItem>("Item", false, parent);
            foreach (string f in new[] { "positionText", "nickText", "scoreText" })
            {
                Set(item, f, Make<Text>(f, true, item.transform));
            }
            item.gameObject.SetActive(true);
            return item;
        }

        static string Row(RankingEntryItem item)
        {
            // nickText is not read. The expected rows show the name inside scoreText, in a size
            // tag ahead of the score.
            return ((Text)Get(item, "positionText")).text + " " + ((Text)Get(item, "scoreText")).text;
        }

        static Color Tint(RankingEntryItem item)
        {
            return ((Text)Get(item, "scoreText")).color;
        }

        static RankingEntryItemsManager Screen(R type)
        {
            var m = Make<RankingEntryItemsManager>(active: false);
            Set(m, "rankingType", type);
            // Seven rows, made as children of the manager.
            Set(m, "rankingEntryItems", Enumerable.Range(0, 7).Select(i => Item(m.transform)).ToArray());
            foreach (string f in new[] { "itemToTurnOffWhenLowPosition", "itemToTurnOnWhenLowPosition", "contentScreen", "loadingScreen", "errorScreen" })
            {
                // Plain GameObjects whose active state the tests read with Shows.
                Set(m, f, new GameObject(f));
            }
            // Set returns its target, so the colours are set and the manager is then woken last.
            Set(Set(m, "normalColor", Lo), "highlightedColor", Hi).gameObject.SetActive(true);
            return m;
        }

        static bool Shows(Component c, string field)
        {
            return ((GameObject)Get(c, field)).activeInHierarchy;
        }

        static RankingEntryItem[] Items(RankingEntryItemsManager m)
        {
            return (RankingEntryItem[])Get(m, "rankingEntryItems");
        }

        MiniRankingManager Mini()
        {
            // The ScoreCounter exists because tests set ScoreCounter.Instance.CurrentScore. A null
            // game mode allows the mini ranking to show, as RivalRule checks.
            Make<ScoreCounter>();
            GameplayManager.CurrentGameMode = null;
            return Set(Set(Make<MiniRankingManager>(), "normalColor", Lo), "highlightedColor", Hi);
        }

        [Fact]
        public void PlayFabRankings_LoginLoadsBoardsAndReportPicksPlayerAndRival()
        {
            Seed(Fresh());
            var crm = Rankings();
            Wait.Until(() => Loaded(crm));
            string nick = crm.GetLeaderboardPlayerName();
            // The generated nick is "Driver" followed by four digits.
            Assert.Matches("^Driver[0-9]{4}$", nick);
            int score = Fresh();
            Report(crm, score);
            foreach (R type in new[] { R.Daily, R.Weekly })
            {
                var first = crm.GetTopLeaderboard(type)[0];
                // Position is zero-based: the top entry, the player with the fresh score, has
                // Position 0.
                Assert.Equal((CustomRankingManager.PlayFabID, nick, score, 0), (first.PlayFabId, first.DisplayName, first.StatValue, first.Position));
                Assert.Contains(crm.GetAroundLeaderboard(type), e => e.PlayFabId == CustomRankingManager.PlayFabID);
            }
            Assert.Equal(nick, crm.GetMyLeaderboardEntry().DisplayName);
            Assert.NotEqual(CustomRankingManager.PlayFabID, crm.GetOpponentLeaderboardEntry().PlayFabId);

            // a refresh whose board requests fail does not block the next one
            PlayFabClientAPI.Offline = true;
            crm.RefreshLeaderboards();
            Frames(3);
            PlayFabClientAPI.Offline = false;
            Assert.False(Loaded(crm));
            crm.RefreshLeaderboards();
            Wait.Until(() => Loaded(crm));
        }

        [Fact]
        public void Nickname_GeneratedOnceAndKeptOnLaterLogins()
        {
            var crm = Rankings();
            Wait.Until(() => Loaded(crm));
            string nick = crm.GetLeaderboardPlayerName();
            string id = CustomRankingManager.PlayFabID;
            // A second login after loading keeps the same id and name. Eight frames are given for
            // it to finish.
            crm.LogIn();
            Frames(8);
            Assert.Equal(nick, crm.GetLeaderboardPlayerName());
            Assert.Equal(id, CustomRankingManager.PlayFabID);
            Assert.Equal(nick, crm.GetMyLeaderboardEntry().DisplayName);
        }

        [Fact]
        public void RankingScreen_LoadsThenShowsTopSevenWithPlayerHighlighted()
        {
            Seed(Fresh());
            var crm = Rankings();
            var screen = Screen(R.Weekly);
            Assert.True(Shows(screen, "loadingScreen"));
            int score = Fresh();
            Report(crm, score);
            // Two frames let the screen redraw after the report.
            Frames(2);
            Assert.True(Shows(screen, "contentScreen") && !Shows(screen, "loadingScreen") && !Shows(screen, "errorScreen"));
            // At rank 1 the screen is in top-seven mode, so itemToTurnOffWhenLowPosition stays on.
            Assert.True(Shows(screen, "itemToTurnOffWhenLowPosition") && !Shows(screen, "itemToTurnOnWhenLowPosition"));
            var items = Items(screen);
            Assert.Equal("1. <size=85>" + crm.GetLeaderboardPlayerName() + "</size> " + score, Row(items[0]));
            Assert.Equal(Hi, Tint(items[0]));
            // Rank 2 is the seeded rival with score - 1000 and an empty name, since seeded
            // accounts set no display name.
            Assert.Equal("2. <size=85></size> " + (score - 1000), Row(items[1]));
            Assert.Equal(Lo, Tint(items[1]));
        }

        // Rank 7 is the first rank shown as top three plus the player's neighbours; rank 6 is still top seven.
        [Fact]
        public void RankingScreen_TopThreePlusAroundFromRankSeven()
        {
            int mine = Fresh(), below = mine - 500;
            int[] above = Enumerable.Range(0, 6).Select(i => Fresh()).ToArray();
            // Six higher scores plus one 500 below mine put the player at rank 7 and the lower
            // seed at rank 8.
            Seed(above.Append(below).ToArray());
            var crm = Rankings();
            var screen = Screen(R.Daily);
            var items = Items(screen);
            Report(crm, mine);
            Frames(2);
            Assert.True(Shows(screen, "itemToTurnOnWhenLowPosition") && !Shows(screen, "itemToTurnOffWhenLowPosition"));
            string[] rows = items.Select(Row).ToArray();
            // Rows 0 to 2 show ranks 1 to 3, and rows 4 to 6 show ranks 6 to 8 around the player.
            // Row 3 is not checked here.
            Assert.Equal(new[] { "1.", "2.", "3.", "6.", "7.", "8." }, new[] { 0, 1, 2, 4, 5, 6 }.Select(i => rows[i].Split(' ')[0]));
            Assert.EndsWith("</size> " + mine, rows[5]);
            Assert.Equal(new[] { Lo, Lo, Lo, Lo, Hi, Lo }, new[] { 0, 1, 2, 4, 5, 6 }.Select(i => Tint(items[i])));
            // above[0] is the lowest of the six, so beating it by 1 lifts the player to rank 6 and
            // back to top-seven mode, with row 3 now rank 4.
            Report(crm, above[0] + 1);
            Frames(2);
            Assert.True(Shows(screen, "itemToTurnOffWhenLowPosition") && !Shows(screen, "itemToTurnOnWhenLowPosition"));
            Assert.StartsWith("6. <size=85>", Row(items[5]));
            Assert.Equal(Hi, Tint(items[5]));
            Assert.StartsWith("4. ", Row(items[3]));
        }

        // One loading period gives one error check 3 s after it began: a refresh neither restarts nor stacks it.
        [Fact]
        public void RankingScreen_ErrorThreeSecondsAfterLoadingBegan()
        {
            // Only the manager is made, so no PlayFabManager or adapter exists and the boards
            // never load.
            Make<PrefabReferences>().CustomRankingManager = Make<CustomRankingManager>();
            var screen = Screen(R.Daily);
            EngineHost.Advance(2f);
            // Trace: loading began when the screen woke at 0 s. This refresh at 2 s does not move
            // the check, so at 2.9 s it is still loading and at 3.1 s the error shows. The second
            // refresh at 3.1 s starts a new period, so the error is still loading at 5.6 s and
            // shows at 6.2 s.
            CustomRankingManager.OnReportScoreFailed();
            EngineHost.Advance(0.9f);
            Assert.True(Shows(screen, "loadingScreen"));
            EngineHost.Advance(0.2f);
            Assert.True(Shows(screen, "errorScreen") && !Shows(screen, "loadingScreen"));
            CustomRankingManager.OnReportScoreFailed();
            Assert.True(Shows(screen, "loadingScreen") && !Shows(screen, "errorScreen"));
            EngineHost.Advance(2.5f);
            Assert.True(Shows(screen, "loadingScreen"));
            EngineHost.Advance(0.6f);
            Assert.True(Shows(screen, "errorScreen"));
        }

        [Fact]
        public void MiniRanking_BeatenRivalSwapsRanksAfterSession()
        {
            int mine = Fresh(), rival = Fresh();
            Seed(rival);
            var crm = Rankings();
            var mini = Mini();
            // Created before the player's score is reported, so the first SetLeaderboard leaves
            // both rows blank.
            mini.CreateLeaderboard();
            RankingEntryItem first = Item(), second = Item();
            Report(crm, mine);
            mini.SetLeaderboard(first, second, true);
            Assert.Equal((" ", " "), (Row(first), Row(second)));
            string me = "<size=85>" + crm.GetLeaderboardPlayerName() + "</size> ";
            mini.CreateLeaderboard();
            mini.SetLeaderboard(first, second, false);
            // Rival ranks 1 and the player ranks 2 with the reported score, highlighted. Row order
            // follows the item arguments, not the rank.
            Assert.Equal(("1. <size=85></size> " + rival, "2. " + me + mine), (Row(first), Row(second)));
            Assert.Equal((Lo, Hi), (Tint(first), Tint(second)));
            // Current score rival + 1 beats the rival, and the swap request shows the player as 1
            // with the current score.
            ScoreCounter.Instance.CurrentScore = rival + 1;
            Assert.True(mini.IsBeatedOpponent());
            mini.SetLeaderboard(first, second, true, true);
            Assert.Equal(("2. <size=85></size> " + rival, "1. " + me + (rival + 1)), (Row(first), Row(second)));
            Assert.Equal((Lo, Hi), (Tint(first), Tint(second)));
        }

        // The rival is the entry above the player, or the one below when the player leads the board.
        [Fact]
        public void MiniRanking_RivalRule()
        {
            int below = Fresh(), mine = Fresh(), above = Fresh();
            Seed(above, below);
            var crm = Rankings();
            var mini = Mini();
            Report(crm, mine);
            // The player, between the two seeds, gets the entry above as rival.
            Assert.Equal(above, crm.GetOpponentLeaderboardEntry().StatValue);
            // A new fresh score makes the player lead, so the rival becomes the entry just below,
            // at Position 1.
            Report(crm, Fresh());
            Assert.Equal(0, crm.GetMyLeaderboardEntry().Position);
            Assert.Equal((1, above), (crm.GetOpponentLeaderboardEntry().Position, crm.GetOpponentLeaderboardEntry().StatValue));
            GameplayManager.CurrentGameMode = new GameModeInfo(GameMode.Level);
            // A Level game mode hides the mini ranking, and a null mode allows it.
            Assert.False(mini.CanShowLeaderboard());
            GameplayManager.CurrentGameMode = null;
            Assert.True(mini.CanShowLeaderboard());
        }

        // Ranks swap only when a player below the rival passes him and the caller asks for it.
        [Fact]
        public void MiniRanking_NoSwapUnlessPassedFromBelow()
        {
            int mine = Fresh(), rival = Fresh();
            Seed(rival);
            var crm = Rankings();
            var mini = Mini();
            RankingEntryItem first = Item(), second = Item();
            Report(crm, mine);
            mini.CreateLeaderboard();
            // A current score below the player's own record does not beat the rival. Ranks stay 1
            // and 2, and the player's row keeps the stored score.
            ScoreCounter.Instance.CurrentScore = mine - 1;
            Assert.False(mini.IsBeatedOpponent());
            mini.SetLeaderboard(first, second, true, true);
            Assert.Equal(("1.", "2.", mine.ToString()), (Row(first).Split(' ')[0], Row(second).Split(' ')[0], Row(second).Split(' ').Last()));
            ScoreCounter.Instance.CurrentScore = rival + 1;
            // Beating the rival without asking for a swap leaves the ranks as they were.
            mini.SetLeaderboard(first, second, true, false);
            Assert.Equal(("1.", "2."), (Row(first).Split(' ')[0], Row(second).Split(' ')[0]));
            Report(crm, Fresh());
            mini.CreateLeaderboard();
            // The player now leads and has no rival above, so even top + 1 does not count as
            // beating the opponent, and the player's row comes first.
            ScoreCounter.Instance.CurrentScore = top + 1;
            Assert.False(mini.IsBeatedOpponent());
            mini.SetLeaderboard(first, second, false);
            Assert.Equal((Hi, Lo), (Tint(first), Tint(second)));
            Assert.StartsWith("1. <size=85>Driver", Row(first));
        }

        [Fact]
        public void DebugPanel_ReportsTypedScoreRenamesAndListsWeeklyBoard()
        {
            int value = Fresh();
            // Seeded on Daily only, so the Weekly list checked at the end starts with the player.
            SeedOn(new[] { "Daily Rankings" }, new[] { value + 500 });
            var crm = Rankings();
            var debug = Make<DebugCustomRankingManager>(active: false);
            Set(debug, "customRankingAdapter", crm.GetComponent<CustomRankingAdapter>());
            Set(debug, "playFabManager", PlayFabManager.Instance);
            Text list = Make<Text>(), status = Make<Text>();
            InputField score = Make<InputField>(), name = Make<InputField>();
            Set(Set(debug, "rankingText", list), "playfabStatusText", status);
            Set(Set(debug, "scoreInputField", score), "playerDisplayNameInputField", name);
            debug.gameObject.SetActive(true);
            Wait.Until(() => Loaded(crm));
            // The status text reports the login once loading is done.
            Assert.Equal("Logged: True", status.text);
            score.text = value.ToString();
            name.text = "Dbg" + value;
            // Sends the typed score and sets the typed display name, then four frames pass before
            // the refresh.
            debug.ReportDebugRecord();
            debug.SetPlayerDisplayName();
            Frames(4);
            debug.RefreshRankings();
            Wait.Until(() => list.text.Length > 0);
            // The list prints zero-based positions as "position. name - score", one entry per
            // line.
            Assert.StartsWith("0. Dbg" + value + " - " + value + "\n", list.text);
        }
    }
}
