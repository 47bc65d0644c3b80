namespace Facebook.Unity
{
    /// <summary>
    /// Supported share dialog modes.
    /// </summary>
    public enum ShareDialogMode
    {
        /// <summary>
        /// The mode is determined automatically using the best option available.
        /// </summary>
        AUTOMATIC = 0,

        /// <summary>
        /// The native dialog is displayed, if available.
        /// This dialog can share to stories and use system credentials if they are available.
        /// An app cannot request additional permissions if this mode is used.
        /// </summary>
        NATIVE = 1,

        /// <summary>
        /// The web dialog, will only use browser or webview. It will not share to stories and will not use system credentials.
        /// </summary>
        WEB = 2,

        /// <summary>
        /// Specification only.
        /// </summary>
        FEED = 3,
    }
}
