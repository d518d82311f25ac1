/// <summary>
/// An action that lasts a known time; instant actions last 0 seconds and act on their first step.
/// </summary>
public abstract class CCFiniteTimeAction : CCAction
{
	protected float m_Duration;
	private bool m_IsDone;

	public float Duration
	{
		get { return m_Duration; }
	}

	public override bool IsDone
	{
		get { return m_IsDone; }
	}

	public override void StartWithTarget(UnityEngine.GameObject target)
	{
		base.StartWithTarget(target);
		m_IsDone = false;
	}

	public override void Step(float dt)
	{
		Update(1f);
		m_IsDone = true;
	}
}
