// Stand-in for the Facebook SDK for Unity (a sign-in service, not part of this project): the access
// token of the logged-in stand-in user (FB.LogInWithReadPermissions sets it, FB.LogOut clears it).
namespace Facebook.Unity
{
	public class AccessToken
	{
		internal AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }
	}
}
