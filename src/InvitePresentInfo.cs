/// <summary>
/// A component whose Play method takes no arguments and has an empty body.
/// </summary>
public class InvitePresentInfo : MonoBehaviourObject 
{
	public void Play() 
	{
	}
}
