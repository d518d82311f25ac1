/*
 * Starts all non-null actions together and maps the shared progress onto each one's own duration.
 * Each action is finished exactly once, with Update(1), when its time is reached.
 */
using UnityEngine;

/// <summary>
/// Runs its actions at the same time; it lasts as long as the longest.
/// </summary>
public class CCSpawn : CCActionInterval
{
	private CCFiniteTimeAction[] m_Actions;
	private bool[] m_Finished;

	public static CCSpawn Create(params CCFiniteTimeAction[] actions)
	{
		CCSpawn action = new CCSpawn();
		action.m_Actions = NonNullActions(actions);
		foreach (CCFiniteTimeAction item in action.m_Actions)
			action.m_Duration = Mathf.Max(action.m_Duration, item.Duration);
		return action;
	}

	public override void StartWithTarget(GameObject target)
	{
		base.StartWithTarget(target);
		m_Finished = new bool[m_Actions.Length];
		foreach (CCFiniteTimeAction action in m_Actions)
			action.StartWithTarget(target);
	}

	public override void Update(float t)
	{
		// With durations 2 and 4, the spawn lasts 4. At t 0.5, time is 2: the first action gets
		// Update(1) and is marked finished, and the second gets 0.5.
		float time = t * m_Duration;
		for (int i = 0; i < m_Actions.Length; i++)
		{
			if (m_Finished[i])
				continue;

			CCFiniteTimeAction action = m_Actions[i];
			// A zero-duration action finishes on the first update, so the division below never
			// runs with a zero duration.
			if (t >= 1f || time >= action.Duration)
			{
				action.Update(1f);
				m_Finished[i] = true;
			}
			else
			{
				action.Update(time / action.Duration);
			}
		}
	}
}
