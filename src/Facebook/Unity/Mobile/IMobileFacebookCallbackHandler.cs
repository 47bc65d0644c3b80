namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// Facebook mobile callback interface.
    /// </summary>
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        /// <summary>
        /// Raises the refresh current access token complete event.
        /// </summary>
        /// <param name="message">Message.</param>
        void OnRefreshCurrentAccessTokenComplete(string message);

        /// <summary>
        /// Raises the app invite complete event.
        /// </summary>
        /// <param name="message">Message.</param>
        void OnAppInviteComplete(string message);

        /// <summary>
        /// Like the other members here, this takes the raw message string. The result handler gets
        /// a ResultContainer for the same event.
        /// </summary>
        void OnFetchDeferredAppLinkComplete(string message);
    }
}
