namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Gravity for popups. These roughly correspond to the gravity flags used on
    /// Android.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Gravity for popups at the top of the screen (i.e. gravity = top)
        /// </summary>
        TOP = 48,

        /// <summary>
        /// Gravity for popups at the bottom of the screen (i.e. gravity = bottom)
        /// </summary>
        BOTTOM = 80,

        /// <summary>
        /// Gravity for popups at the left of the screen (i.e. gravity = left)
        /// </summary>
        LEFT = 3,

        /// <summary>
        /// Gravity for popups at the right of the screen (i.e. gravity = right)
        /// </summary>
        RIGHT = 5,

        /// <summary>
        /// Gravity for popups centered horizontally (i.e. gravity = centerhorizontal)
        /// </summary>
        CENTER_HORIZONTAL = 1
    }
}
