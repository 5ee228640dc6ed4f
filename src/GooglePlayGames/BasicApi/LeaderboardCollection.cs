namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Collection types for leaderboard data.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Load scores from all players on the leaderboard that match the requested filters.
        /// </summary>
        Public = 1,

        /// <summary>
        /// Load leaderboard scores for friends that match the requested filters.
        /// </summary>
        Social = 2
    }
}
