namespace Facebook.Unity
{
    /// <summary>
    /// Result container for access token refreshes.
    /// </summary>
    public interface IAccessTokenRefreshResult : IResult
    {
        /// <summary>
        /// Gets the access token.
        /// </summary>
        /// <value>The refreshed access token.</value>
        AccessToken AccessToken { get; }
    }
}
