namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Capture mode the recorder is using.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Unknown or undefined capture mode
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The recorder is capturing to a file on the device.
        /// </summary>
        File = 0,

        /// <summary>
        /// The recorder is capturing into a video stream.
        /// </summary>
        Stream = 1
    }
}
