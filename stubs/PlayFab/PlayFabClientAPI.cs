// PlayFab stand-in: the client API over a small in-memory title (players, display names, statistics boards).
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    /// <summary>
    /// The title lives as long as the process. The login session lives as long as the engine run: after
    /// EngineHost.Reset the client is logged out and undelivered callbacks are dropped. Answers are worked
    /// out when the call is made and delivered one or two frames later by a hidden pump object, never
    /// inside the call.
    /// </summary>
    public static class PlayFabClientAPI
    {
        public delegate void ProcessApiCallback<in TResult>(TResult result);

        private class Player
        {
            public string PlayFabId;
            public string DisplayName;
        }

        private class Score
        {
            public Player Player;
            public int Value;
            public long Order;
        }

        private static Dictionary<string, Player> playersByCustomId = new Dictionary<string, Player>();
        private static Dictionary<string, List<Score>> statistics = new Dictionary<string, List<Score>>();
        private static long scoreOrder;
        private static Player session;

        private static PlayFabCallbackPump pump;
        // Calls made before this frame's pump ran wait in pending; the pump delivers ready, then moves pending on.
        private static Queue<Action> ready = new Queue<Action>();
        private static List<Action> pending = new List<Action>();

        /// <summary>
        /// Set by a test, until the engine reset: every call but login fails as with no network.
        /// </summary>
        public static bool Offline;

        public static bool IsClientLoggedIn()
        {
            DropSessionIfEngineReset();
            return session != null;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, ProcessApiCallback<LoginResult> resultCallback, ErrorCallback errorCallback)
        {
            Player player;
            if (!playersByCustomId.TryGetValue(request.CustomId, out player))
            {
                if (request.CreateAccount != true)
                {
                    Fail(PlayFabErrorCode.AccountNotFound, "User not found", errorCallback);
                    return;
                }

                player = new Player { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
                playersByCustomId.Add(request.CustomId, player);
            }

            // As in the SDK, the client counts as logged in once the answer arrives.
            Later(() =>
            {
                session = player;
                if (resultCallback != null)
                {
                    resultCallback(new LoginResult { PlayFabId = player.PlayFabId });
                }
            });
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, ProcessApiCallback<GetAccountInfoResult> resultCallback, ErrorCallback errorCallback)
        {
            if (CheckLoggedIn(errorCallback))
            {
                Succeed(new GetAccountInfoResult { AccountInfo = new UserAccountInfo { PlayFabId = session.PlayFabId } }, resultCallback);
            }
        }

        /// <summary>
        /// Display names are unique in the title: a name another player holds answers NameNotAvailable.
        /// </summary>
        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, ProcessApiCallback<UpdateUserTitleDisplayNameResult> resultCallback, ErrorCallback errorCallback)
        {
            if (!CheckLoggedIn(errorCallback))
            {
                return;
            }

            if (playersByCustomId.Values.Any(p => p != session && p.DisplayName == request.DisplayName))
            {
                Fail(PlayFabErrorCode.NameNotAvailable, "Name not available", errorCallback);
                return;
            }

            session.DisplayName = request.DisplayName;
            Succeed(new UpdateUserTitleDisplayNameResult(), resultCallback);
        }

        /// <summary>
        /// A later value replaces the earlier one.
        /// </summary>
        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, ProcessApiCallback<UpdatePlayerStatisticsResult> resultCallback, ErrorCallback errorCallback)
        {
            if (!CheckLoggedIn(errorCallback))
            {
                return;
            }

            foreach (StatisticUpdate update in request.Statistics)
            {
                List<Score> scores;
                if (!statistics.TryGetValue(update.StatisticName, out scores))
                {
                    scores = new List<Score>();
                    statistics.Add(update.StatisticName, scores);
                }

                Score score = scores.Find(s => s.Player == session);
                if (score == null)
                {
                    score = new Score { Player = session };
                    scores.Add(score);
                }

                score.Value = update.Value;
                score.Order = ++scoreOrder;
            }

            Succeed(new UpdatePlayerStatisticsResult(), resultCallback);
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, ProcessApiCallback<GetLeaderboardResult> resultCallback, ErrorCallback errorCallback)
        {
            if (!CheckLoggedIn(errorCallback))
            {
                return;
            }

            List<Score> board = Board(request.StatisticName);
            int end = Math.Min(board.Count, request.StartPosition + (request.MaxResultsCount ?? 10));
            Succeed(new GetLeaderboardResult { Leaderboard = Entries(board, request.StartPosition, end) }, resultCallback);
        }

        /// <summary>
        /// Centres MaxResultsCount entries on the player, shifted to stay inside the board. A player with no
        /// value yet is listed last with 0, so CustomRankingManager still finds him and the rival above him.
        /// </summary>
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, ProcessApiCallback<GetLeaderboardAroundPlayerResult> resultCallback, ErrorCallback errorCallback)
        {
            if (!CheckLoggedIn(errorCallback))
            {
                return;
            }

            List<Score> board = Board(request.StatisticName);
            int me = board.FindIndex(s => s.Player == session);
            if (me < 0)
            {
                board.Add(new Score { Player = session });
                me = board.Count - 1;
            }

            int count = Math.Min(request.MaxResultsCount ?? 10, board.Count);
            int start = Math.Clamp(me - count / 2, 0, board.Count - count);
            Succeed(new GetLeaderboardAroundPlayerResult { Leaderboard = Entries(board, start, start + count) }, resultCallback);
        }

        /// <summary>
        /// The stand-in title has no cloud functions.
        /// </summary>
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, ProcessApiCallback<ExecuteCloudScriptResult> resultCallback, ErrorCallback errorCallback)
        {
            if (CheckLoggedIn(errorCallback))
            {
                Fail(PlayFabErrorCode.CloudScriptNotFound, "No cloud function named " + request.FunctionName, errorCallback);
            }
        }

        internal static void DeliverCallbacks()
        {
            while (ready.Count > 0)
            {
                ready.Dequeue()();
            }

            foreach (Action callback in pending)
            {
                ready.Enqueue(callback);
            }
            pending.Clear();
        }

        private static List<Score> Board(string statisticName)
        {
            List<Score> scores;
            if (!statistics.TryGetValue(statisticName, out scores))
            {
                return new List<Score>();
            }

            // Ties go to whoever reached the value first.
            return scores.OrderByDescending(s => s.Value).ThenBy(s => s.Order).ToList();
        }

        private static List<PlayerLeaderboardEntry> Entries(List<Score> board, int start, int end)
        {
            List<PlayerLeaderboardEntry> entries = new List<PlayerLeaderboardEntry>();
            for (int i = start; i < end; i++)
            {
                entries.Add(new PlayerLeaderboardEntry
                {
                    PlayFabId = board[i].Player.PlayFabId,
                    DisplayName = board[i].Player.DisplayName,
                    StatValue = board[i].Value,
                    Position = i
                });
            }
            return entries;
        }

        private static bool CheckLoggedIn(ErrorCallback errorCallback)
        {
            if (Offline)
            {
                Fail(PlayFabErrorCode.ConnectionError, "No network", errorCallback);
                return false;
            }
            if (IsClientLoggedIn())
            {
                return true;
            }

            Fail(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method", errorCallback);
            return false;
        }

        private static void Succeed<T>(T result, ProcessApiCallback<T> resultCallback)
        {
            Later(() =>
            {
                if (resultCallback != null)
                {
                    resultCallback(result);
                }
            });
        }

        private static void Fail(PlayFabErrorCode code, string message, ErrorCallback errorCallback)
        {
            PlayFabError error = new PlayFabError { Error = code, ErrorMessage = message };
            Later(() =>
            {
                if (errorCallback != null)
                {
                    errorCallback(error);
                }
            });
        }

        private static void Later(Action callback)
        {
            DropSessionIfEngineReset();
            if (pump == null)
            {
                pump = new GameObject("PlayFabCallbackPump").AddComponent<PlayFabCallbackPump>();
            }
            pending.Add(callback);
        }

        /// <summary>
        /// A pump that was created and is now destroyed (engine fake-null) means the engine was reset.
        /// </summary>
        private static void DropSessionIfEngineReset()
        {
            if ((object)pump != null && pump == null)
            {
                pump = null;
                session = null;
                Offline = false;
                ready.Clear();
                pending.Clear();
            }
        }
    }

    /// <summary>
    /// Hidden object that delivers the queued answers from its Update.
    /// </summary>
    internal class PlayFabCallbackPump : MonoBehaviour
    {
        private void Update()
        {
            PlayFabClientAPI.DeliverCallbacks();
        }
    }
}
