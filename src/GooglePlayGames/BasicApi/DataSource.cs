namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// ReadCacheOrNetwork is 0, so an unset DataSource means cache-first reads.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// The data source indicating that local data has priority 
        /// (at the cost of freshness).
        /// </summary>
        ReadCacheOrNetwork = 0,
        /// <summary>
        /// The data source indicationg that fresh data is returned (at the 
        /// cost of availibility)
        /// </summary>
        ReadNetworkOnly = 1
    }
}
