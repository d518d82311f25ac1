using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 컬링 게임 데이터
/// </summary>
public class CurlingGameSystem : GameSystemBase
{
	public AudioClip audio_Throw;
	public AudioClip audio_FeverShoot;
	public AudioClip audio_Miss;

	// 하우스 링의 반지름 (안쪽부터) 과 점수
	public float[] houseRadius = { 0.3f, 0.9f, 1.5f, 2.1f };
	public float[] houseScore = { 3000.0f, 2000.0f, 1000.0f, 500.0f };

	// 스포츠 아이템 모드에서의 스톤 크기 배율
	public float sportItemSizeUp = 1.2f;

	private bool m_isChange;

	public static new CurlingGameSystem Instance
	{
		get { return (CurlingGameSystem)m_instance; }
	}

	protected override void OnInit()
	{
		m_isChange = false;
	}

	/// <summary>
	/// 스톤이 멈췄을 때: 하우스 중심에서의 거리로 점수. 하우스 밖이면 미스
	/// </summary>
	public void StoneStop(float distance, LuckySystem.LuckyType luckyType)
	{
		for (int i = 0; i < houseRadius.Length; i++)
		{
			if (distance <= houseRadius[i])
			{
				ObscuredFloat score = houseScore[i];
				// 가장 안쪽 링만 콤보를 잇는다
				AddScore(CheckCri(score, CommonDefine.Game.Curling), i == 0, true, luckyType);
				return;
			}
		}

		Miss();
	}

	public void Miss()
	{
		StopCombo();

		if (audio_Miss != null)
		{
			AudioManager.Instance.PlayAudioClip(audio_Miss);
		}
	}

	// 카메라 시점 전환 여부 (Curling_ChangeBtn)
	public bool IsChange
	{
		get { return m_isChange; }
		set { m_isChange = value; }
	}

	public float GetSkillSizeUp
	{
		get { return IsSportItemMode ? sportItemSizeUp : 1.0f; }
	}
}
