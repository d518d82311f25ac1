using UnityEngine;

/// <summary>
/// Cubic Bezier curve: from the start, pulled by two control points, to the end.
/// </summary>
public class Bezier4
{
	private Vector3 m_Start;
	private Vector3 m_Control1;
	private Vector3 m_Control2;
	private Vector3 m_End;

	public void Set(Vector3 start, Vector3 control1, Vector3 control2, Vector3 end)
	{
		m_Start = start;
		m_Control1 = control1;
		m_Control2 = control2;
		m_End = end;
	}

	/// <summary>
	/// The point at t (0 the start, 1 the end).
	/// </summary>
	public Vector3 GetVec3(float t)
	{
		float u = 1f - t;
		return u * u * u * m_Start + 3f * u * u * t * m_Control1 + 3f * u * t * t * m_Control2 + t * t * t * m_End;
	}
}
