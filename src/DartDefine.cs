using UnityEngine;

/// <summary>
/// 다트 게임 상수
/// </summary>
public class DartDefine
{
	public enum HurdleType
	{
		Bonus,		// 맞히면 보너스 점수
		Bomb,		// 맞히면 콤보가 끊긴다
	}

	// 과녁 점수 1점당 게임 점수
	public const float scoreScale = 100.0f;

	// 보너스 장애물 점수
	public const float hurdleBonusScore = 2000.0f;
}
