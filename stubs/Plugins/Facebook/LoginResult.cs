// Stands in for the Facebook SDK's login answer: with no sign-in service here it is always cancelled, with an error and no token.
namespace Facebook.Unity
{
	internal class LoginResult : ILoginResult
	{
		public string Error { get { return "Facebook sign-in is not available here"; } }
		public bool Cancelled { get { return true; } }
		public AccessToken AccessToken { get { return null; } }
	}
}
