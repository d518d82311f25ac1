using UnityEngine;

/// <summary>
/// Scales an object to a local scale. A single number or a Vector2 sets x and y and keeps z.
/// Without an object of its own it scales the object the action runs on.
/// </summary>
public class CCScaleTo : CCActionInterval
{
	private GameObject m_Object;
	private Vector3 m_Scale;
	private bool m_KeepZ;
	private Vector3 m_StartScale;
	private Vector3 m_EndScale;

	public static CCScaleTo Create(GameObject obj, float duration, Vector3 scale)
	{
		return Init(obj, duration, scale, false);
	}

	public static CCScaleTo Create(GameObject obj, float duration, Vector2 scale)
	{
		return Init(obj, duration, scale, true);
	}

	public static CCScaleTo Create(GameObject obj, float duration, float scale)
	{
		return Init(obj, duration, new Vector3(scale, scale, 0f), true);
	}

	public static CCScaleTo create(float duration, float x, float y, float z)
	{
		return Init(null, duration, new Vector3(x, y, z), false);
	}

	public static CCScaleTo create(GameObject obj, float duration, float x, float y, float z)
	{
		return Init(obj, duration, new Vector3(x, y, z), false);
	}

	static CCScaleTo Init(GameObject obj, float duration, Vector3 scale, bool keepZ)
	{
		CCScaleTo action = new CCScaleTo();
		action.m_Object = obj;
		action.m_Duration = duration;
		action.m_Scale = scale;
		action.m_KeepZ = keepZ;
		return action;
	}

	Transform ScaledTransform
	{
		get { return (m_Object != null ? m_Object : m_Target).transform; }
	}

	public override void StartWithTarget(GameObject target)
	{
		base.StartWithTarget(target);
		m_StartScale = ScaledTransform.localScale;
		m_EndScale = m_Scale;
		if (m_KeepZ)
			m_EndScale.z = m_StartScale.z;
	}

	public override void Update(float t)
	{
		ScaledTransform.localScale = m_StartScale + (m_EndScale - m_StartScale) * t;
	}
}
