// Stands in for the NeatPlug Twitter plug-in's TwitterTimelineStatus: one status of a user's timeline.
public class TwitterTimelineStatus
{
	public string id;
	public string dateCreated;
	public string text;
}
