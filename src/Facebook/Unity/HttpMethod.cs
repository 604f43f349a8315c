namespace Facebook.Unity
{
    /// <summary>
    /// Enumeration of http methods to be used in a Graph API request.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// Http GET.
        /// </summary>
        GET,

        /// <summary>
        /// Http POST.
        /// </summary>
        POST,

        /// <summary>
        /// Http DELETE.
        /// </summary>
        DELETE
    }
}
