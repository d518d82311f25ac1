using UnityEngine;

/// <summary>
/// Puts an object at a position (local or world) at once. Given a Vector2 the object keeps its z.
/// </summary>
public class CCSetPosition : CCFiniteTimeAction
{
	private GameObject m_Object;
	private Vector3 m_Position;
	private bool m_KeepZ;
	private CCCoordinate m_Coordinate;

	public static CCSetPosition Create(GameObject obj, Vector3 position, CCCoordinate coordinate = CCCoordinate.Local)
	{
		return Init(obj, position, false, coordinate);
	}

	public static CCSetPosition Create(GameObject obj, Vector2 position, CCCoordinate coordinate = CCCoordinate.Local)
	{
		return Init(obj, position, true, coordinate);
	}

	static CCSetPosition Init(GameObject obj, Vector3 position, bool keepZ, CCCoordinate coordinate)
	{
		CCSetPosition action = new CCSetPosition();
		action.m_Object = obj;
		action.m_Position = position;
		action.m_KeepZ = keepZ;
		action.m_Coordinate = coordinate;
		return action;
	}

	public override void Update(float t)
	{
		Vector3 position = m_Position;
		if (m_KeepZ)
			position.z = GetPosition(m_Object.transform, m_Coordinate).z;
		SetPosition(m_Object.transform, position, m_Coordinate);
	}
}
