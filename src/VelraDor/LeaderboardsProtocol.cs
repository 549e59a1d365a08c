/*
 * Declares the calls a client makes to the custom leaderboards server. Each call takes a callback
 * instead of returning a result, and the answer is handed over only when Update is called later.
 */
using System;

namespace VelraDor
{
    /// <summary>
    /// The custom leaderboards server calls; each answer reaches its callback from Update.
    /// </summary>
    public abstract class LeaderboardsProtocol
    {
        public abstract void Init(HttpExecutor httpExecutor, string hostname, string secureSalt);
        /// <summary>
        /// Must be called again and again, for example once per frame, for pending answers to reach
        /// their callbacks.
        /// </summary>
        public abstract void Update();
        public abstract void ReportScore(string leaderboardId, string userID, int score, Action<LeaderboardResponse<LeaderboardInfo>> callback);
        public abstract void JoinLeaderboard(string userId, string leaderboardType, Action<LeaderboardResponse<LeaderboardInfo>> callback);
        public abstract void ReadLeaderboard(string userId, string leaderboardId, Action<LeaderboardResponse<LeaderboardInfo>> callback);
        public abstract void UpdateUser(string userID, string newName, Action<LeaderboardResponse<bool>> callback);
        public abstract void ClaimReward(string leaderboardId, string userID, Action<LeaderboardResponse<bool>> callback);
        public abstract void CreateUser(string userID, string name, Action<LeaderboardResponse<bool>> callback);
    }
}
