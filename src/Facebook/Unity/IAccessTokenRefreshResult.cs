namespace Facebook.Unity
{
    /// <summary>
    /// Result of a current access token refresh.
    /// </summary>
    public interface IAccessTokenRefreshResult : IResult
    {
        /// <summary>
        /// Gets the access token.
        /// This is non-<c>null</c> only if the user is logged in with the
        /// requested scopes.
        /// </summary>
        AccessToken AccessToken { get; }
    }
}
