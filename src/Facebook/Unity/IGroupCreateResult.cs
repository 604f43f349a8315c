namespace Facebook.Unity
{
    /// <summary>
    /// Result container for group create dialogs.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets group identifier.
        /// </summary>
        /// <value>The group identifier.</value>
        string GroupId { get; }
    }
}
