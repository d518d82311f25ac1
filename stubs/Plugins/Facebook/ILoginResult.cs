// Stands in for the Facebook SDK's Facebook.Unity.ILoginResult: a login answer.
namespace Facebook.Unity
{
	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}
}
