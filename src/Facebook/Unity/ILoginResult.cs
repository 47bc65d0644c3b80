namespace Facebook.Unity {
    /// <summary>
    /// Login result.
    /// </summary>
    public interface ILoginResult : IResult {
      /// <summary>
      /// Gets the access token.
      /// This is non-<c>null</c> only if the user is logged in with the
      /// requested scopes.
      /// </summary>
      /// <value>The access token.</value>
      AccessToken AccessToken {
        // Read-only. Check for null before use, because the token is absent unless the requested
        // scopes were granted.
        get;
      }
    }
}
