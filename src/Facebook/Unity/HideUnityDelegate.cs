namespace Facebook.Unity
{
    /// <summary>
    /// Callback for when unity has been hidden.
    /// </summary>
    /// <param name="isUnityShown"> True if Unity is being paused and not active, otherwise False.</param>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
