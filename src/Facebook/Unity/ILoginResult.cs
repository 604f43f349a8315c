namespace Facebook.Unity
{
    /// <summary>
    /// Result container for log in flows including standard and group log ins.
    /// </summary>
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// Gets the <see cref="Facebook.Unity.AccessToken"/>.
        /// </summary>
        /// <value>The access token.</value>
        AccessToken AccessToken { get; }
    }
}
