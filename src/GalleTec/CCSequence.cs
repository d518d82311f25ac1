using UnityEngine;

/// <summary>
/// Runs its actions one after another.
/// </summary>
public class CCSequence : CCActionInterval
{
	private CCFiniteTimeAction[] m_Actions;
	private int m_Current;
	private bool m_CurrentStarted;

	public static CCSequence Create(params CCFiniteTimeAction[] actions)
	{
		CCSequence action = new CCSequence();
		action.m_Actions = NonNullActions(actions);
		foreach (CCFiniteTimeAction item in action.m_Actions)
			action.m_Duration += item.Duration;
		return action;
	}

	public override bool IsDone
	{
		get { return m_Current >= m_Actions.Length; }
	}

	public override void StartWithTarget(GameObject target)
	{
		base.StartWithTarget(target);
		m_Current = 0;
		m_CurrentStarted = false;
	}

	/// <summary>
	/// Brings every action that ends by progress t to its end, in order, and sets the running one to its own share.
	/// </summary>
	public override void Update(float t)
	{
		float time = Mathf.Clamp01(t) * m_Duration;
		float start = 0f;
		for (int i = 0; i < m_Current; i++)
			start += m_Actions[i].Duration;

		while (m_Current < m_Actions.Length)
		{
			CCFiniteTimeAction action = m_Actions[m_Current];
			if (!m_CurrentStarted)
			{
				action.StartWithTarget(m_Target);
				m_CurrentStarted = true;
			}

			float end = start + action.Duration;
			bool reached = t >= 1f || time >= end;
			if (!reached)
			{
				action.Update(action.Duration > 0f ? (time - start) / action.Duration : 1f);
				return;
			}

			action.Update(1f);
			m_Current++;
			m_CurrentStarted = false;
			start = end;
		}
	}
}
