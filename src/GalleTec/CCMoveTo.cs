/*
 * Describes a move to a position and, when started, records the moved transform's position in the
 * chosen space together with the end position. Each Update then places the transform on the
 * straight line between them by progress t. EndPosition is virtual so a derived action can work
 * out the end from the start.
 */
using UnityEngine;

/// <summary>
/// Moves an object to a position (local or world). Given a Vector2 the object keeps its z.
/// Without an object of its own it moves the object the action runs on.
/// </summary>
public class CCMoveTo : CCActionInterval
{
	protected GameObject m_Object;
	protected Vector3 m_Position;
	protected bool m_KeepZ;
	protected CCCoordinate m_Coordinate;
	protected Vector3 m_StartPosition;
	protected Vector3 m_EndPosition;

	public static CCMoveTo Create(float duration, Vector3 position, CCCoordinate coordinate = CCCoordinate.Local)
	{
		return Create(null, duration, position, coordinate);
	}

	public static CCMoveTo Create(GameObject obj, float duration, Vector3 position, CCCoordinate coordinate = CCCoordinate.Local)
	{
		return Init(new CCMoveTo(), obj, duration, position, false, coordinate);
	}

	public static CCMoveTo Create(GameObject obj, float duration, Vector2 position, CCCoordinate coordinate = CCCoordinate.Local)
	{
		// The Vector2 widens to a Vector3 with z 0. keepZ later replaces that z with the start z,
		// so a 2D move leaves depth alone.
		return Init(new CCMoveTo(), obj, duration, position, true, coordinate);
	}

	protected static T Init<T>(T action, GameObject obj, float duration, Vector3 position, bool keepZ, CCCoordinate coordinate) where T : CCMoveTo
	{
		action.m_Object = obj;
		action.m_Duration = duration;
		action.m_Position = position;
		action.m_KeepZ = keepZ;
		action.m_Coordinate = coordinate;
		return action;
	}

	protected Transform MovedTransform
	{
		// An object given at creation wins over the target the action was started on.
		get { return (m_Object != null ? m_Object : m_Target).transform; }
	}

	public override void StartWithTarget(GameObject target)
	{
		base.StartWithTarget(target);
		m_StartPosition = GetPosition(MovedTransform, m_Coordinate);
		// The start and end are read again on every start, so a reused action moves from wherever
		// the object is at that moment.
		m_EndPosition = EndPosition(m_StartPosition);
		if (m_KeepZ)
			m_EndPosition.z = m_StartPosition.z;
	}

	protected virtual Vector3 EndPosition(Vector3 start)
	{
		return m_Position;
	}

	public override void Update(float t)
	{
		// Start (0,0,5), end (10,0,5) and t 0.3 give (3,0,5). t is not clamped here, so values
		// outside 0..1 overshoot the line.
		SetPosition(MovedTransform, m_StartPosition + (m_EndPosition - m_StartPosition) * t, m_Coordinate);
	}
}
