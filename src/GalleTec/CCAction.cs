using UnityEngine;

/// <summary>
/// Base of the CC actions: started on a target object, then stepped each frame until done.
/// </summary>
public abstract class CCAction
{
	protected GameObject m_Target;

	public abstract bool IsDone { get; }

	public virtual void StartWithTarget(GameObject target)
	{
		m_Target = target;
	}

	public abstract void Step(float dt);

	/// <summary>
	/// Applies the action at progress t (0 at the start, 1 at the end).
	/// </summary>
	public abstract void Update(float t);

	protected static Vector3 GetPosition(Transform transform, CCCoordinate coordinate)
	{
		return coordinate == CCCoordinate.World ? transform.position : transform.localPosition;
	}

	protected static void SetPosition(Transform transform, Vector3 position, CCCoordinate coordinate)
	{
		if (coordinate == CCCoordinate.World)
			transform.position = position;
		else
			transform.localPosition = position;
	}
}
