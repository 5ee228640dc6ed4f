namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Types of data sources for operations like loading an achievement or leaderboard.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read data from the on device storage, falling back to the network if not available
        /// locally.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Ignore locally stored data and fetch the latest data from the network. This requires a
        /// network connection to work and will be slower than reading from the cache. It will
        /// update the cache before returning the data.
        /// </summary>
        ReadNetworkOnly
    }
}
