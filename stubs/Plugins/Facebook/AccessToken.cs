// Stands in for the Facebook SDK's Facebook.Unity.AccessToken: the signed-in user's token; there is none here.
namespace Facebook.Unity
{
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get { return null; } }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
	}
}
