namespace VelraDor
{
    /// <summary>
    /// An unclaimed reward of a finished leaderboard (only named by LeaderboardsPendingRewardsManager).
    /// </summary>
    public class PendingReward
    {
    }
}
