/*
 * Leaderboard contracts are split by role. A provider hands out one data container per daily or
 * weekly type, and the container gives entries, time left, load state and change subscriptions. A
 * refresher initializes, reports scores and refreshes. Separate interfaces supply pending rewards
 * and the player and opponent entries.
 */
using System;
using System.Collections.Generic;

namespace VelraDor
{
    public interface LeaderboardDataContainer
    {
        long GetLeaderboardTimeLeft();
        bool AreLeaderboardsLoaded();
        List<LeaderboardEntry> GetLeaderboardEntries();
        void RegisterToDataChange(Action action);
        void UnregisterFromDataChange(Action action);
    }

    public enum LeaderboardType
    {
        daily = 0,
        weekly = 1
    }

    public interface LeaderboardsDataContainerProvider
    {
        LeaderboardDataContainer GetLeaderboardDataContainer(LeaderboardType leaderboardType);
        bool DoesIDBelongsToPlayer(string id);
    }

    public interface LeaderboardsPendingRewardsManager
    {
        List<PendingReward> GetPendingRewards();
    }

    public interface LeaderboardsRefresher
    {
        void Initialize();
        bool IsError();
        void ReportScore(int score);
        void RefreshLeaderboard();
    }

    public interface MiniLeaderboardsDataProvider
    {
        LeaderboardEntry GetPlayerLeaderboardEntry();
        LeaderboardEntry GetOpponentLeaderboardEntry();
    }

    public enum ResponseStatus
    {
        /// <summary>
        /// OK is 0 and every listed error code lies from 11 to 16.
        /// </summary>
        OK = 0,
        ERROR = 11,
        NOT_LEGIT = 12,
        DATA_RESPONSE_REQUEST_FAIL = 13,
        NOT_CLAIM = 14,
        USER_ALREADY_EXISTS = 15,
        LEADERBOARD_NOT_FOUND = 16
    }
}
