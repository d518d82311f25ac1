using UnityEngine;

/// <summary>
/// 활: 화살을 걸고, 당기고, 쏜다
/// </summary>
public class ArcheryBow : MonoBehaviourObject
{
	public Transform startTransform;		// 시위를 놓은 상태의 화살 위치
	public Transform minDrawTransform;		// 끝까지 당긴 상태의 화살 위치
	public float maxDrawValue = 10.0f;		// 끝까지 당기는 데 필요한 드로잉 값

	private ArcheryArrow m_arrow;
	private Vector3 m_hitPoint;
	private float m_bending;

	/// <summary>
	/// 화살 장착
	/// </summary>
	public void MountArrow(ArcheryArrow arrow)
	{
		m_arrow = arrow;
		m_bending = 0.0f;

		if (m_arrow != null)
		{
			m_arrow.StartObject();
			Holding();
		}
	}

	/// <summary>
	/// 당기지 않은 채로 화살을 시위에 건다
	/// </summary>
	public void Holding()
	{
		m_bending = 0.0f;
		HoldArrow();
	}

	/// <summary>
	/// 드로잉 값만큼 시위를 당긴다. 끝까지 당겼으면 true
	/// </summary>
	public bool Drawing(float value)
	{
		m_bending = Mathf.Clamp01(value / maxDrawValue);
		HoldArrow();

		return m_bending >= 1.0f;
	}

	/// <summary>
	/// 조준점으로 화살을 쏜다
	/// </summary>
	public void Shooting(Vector3 hitPoint)
	{
		if (m_arrow != null)
		{
			m_arrow.Shooting(hitPoint);
		}

		m_arrow = null;
		m_bending = 0.0f;
	}

	private void HoldArrow()
	{
		if (m_arrow == null)
			return;

		Vector3 position = Vector3.Lerp(StartPosition, MinDrawRange, m_bending);
		Vector3 direction = m_hitPoint - position;

		if (direction.sqrMagnitude == 0.0f)
		{
			direction = _transform.forward;
		}

		m_arrow.Holding(Matrix4x4.TRS(position, Quaternion.LookRotation(direction), Vector3.one));
	}

	public bool IsArrow { get { return m_arrow != null; } }
	public ArcheryArrow Arrow { get { return m_arrow; } }
	public float Bending { get { return m_bending; } }

	public Vector3 HitPoint
	{
		get { return m_hitPoint; }
		set { m_hitPoint = value; }
	}

	public Vector3 StartPosition
	{
		get { return startTransform != null ? startTransform.position : _position; }
	}

	public Vector3 MinDrawRange
	{
		get { return minDrawTransform != null ? minDrawTransform.position : StartPosition; }
	}
}
