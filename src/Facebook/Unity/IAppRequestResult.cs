namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Result container for app request dialogs.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets request ID.
        /// </summary>
        /// <value>The requestId.</value>
        string RequestID { get; }

        /// <summary>
        /// Gets To.
        /// </summary>
        /// <value>The to.</value>
        IEnumerable<string> To { get; }
    }
}
