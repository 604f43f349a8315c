using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Basic result container for many SDK interactions.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        string Error { get; }

        /// <summary>
        /// Gets the result dictionary.
        /// </summary>
        /// <value>The result dictionary.</value>
        IDictionary<string, object> ResultDictionary { get; }

        /// <summary>
        /// Gets the raw result.
        /// </summary>
        /// <value>The raw result.</value>
        string RawResult { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is cancelled.
        /// </summary>
        /// <value>
        /// <c>true</c> if the user cancelled a log in or a dialog; otherwise, <c>false</c>.
        /// </value>
        bool Cancelled { get; }
    }
}
