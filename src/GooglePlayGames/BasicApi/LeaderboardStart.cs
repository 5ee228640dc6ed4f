namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Options for selecting initial leaderboard scores to load.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Top scores in the leaderboard.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Scores centered on the signed in player.
        /// </summary>
        PlayerCentered = 2
    }
}
