/*
 * Each LateUpdate places the camera distance units behind the target along a damped yaw, at a
 * damped height of height above it, then aims it at the target. set_target_smooth makes the aim
 * glide from a given point to the target over about 0.1 s instead of snapping there.
 */
using UnityEngine;

public class GolfSmoothFollowCamera : MonoBehaviourObject
{
	public Transform target;
	private float m_timer_target_smooth = 0;
	private Vector3 m_target_smooth = new Vector3(0, 0, 0);
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	void Start()
	{
	}

	public void set_target_smooth(Vector3 origin_target)
	{
		m_target_smooth = origin_target;
		m_timer_target_smooth = 1f;
	}

	void LateUpdate()
	{
		if (!target)
			return;
		
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		Vector3 pos = transform.position;
		pos = target.position;
		pos -= currentRotation * Vector3.forward * distance;
		pos.y = currentHeight;
		transform.position = pos;

		// The timer falls 10 per second from 1, so the look point blends from m_target_smooth to
		// the target. For example, at a timer of 0.5 the camera looks at the midpoint between the
		// two.
		if (m_timer_target_smooth > 0f)
		{
			m_timer_target_smooth -= Time.deltaTime * 10f;
			if(m_timer_target_smooth <= 0f)
			{
				m_timer_target_smooth = 0f;
			}
			transform.LookAt(Vector3.Lerp(m_target_smooth, target.position, 1 - m_timer_target_smooth));	
		}
		else
		{
			transform.LookAt(target);	
		}
	}
}
