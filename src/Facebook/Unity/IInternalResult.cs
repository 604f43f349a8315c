namespace Facebook.Unity
{
    /// <summary>
    /// Internal interface for supplementing the <see cref="Facebook.Unity.IResult"/> interface.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        /// <summary>
        /// Gets the callback identifier.
        /// </summary>
        /// <value>The callback identifier.</value>
        string CallbackId { get; }
    }
}
