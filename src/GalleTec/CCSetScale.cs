using UnityEngine;

/// <summary>
/// Sets an object's local scale at once.
/// </summary>
public class CCSetScale : CCFiniteTimeAction
{
	private GameObject m_Object;
	private Vector3 m_Scale;

	public static CCSetScale Create(GameObject obj, Vector3 scale)
	{
		CCSetScale action = new CCSetScale();
		action.m_Object = obj;
		action.m_Scale = scale;
		return action;
	}

	public override void Update(float t)
	{
		m_Object.transform.localScale = m_Scale;
	}
}
