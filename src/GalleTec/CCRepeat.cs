/*
 * Runs the inner action times times back to back. The total duration is times × its duration, and
 * the inner action is restarted between runs.
 */
using UnityEngine;

/// <summary>
/// Runs its action the given number of times.
/// </summary>
public class CCRepeat : CCActionInterval
{
	private CCFiniteTimeAction m_Action;
	private int m_Times;
	private int m_Count;

	public static CCRepeat Create(CCFiniteTimeAction action, int times)
	{
		CCRepeat repeat = new CCRepeat();
		repeat.m_Action = action;
		repeat.m_Times = times;
		repeat.m_Duration = action.Duration * times;
		return repeat;
	}

	public override bool IsDone
	{
		get { return m_Count >= m_Times; }
	}

	public override void StartWithTarget(GameObject target)
	{
		base.StartWithTarget(target);
		m_Count = 0;
		m_Action.StartWithTarget(target);
	}

	public override void Update(float t)
	{
		// With times 3 and t 0.5, done is 1.5: the first run finishes with Update(1), the action
		// restarts, and the second run gets 0.5. A t of 1 or more finishes every remaining run.
		float done = Mathf.Clamp01(t) * m_Times;
		while (m_Count < m_Times && (t >= 1f || done >= m_Count + 1))
		{
			m_Action.Update(1f);
			m_Count++;
			if (m_Count < m_Times)
				m_Action.StartWithTarget(m_Target);
		}
		if (m_Count < m_Times)
			m_Action.Update(done - m_Count);
	}
}
