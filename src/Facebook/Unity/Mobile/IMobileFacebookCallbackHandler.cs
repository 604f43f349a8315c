namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// Facebook callback handler.
    /// </summary>
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        /// <summary>
        /// Called when app invite completes.
        /// </summary>
        /// <param name="message">Message.</param>
        void OnAppInviteComplete(string message);

        /// <summary>
        /// Called when fetching the deferred app link has completed.
        /// </summary>
        /// <param name="message">Message.</param>
        void OnFetchDeferredAppLinkComplete(string message);

        /// <summary>
        /// Called when refreshing the current access token completes.
        /// </summary>
        /// <param name="message">Message.</param>
        void OnRefreshCurrentAccessTokenComplete(string message);
    }
}
