// Stands in for the NeatPlug Twitter plug-in's TwitterUserInfo: a user's details as the plug-in reports them.
public class TwitterUserInfo
{
	public string id;
	public string screenName;
}
