namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The state of the recorder overlay
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// Unknown overlay state
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The overlay is shown allowing the user to configure capture mode.
        /// </summary>
        Shown = 1,

        /// <summary>
        /// Recording has started.
        /// </summary>
        Started = 2,

        /// <summary>
        /// Recording has stopped.
        /// </summary>
        Stopped = 3,

        /// <summary>
        /// The overlay is dismissed.
        /// </summary>
        Dismissed = 4
    }
}
