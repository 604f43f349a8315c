namespace Facebook.Unity
{
    /// <summary>
    ///  Enumeration of modes for the Share Dialog.
    /// </summary>
    public enum ShareDialogMode
    {
        /// <summary>
        /// Automatically choose which sharing method to use.
        /// </summary>
        AUTOMATIC,

        /// <summary>
        /// Use the native dialog if possible.
        /// </summary>
        NATIVE,

        /// <summary>
        /// Use the web dialog.
        /// </summary>
        WEB,

        /// <summary>
        /// Use the feed dialog.
        /// </summary>
        FEED
    }
}
