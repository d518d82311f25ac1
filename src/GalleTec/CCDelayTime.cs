/// <summary>
/// Waits the given seconds (inside a sequence).
/// </summary>
public class CCDelayTime : CCActionInterval
{
	public static CCDelayTime Create(float duration)
	{
		CCDelayTime action = new CCDelayTime();
		action.m_Duration = duration;
		return action;
	}

	public override void Update(float t)
	{
	}
}
