namespace Facebook.Unity
{
    /// <summary>
    /// Delegate for Facebook result callbacks.
    /// </summary>
    /// <typeparam name="T">
    /// Type of result contained in the callback.
    /// </typeparam>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
