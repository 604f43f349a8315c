namespace Facebook.Unity
{
    /// <summary>
    /// Enumeration of platforms on which Unity runs.
    /// </summary>
    internal enum FacebookUnityPlatform
    {
        /// <summary>
        /// Unknown is 0, so a default-initialised field reads as Unknown.
        /// </summary>
        Unknown = 0,
        Android = 1,
        IOS = 2,
        WebGL = 3,
        WebPlayer = 4
    }
}
