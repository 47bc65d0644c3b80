// Stand-in for the Facebook SDK: the signed-in user's access token.
namespace Facebook.Unity
{
	public class AccessToken
	{
		internal AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		// Null while nobody is signed in.
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }
	}
}
