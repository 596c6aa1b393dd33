namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// Interface for the mobile callback handler (on Android and iOS platforms).
    /// </summary>
    internal interface IMobileFacebookCallbackHandler :
        IFacebookCallbackHandler
    {
        /// <summary>
        /// Mobile-only completions, each receiving a message string, added to the shared handler's
        /// callbacks.
        /// </summary>
        void OnAppInviteComplete(string message);

        void OnFetchDeferredAppLinkComplete(string message);

        void OnRefreshCurrentAccessTokenComplete(string message);
    }
}
