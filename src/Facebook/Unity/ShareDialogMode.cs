namespace Facebook.Unity
{
    /// <summary>
    /// The share dialog mode to be used by the share dialog.
    /// </summary>
    public enum ShareDialogMode
    {
        /// <summary>
        /// Automatic, let the SDK select the best option.
        /// </summary>
        AUTOMATIC,

        /// <summary>
        /// Native share dialog.
        /// </summary>
        NATIVE,

        /// <summary>
        /// Web share dialog.
        /// </summary>
        WEB,

        /// <summary>
        /// Feed share dialog.
        /// </summary>
        FEED,
    }
}
