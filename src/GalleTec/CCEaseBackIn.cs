/// <summary>
/// Pulls back a little before moving to the end.
/// </summary>
public class CCEaseBackIn : CCActionEase
{
	public static new CCEaseBackIn Create(CCActionInterval action)
	{
		return Init(new CCEaseBackIn(), action);
	}

	protected override float Ease(float t)
	{
		const float overshoot = 1.70158f;
		return t * t * ((overshoot + 1f) * t - overshoot);
	}
}
