namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Timespans for leaderboard data.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Load leaderboard data for the current day.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Load leaderboard data for the current week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Load all time leaderboard data.
        /// </summary>
        AllTime = 3
    }
}
