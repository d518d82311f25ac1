using UnityEngine;

/// <summary>
/// 피버 타임 과녁판: 일반 과녁과 같은 영역에 피버 배율의 점수
/// </summary>
public class ArcheryFeverTarget : ArcheryTarget
{
	public float feverScoreRate = 2.0f;

	protected override float ScoreRate
	{
		get { return feverScoreRate; }
	}
}
