using System.Collections.Generic;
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

	/// <summary>
	/// The given actions without the null ones, for the actions that run others (sequence, spawn).
	/// </summary>
	protected static CCFiniteTimeAction[] NonNullActions(CCFiniteTimeAction[] actions)
	{
		List<CCFiniteTimeAction> list = new List<CCFiniteTimeAction>();
		foreach (CCFiniteTimeAction item in actions)
		{
			if (item != null)
				list.Add(item);
		}
		return list.ToArray();
	}
}
