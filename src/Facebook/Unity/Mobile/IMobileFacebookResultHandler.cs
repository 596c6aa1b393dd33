namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// Interface for the mobile result handler (on Android and iOS platforms).
    /// </summary>
    internal interface IMobileFacebookResultHandler
        : IFacebookResultHandler
    {
        /// <summary>
        /// Mirrors the callback handler's three completions but takes a ResultContainer instead of
        /// a raw string.
        /// </summary>
        void OnAppInviteComplete(ResultContainer resultContainer);

        void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);

        void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
    }
}
