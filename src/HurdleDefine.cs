using UnityEngine;

/// <summary>
/// 허들 게임 상수
/// </summary>
public class HurdleDefine
{
	// 순서가 HurdlePool 의 hurdleRoots 순서와 같다
	public enum HurdleType
	{
		None = -1,
		Default = 0,	// 한 번 점프로 넘는 허들
		High,			// 두 번 점프해야 넘는 높은 허들
		Low,			// 낮은 허들
		DoubleA,		// 바로 붙어 있는 두 허들
		LuckyA,
		LuckyB,
		Count,
	}

	// 점프 판정 (bonusScoreObject 순서)
	public enum JudgmentType
	{
		Normal = 0,
		Good,
		Perfect,
	}

	#region score
	public const float hurdlePassScore = 500.0f;		// 허들 하나 넘었을 때
	public const float meterScore = 1000.0f;			// 100m 마다
	public const float ballonScore = 800.0f;			// 풍선
	#endregion

	#region track
	public const int showHurdleCount = 5;
	public const int showBallonCount = 3;
	public const int showTrackCount = 6;

	public const float startHurdleTime = 2.0f;			// 첫 허들까지의 시간
	public const float hurdleDelayTimeMin = 1.0f;
	public const float hurdleDelayTimeMax = 2.0f;
	public const float straightHurdleDelayTime = 0.8f;	// 연속 허들 사이 시간

	public const float ballonDelayTime = 4.0f;
	public const float ballonMaxFeverDelayTime = 0.5f;

	public const float trackStartSpeed = 10.0f;			// 초당 거리
	public const float trackbottomSize = 20.0f;			// 바닥 한 칸 길이
	public const float trackOneSecondSpeedBonus = 0.01f;
	public const float trackMaxSpeedBonus = 0.6f;
	public const float trackHitSpeedBonus = -0.1f;
	public const float trackMaxFeverSpeedBonus = 1.5f;

	public const int one_hundred_meter = 100;
	public const float one_hundred_meter_distance = 100.0f;
	#endregion

	#region player
	public const int maxJumpCount = 2;
	public static readonly float[] jumpPower = { 8.0f, 7.0f };
	public const float jumpGravity = -30.0f;

	public const float hitDelayTime = 1.0f;				// 맞았을 때 느려졌다 돌아오는 시간
	public const float hitSpeedMin = 0.3f;
	public const float hitNoDamageTime = 1.0f;
	public const float maxFeverEndNoDamageTime = 1.5f;

	public const float playerScaleBlendTime = 0.5f;
	public static readonly float[] playerScale = { 1.0f, 1.1f, 1.2f, 1.5f };

	public const int sportitem_hitdefence_count = 1;
	#endregion

	#region judgment
	// 허들 종류별 넘기 위한 최소 높이
	static readonly float[] passHeight = { 0.8f, 1.6f, 0.4f, 0.8f, 0.8f, 0.8f };
	// 최소 높이보다 이만큼 높으면 Good, Perfect
	const float goodHeightMargin = 0.15f;
	const float perfectHeightMargin = 0.25f;

	static readonly float[] judgmentScoreBonus = { 1.0f, 1.5f, 2.0f };
	#endregion

	public static float GetPlayerScale(int fever)
	{
		return playerScale[Mathf.Clamp(fever, 0, playerScale.Length - 1)];
	}

	/// <summary>
	/// 허들을 지나는 순간의 높이로 통과 여부와 점수 배율을 정한다. 피버 중에는 점프만 하면 Perfect
	/// </summary>
	public static bool GetScoreBonus(HurdleType hurdleType, bool isMaxFever, float height, bool isJumping, out float bonus)
	{
		bonus = 0.0f;

		if (!isJumping || hurdleType == HurdleType.None || hurdleType == HurdleType.Count)
			return false;

		if (isMaxFever)
		{
			bonus = judgmentScoreBonus[(int)JudgmentType.Perfect];
			return true;
		}

		float margin = height - passHeight[(int)hurdleType];

		if (margin < 0.0f)
			return false;

		if (margin >= perfectHeightMargin)
			bonus = judgmentScoreBonus[(int)JudgmentType.Perfect];
		else if (margin >= goodHeightMargin)
			bonus = judgmentScoreBonus[(int)JudgmentType.Good];
		else
			bonus = judgmentScoreBonus[(int)JudgmentType.Normal];

		return true;
	}

	public static JudgmentType GetJudgmentType(float scoreBonus)
	{
		if (scoreBonus >= judgmentScoreBonus[(int)JudgmentType.Perfect])
			return JudgmentType.Perfect;

		if (scoreBonus >= judgmentScoreBonus[(int)JudgmentType.Good])
			return JudgmentType.Good;

		return JudgmentType.Normal;
	}

	// 피버 중 허들에 부딪쳤을 때의 점수 배율
	public static float GetMaxFeverHitBonus()
	{
		return judgmentScoreBonus[(int)JudgmentType.Normal];
	}
}
