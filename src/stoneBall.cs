using UnityEngine;

/// <summary>
/// 컬링 스톤: 던져진 뒤 멈추면 하우스 중심까지의 거리로 점수를 낸다
/// </summary>
public class stoneBall : MonoBehaviourObject
{
	public Transform houseCenter;			// 하우스 중심
	public float stopSpeed = 0.05f;			// 이 속도 아래면 멈춘 것으로 본다
	public float minMoveTime = 0.5f;		// 던진 직후 멈춤 판정을 하지 않는 시간

	public AudioClip hitAudio;
	public Curling_stone thrower;			// 멈춘 스톤을 다음 투구에 돌려받는 자리

	private bool m_isGoShooter;
	private bool m_isShot;
	private float m_moveTime;
	private Vector3 m_readyPosition;
	private LuckySystem.LuckyType m_luckyType = LuckySystem.LuckyType.None;

	/// <summary>
	/// 스톤을 힘과 회전으로 밀어낸다
	/// </summary>
	public void StoneShoot(Vector3 force, Vector3 torque)
	{
		if (CurlingGameSystem.Instance.IsMakeLucky())
		{
			m_luckyType = CurlingGameSystem.Instance.MakeLuckyType();
		}
		else
		{
			m_luckyType = LuckySystem.LuckyType.None;
		}

		CurlingGameSystem.Instance.UpdateLuckyCount();

		_rigidbody.AddForce(force);
		_rigidbody.AddTorque(torque);

		m_isShot = true;
		m_moveTime = 0.0f;
		m_readyPosition = _position;
	}

	void FixedUpdate()
	{
		if (!m_isShot)
			return;

		m_moveTime += Time.fixedDeltaTime;

		if (m_moveTime < minMoveTime || _rigidbody.velocity.magnitude > stopSpeed)
			return;

		m_isShot = false;
		m_isGoShooter = false;

		Vector3 offset = _position - houseCenter.position;
		offset.y = 0.0f;

		CurlingGameSystem.Instance.StoneStop(offset.magnitude, m_luckyType);

		// 점수를 낸 스톤은 던지는 자리로 돌아가 다음 투구를 기다린다
		_position = m_readyPosition;
		thrower.curlingstone = this;
		thrower.cameras.GetStateType = CurlingCamera.CameraStateType.Ready;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (hitAudio != null && collision.collider != null && collision.collider.GetComponent<stoneBall>() != null)
		{
			AudioManager.Instance.PlayAudioClip(hitAudio);
		}
	}

	// 던져져서 굴러가는 중인지
	public bool IsGoShooter
	{
		get { return m_isGoShooter; }
		set { m_isGoShooter = value; }
	}
}
