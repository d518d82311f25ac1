/*
 * Every physics step while playing, casts a ray from the target ball along its velocity and moves
 * this object to the hit point, keeping the surface normal. With no hit, it sits on the ball and
 * faces back along the path.
 */
using UnityEngine;

/// <summary>
/// 공의 진행 방향으로 레이를 쏘아 맞는 지점을 따라가는 표시 (골 이펙트 위치)
/// </summary>
public class AFootballRayPoint : MonoBehaviourObject
{
	public float rayDistance = 100.0f;

	private AFootball m_target;
	private Vector3 m_hitNormal = Vector3.back;
	private bool m_isPlay;

	public void SetTarget(AFootball target)
	{
		m_target = target;
	}

	public void Play()
	{
		m_isPlay = true;
	}

	public void Stop()
	{
		m_isPlay = false;
	}

	void FixedUpdate()
	{
		if (!m_isPlay || m_target == null)
			return;

		Vector3 velocity = m_target._rigidbody.velocity;

		// A ball at rest has no direction to cast along, so the marker and normal stay as the last
		// step left them.
		if (velocity.sqrMagnitude == 0.0f)
			return;

		RaycastHit hit;

		if (Physics.Raycast(new Ray(m_target._position, velocity.normalized), out hit, rayDistance))
		{
			_position = hit.point;
			m_hitNormal = hit.normal;
		}
		else
		{
			_position = m_target._position;
			m_hitNormal = -velocity.normalized;
		}
	}

	public Vector3 HitNormal
	{
		get { return m_hitNormal; }
	}
}
