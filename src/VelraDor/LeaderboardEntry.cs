namespace VelraDor
{
    /// <summary>
    /// One row of a leaderboard: the player's name, score and user id.
    /// </summary>
    public class LeaderboardEntry
    {
        public string name;
        public int score;
        public string id;

        public LeaderboardEntry(string name, int score, string id)
        {
            this.name = name;
            this.score = score;
            this.id = id;
        }
    }
}
