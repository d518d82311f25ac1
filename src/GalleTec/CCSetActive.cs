using UnityEngine;

/// <summary>
/// Shows or hides an object at once.
/// </summary>
public class CCSetActive : CCFiniteTimeAction
{
	private GameObject m_Object;
	private bool m_Active;

	public static CCSetActive Create(GameObject obj, bool active)
	{
		CCSetActive action = new CCSetActive();
		action.m_Object = obj;
		action.m_Active = active;
		return action;
	}

	public override void Update(float t)
	{
		m_Object.SetActive(m_Active);
	}
}
