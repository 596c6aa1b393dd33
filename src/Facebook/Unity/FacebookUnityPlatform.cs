namespace Facebook.Unity
{
    /// <summary>
    /// Represents the Facebook Unity SDK platform.
    /// </summary>
    internal enum FacebookUnityPlatform
    {
        /// <summary>
        /// Unknown platform.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Android platform.
        /// </summary>
        Android = 1,

        /// <summary>
        /// iOS platform.
        /// </summary>
        IOS = 2,

        /// <summary>
        /// Facebook WebGL (Canvas) platform.
        /// </summary>
        WebGL = 3,

        /// <summary>
        /// Unity Web Player platform.
        /// </summary>
        WebPlayer = 4,
    }
}
