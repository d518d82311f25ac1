using UnityEngine;

/// <summary>
/// 스키점프 아이템 상자: 아이템 시간이 되면 다음 비행 경로 위에 놓이고, 플레이어가 지나가면 아이템
/// </summary>
public class SkiJumpItemBox : ClayItemBox
{
	public float m_LinePosition = 0.6f;							// 비행 경로 위의 라인 좌표.
	public GameObject boxObject;									// 상자 모델 (이 오브젝트는 켜진 채로 둔다).

	private SkiJumpDefine.EPlayerState m_prevState = SkiJumpDefine.EPlayerState.NONE;

	void Start()
	{
		Stop();
	}

	void Update()
	{
		SkiJumpGameSystem system = SkiJumpGameSystem.Instance;
		SkiJumpPlayer player = system.m_Player;

		UpdateTime(system.CurrentTime);

		if (player.State != m_prevState)
		{
			m_prevState = player.State;

			if (player.State == SkiJumpDefine.EPlayerState.PLANING && system.ShowItemBox)
			{
				system.ShowItemBox = false;
				_position = player.FlyPoistion(m_LinePosition) + (Vector3.up * 0.2f);
				Play(system.CurrentTime);
			}
			else if (player.State == SkiJumpDefine.EPlayerState.READY && is_play())
			{
				Stop();
			}
		}

		if (is_play() && player.LineCollisionTimer > m_LinePosition)
		{
			Stop();
			Hit();
		}
	}

	protected override void OnPlay()
	{
		boxObject.SetActive(true);
	}

	protected override void OnStop()
	{
		boxObject.SetActive(false);
	}
}
