namespace Facebook.Unity
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Result container for Graph API requests.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets result as a list of dictionaries.
        /// </summary>
        /// <value>
        /// The result list or <c>null</c> if the API returns data in other formats
        /// (e.g. GET PICTURE).
        /// </value>
        IList<object> ResultList { get; }

        /// <summary>
        /// Gets the texture for a picture query.
        /// </summary>
        /// <value>The texture.</value>
        Texture2D Texture { get; }
    }
}
