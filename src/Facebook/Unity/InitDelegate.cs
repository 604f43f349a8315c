namespace Facebook.Unity
{
    /// <summary>
    /// Delegate for the facebook initialization callback.
    /// </summary>
    public delegate void InitDelegate();
}
