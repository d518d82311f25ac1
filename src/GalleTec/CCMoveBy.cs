using UnityEngine;

/// <summary>
/// Moves an object by an offset from where it is when the action starts.
/// </summary>
public class CCMoveBy : CCMoveTo
{
	public static new CCMoveBy Create(GameObject obj, float duration, Vector3 offset, CCCoordinate coordinate = CCCoordinate.Local)
	{
		return Init(new CCMoveBy(), obj, duration, offset, false, coordinate);
	}

	protected override Vector3 EndPosition(Vector3 start)
	{
		return start + m_Position;
	}
}
