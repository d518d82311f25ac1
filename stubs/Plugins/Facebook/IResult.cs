// Stands in for the Facebook SDK's Facebook.Unity.IResult: the common part of an answer.
namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
	}
}
