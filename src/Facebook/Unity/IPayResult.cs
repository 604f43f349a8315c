namespace Facebook.Unity
{
    /// <summary>
    /// Result container for purchase flows.
    /// </summary>
    public interface IPayResult : IResult
    {
        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>The error code.</value>
        long ErrorCode { get; }
    }
}
