namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// This matches IMobileFacebookCallbackHandler with the same three events, but each takes a
    /// ResultContainer instead of the raw message string.
    /// </summary>
    internal interface IMobileFacebookResultHandler : IFacebookResultHandler
    {
        /// <summary>
        /// Called when app invite completes.
        /// </summary>
        /// <param name="resultContainer">Result container.</param>
        void OnAppInviteComplete(ResultContainer resultContainer);

        /// <summary>
        /// Called when fetching the deferred app link is complete.
        /// </summary>
        /// <param name="resultContainer">Result container.</param>
        void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);

        /// <summary>
        /// Called when a refresh to the current access token is completed.
        /// </summary>
        /// <param name="resultContainer">Result container.</param>
        void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
    }
}
