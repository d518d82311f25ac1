using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 축구 게임 데이터
/// </summary>
public class SoccerGameSystem : GameSystemBase
{
	public AudioClip[] missAudioClips;

	private SoccerDefine.GoalType m_lastGoalInType = SoccerDefine.GoalType.Default;

	public static new SoccerGameSystem Instance
	{
		get { return (SoccerGameSystem)m_instance; }
	}

	protected override void OnInit()
	{
		m_lastGoalInType = SoccerDefine.GoalType.Default;
	}

	/// <summary>
	/// 골: 과녁에 맞았으면 과녁 점수에 콤보, 과녁 밖이면 기본 점수에 콤보가 끊긴다
	/// </summary>
	public void Goal(SoccerDefine.GoalType type, LuckySystem.LuckyType luckyType)
	{
		bool isTarget = type != SoccerDefine.GoalType.Default;

		if (!isTarget)
		{
			StopCombo();
		}

		AddScore(CheckCri(SoccerDefine.GetScore(type), CommonDefine.Game.Soccer), isTarget, true, luckyType);

		m_lastGoalInType = type;
	}

	public void Miss()
	{
		StopCombo();

		if (missAudioClips != null && missAudioClips.Length > 0)
		{
			AudioManager.Instance.PlayAudioClip(missAudioClips[Random.Range(0, missAudioClips.Length)]);
		}
	}

	// 골인 표시를 보여줄 골 (과녁 골) 이 있는지
	public bool GoginGudgment
	{
		get { return m_lastGoalInType != SoccerDefine.GoalType.Default; }
	}

	public SoccerDefine.GoalType LastGoalInType
	{
		get { return m_lastGoalInType; }
	}

	public void ResetLastGoalType()
	{
		m_lastGoalInType = SoccerDefine.GoalType.Default;
	}
}
