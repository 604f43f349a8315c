namespace Facebook.Unity
{
    /// <summary>
    /// OpenGraph action types.
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// Declaration order sets the values: SEND 0, ASKFOR 1, TURN 2.
        /// </summary>
        SEND,

        ASKFOR,

        TURN
    }
}
