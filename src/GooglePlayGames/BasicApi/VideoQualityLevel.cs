namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The video quality level the recorder is using.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Unknown quality level.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The recorder is going to use a video quality level of 480p.
        /// </summary>
        SD = 0,

        /// <summary>
        /// The recorder is going to use a video quality level of 720p.
        /// </summary>
        HD = 1,

        /// <summary>
        /// The recorder is going to use a level of 1080p.
        /// </summary>
        XHD = 2,

        /// <summary>
        /// The recorder is going to use Full1080p.
        /// </summary>
        FullHD = 3
    }
}
