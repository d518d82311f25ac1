/// <summary>
/// Overshoots the end a little and settles back.
/// </summary>
public class CCEaseBackOut : CCActionEase
{
	public static new CCEaseBackOut Create(CCActionInterval action)
	{
		return Init(new CCEaseBackOut(), action);
	}

	protected override float Ease(float t)
	{
		const float overshoot = 1.70158f;
		t = t - 1f;
		return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
	}
}
