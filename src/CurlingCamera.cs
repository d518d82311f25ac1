/*
 * Each late frame picks a target pose and eases toward it. The top view wins while the game system
 * reports IsChange. Next comes the stone plus followOffset, looking at the stone, while in the
 * Move state. Otherwise it uses the ready pose.
 */
using UnityEngine;

/// <summary>
/// 컬링 카메라: 준비 중에는 던지는 자리를, 던진 뒤에는 스톤을 따라간다. IsChange 면 위에서 본다
/// </summary>
public class CurlingCamera : MonoBehaviourObject
{
	public enum CameraStateType
	{
		Ready,
		Move,
	}

	public Transform readyTransform;		// 준비 시점
	public Transform topViewTransform;		// 위에서 보는 시점
	public Transform followTarget;			// 따라갈 스톤
	public Vector3 followOffset = new Vector3(0.0f, 2.0f, -4.0f);
	public float followSpeed = 5.0f;

	private CameraStateType m_stateType = CameraStateType.Ready;

	void LateUpdate()
	{
		Vector3 position;
		Quaternion rotation;

		if (CurlingGameSystem.Instance.IsChange && topViewTransform != null)
		{
			position = topViewTransform.position;
			rotation = topViewTransform.rotation;
		}
		else if (m_stateType == CameraStateType.Move && followTarget != null)
		{
			position = followTarget.position + followOffset;
			rotation = Quaternion.LookRotation(followTarget.position - position);
		}
		else if (readyTransform != null)
		{
			position = readyTransform.position;
			rotation = readyTransform.rotation;
		}
		else
		{
			// Without any usable pose, the camera stays exactly where it is.
			return;
		}

		// At 60 fps with followSpeed 5, t is about 0.083, so each frame closes roughly 8% of the
		// remaining gap. The camera snaps fully only when a frame takes at least 1/followSpeed
		// seconds.
		float t = Mathf.Clamp01(Time.deltaTime * followSpeed);
		_position = Vector3.Lerp(_position, position, t);
		_rotation = Quaternion.Slerp(_rotation, rotation, t);
	}

	public CameraStateType GetStateType
	{
		get { return m_stateType; }
		set { m_stateType = value; }
	}
}
