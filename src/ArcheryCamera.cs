using UnityEngine;

/// <summary>
/// 인게임 조준 카메라: 드래그로 과녁 주변을 겨누고, 시위를 당기면 확대한다
/// </summary>
public class ArcheryCamera : MonoBehaviourObject
{
	public float zoomFov = 20.0f;			// 끝까지 당겼을 때의 화각
	public float zoomSpeed = 10.0f;
	public float maxAngle = 10.0f;			// 과녁 방향에서 벗어날 수 있는 최대 각도

	private ArcheryTarget m_target;
	private Camera m_camera;
	private Quaternion m_baseRotation;
	private float m_defaultFov;
	private float m_targetFov;
	private float m_yaw;
	private float m_pitch;

	void Awake()
	{
		m_camera = GetComponent<Camera>();
		m_defaultFov = m_camera != null ? m_camera.fieldOfView : 60.0f;
		m_targetFov = m_defaultFov;
	}

	void Update()
	{
		if (m_camera != null)
		{
			m_camera.fieldOfView += (m_targetFov - m_camera.fieldOfView) * Mathf.Clamp01(ArcheryTimer.Instance.DeltaTime * zoomSpeed);
		}
	}

	/// <summary>
	/// 과녁을 바라보도록 초기화
	/// </summary>
	public void SetUp(ArcheryTarget target)
	{
		m_target = target;
		m_yaw = 0.0f;
		m_pitch = 0.0f;
		m_baseRotation = Quaternion.LookRotation(TargetCenter - _position);
		_rotation = m_baseRotation;
	}

	/// <summary>
	/// 뷰포트 단위의 드래그만큼 조준을 옮긴다
	/// </summary>
	public void Move(Vector3 offset, float speed)
	{
		// 확대 중에는 같은 드래그로 덜 움직인다
		float zoomRate = (m_camera != null) ? m_camera.fieldOfView / m_defaultFov : 1.0f;

		m_yaw = Mathf.Clamp(m_yaw + offset.x * speed * zoomRate * m_defaultFov, -maxAngle, maxAngle);
		m_pitch = Mathf.Clamp(m_pitch - offset.y * speed * zoomRate * m_defaultFov, -maxAngle, maxAngle);

		_rotation = m_baseRotation * Quaternion.Euler(m_pitch, m_yaw, 0.0f);
	}

	public void ZoomIn(float bending)
	{
		m_targetFov = Mathf.Lerp(m_defaultFov, zoomFov, bending);
	}

	public void ZoomOut()
	{
		m_targetFov = m_defaultFov;
	}

	private Vector3 TargetCenter
	{
		get
		{
			if (m_target == null)
				return _position + _transform.forward;

			return m_target.centerTransform != null ? m_target.centerTransform.position : m_target._position;
		}
	}

	/// <summary>
	/// 카메라 정면 방향이 과녁 면과 만나는 점
	/// </summary>
	public Vector3 HitPoint
	{
		get
		{
			Vector3 forward = _transform.forward;

			if (m_target == null)
				return _position + forward * 100.0f;

			Vector3 normal = m_target._transform.forward;
			float denom = Vector3.Dot(normal, forward);

			if (Mathf.Abs(denom) < Mathf.Epsilon)
				return _position + forward * 100.0f;

			float distance = Vector3.Dot(normal, TargetCenter - _position) / denom;

			return _position + forward * distance;
		}
	}
}
