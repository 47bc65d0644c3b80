namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// Facebook mobile result handler.
    /// </summary>
    internal interface IMobileFacebookResultHandler : IFacebookResultHandler
    {
        /// <summary>
        /// Raises the refresh current access token complete event.
        /// </summary>
        /// <param name="resultContainer">Result container.</param>
        void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);

        /// <summary>
        /// Raises the app invite complete event.
        /// </summary>
        /// <param name="resultContainer">Result container.</param>
        void OnAppInviteComplete(ResultContainer resultContainer);

        /// <summary>
        /// This is the same event as the string overload on the callback handler, but it receives a
        /// ResultContainer instead of the message.
        /// </summary>
        void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);
    }
}
