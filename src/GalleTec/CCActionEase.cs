using UnityEngine;

/// <summary>
/// Runs an interval action through an easing curve; this base leaves the pace as it is.
/// </summary>
public class CCActionEase : CCActionInterval
{
	protected CCActionInterval m_Inner;

	public static CCActionEase Create(CCActionInterval action)
	{
		return Init(new CCActionEase(), action);
	}

	protected static T Init<T>(T ease, CCActionInterval action) where T : CCActionEase
	{
		ease.m_Inner = action;
		ease.m_Duration = action.Duration;
		return ease;
	}

	public override void StartWithTarget(GameObject target)
	{
		base.StartWithTarget(target);
		m_Inner.StartWithTarget(target);
	}

	public override void Update(float t)
	{
		m_Inner.Update(t >= 1f ? 1f : Ease(t));
	}

	protected virtual float Ease(float t)
	{
		return t;
	}
}
