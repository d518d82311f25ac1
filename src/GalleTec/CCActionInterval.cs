using UnityEngine;

/// <summary>
/// An action spread over its duration: each step passes the elapsed share of it to Update.
/// </summary>
public abstract class CCActionInterval : CCFiniteTimeAction
{
	protected float m_Elapsed;

	public override bool IsDone
	{
		get { return m_Elapsed >= m_Duration; }
	}

	public override void StartWithTarget(GameObject target)
	{
		base.StartWithTarget(target);
		m_Elapsed = 0f;
	}

	public override void Step(float dt)
	{
		m_Elapsed += dt;
		Update(m_Duration > 0f ? Mathf.Clamp01(m_Elapsed / m_Duration) : 1f);
	}
}
