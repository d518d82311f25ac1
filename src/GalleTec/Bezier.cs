using UnityEngine;

/// <summary>
/// Cubic Bezier curve given by four points (the ski jump's flight).
/// </summary>
public class Bezier
{
	private Bezier4 m_Curve = new Bezier4();

	public void Set(Vector3 start, Vector3 control1, Vector3 control2, Vector3 end)
	{
		m_Curve.Set(start, control1, control2, end);
	}

	/// <summary>
	/// The point at t (0 the start, 1 the end).
	/// </summary>
	public Vector3 GetPointAtTime(float t)
	{
		return m_Curve.GetVec3(t);
	}
}
