using UnityEngine;

/// <summary>
/// 축구공: 위로 쓸어올리면 차이고, 과녁(soccer_target2)이나 골(soccer_target1)에 들어가면 골,
/// 옆으로 빗나가면(balldeadline, 또는 missTime 안에 아무데도 안 들어가면) 미스. 결과가 나면 제자리에 다시 놓인다
/// </summary>
public class SoccerBall : MonoBehaviourObject
{
	public SoccerTarget soccerTarget;
	public SoccerUI soccerUI;
	public TrailRenderer trailRenderer;
	public AudioClip kickAudio;

	public float kickSpeed = 30.0f;			// 빠르게 쓸어올렸을 때의 공 속도
	public float kickDragLimitTime = 0.3f;	// 이보다 빨리 쓸어올리면 최고 속도, 느리면 그만큼 느리다
	public float missTime = 3.0f;			// 찬 뒤 이 시간 안에 골이 안 나면 미스
	public float nextRoundTime = 1.0f;		// 결과 뒤 공을 다시 놓기까지
	public float[] ringRadius = { 0.3f, 0.6f, 1.0f };	// 과녁 링의 반지름 (안쪽부터 Target1..3)

	private Vector3 m_basePosition;
	private bool m_isReady;
	private bool m_isFly;
	private LuckySystem.LuckyType m_luckyType = LuckySystem.LuckyType.None;

	void Start()
	{
		m_basePosition = _position;
		Ready();
	}

	void Update()
	{
		if (m_isReady && SoccerGameSystem.Instance.IsPlaying && SoccerDragHelper.IsDraged && SoccerDragHelper.LastDragVector01.y > 0f)
		{
			Kick(SoccerDragHelper.LastDragVector01, SoccerDragHelper.LastDragTime);
		}
	}

	void Kick(Vector3 drag, float dragTime)
	{
		m_luckyType = SoccerGameSystem.Instance.IsMakeLucky() ? SoccerGameSystem.Instance.MakeLuckyType() : LuckySystem.LuckyType.None;
		SoccerGameSystem.Instance.UpdateLuckyCount();

		// 예: 0.15초에 화면 높이만큼 쓸어올리면 (0, 1, 1) 방향으로 kickSpeed
		_rigidbody.isKinematic = false;
		_rigidbody.velocity = new Vector3(drag.x, drag.y, 1f).normalized * kickSpeed * Mathf.Clamp01(kickDragLimitTime / dragTime);
		trailRenderer.enabled = true;
		if (kickAudio != null)
		{
			AudioManager.Instance.PlayAudioClip(kickAudio);
		}

		m_isReady = false;
		m_isFly = true;
		Invoke("Wide", missTime);
	}

	void OnTriggerEnter(Collider other)
	{
		if (!m_isFly) return;

		if (other.CompareTag("soccer_target2"))
		{
			// 과녁 중심에서 (골 면 위의) 거리로 링을 고른다. 바깥 링 밖이면 골 판정을 기다린다
			Vector3 offset = _position - soccerTarget._position;
			offset.z = 0.0f;
			for (int i = 0; i < ringRadius.Length; i++)
			{
				if (offset.magnitude <= ringRadius[i])
				{
					Goal((SoccerDefine.GoalType)i);
					return;
				}
			}
		}
		else if (other.CompareTag("soccer_target1"))
		{
			Goal(SoccerDefine.GoalType.Default);
		}
		else if (other.CompareTag("balldeadline"))
		{
			Wide();
		}
	}

	void Goal(SoccerDefine.GoalType type)
	{
		SoccerGameSystem.Instance.Goal(type, m_luckyType);
		soccerTarget.PlayGoalEffect(type, _position);
		Stop();
	}

	void Wide()
	{
		SoccerGameSystem.Instance.Miss();
		soccerUI.PlayMiss();
		Stop();
	}

	void Stop()
	{
		m_isFly = false;
		CancelInvoke("Wide");
		Invoke("Ready", nextRoundTime);
	}

	// 공을 제자리에 멈춰 놓고 과녁을 새 자리로 옮긴다
	void Ready()
	{
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.isKinematic = true;
		_position = m_basePosition;
		trailRenderer.enabled = false;
		soccerTarget.Reset();
		m_isReady = true;
	}
}
