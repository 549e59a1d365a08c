using System;
using System.Collections.Generic;

namespace VelraDor
{
    /// <summary>
    /// One leaderboard as the server sent it; the time left counts down from when it was received.
    /// </summary>
    public class LeaderboardInfo
    {
        public List<LeaderboardEntry> entries;
        public string type;
        public bool isClaimed;
        public string leaderboardID;

        private int timeLeft;
        private DateTime timeLeftReceived;

        public void SetLeaderboardTimeLeft(int seconds)
        {
            timeLeft = seconds;
            timeLeftReceived = DateTime.UtcNow;
        }

        /// <summary>
        /// Seconds until the leaderboard ends, never below 0.
        /// </summary>
        public long GetLeaderboardTimeLeft()
        {
            long left = timeLeft - (long)(DateTime.UtcNow - timeLeftReceived).TotalSeconds;
            return Math.Max(left, 0);
        }
    }
}
