using UnityEngine;

/// <summary>
/// Quadratic Bezier curve: from the start through the pull of a control point to the end.
/// </summary>
public class Bezier3
{
	private Vector3 m_Start;
	private Vector3 m_Control;
	private Vector3 m_End;

	public void Set(Vector3 start, Vector3 control, Vector3 end)
	{
		m_Start = start;
		m_Control = control;
		m_End = end;
	}

	/// <summary>
	/// The point at t (0 the start, 1 the end).
	/// </summary>
	public Vector3 GetVec3(float t)
	{
		float u = 1f - t;
		return u * u * m_Start + 2f * u * t * m_Control + t * t * m_End;
	}

	/// <summary>
	/// Draws the curve in the editor view, as line pieces.
	/// </summary>
	public void OnDrawGizmos()
	{
		const int pieces = 20;
		Vector3 previous = m_Start;
		for (int i = 1; i <= pieces; i++)
		{
			Vector3 point = GetVec3(i / (float)pieces);
			Debug.DrawLine(previous, point);
			previous = point;
		}
	}
}
