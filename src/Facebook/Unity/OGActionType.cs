namespace Facebook.Unity
{
    /// <summary>
    /// The type of the Open Graph action.
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// Specification only.
        /// </summary>
        SEND,

        /// <summary>
        /// Specification only.
        /// </summary>
        ASKFOR,

        /// <summary>
        /// Specification only.
        /// </summary>
        TURN
    }
}
