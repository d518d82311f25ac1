using UnityEngine;

/// <summary>
/// 다트 게임 상수
/// </summary>
public class DartDefine
{
	public enum HurdleType
	{
		Bonus,		// 맞히면 보너스 점수
	}

	// 과녁 점수 1점당 게임 점수
	public const float scoreScale = 100.0f;
}
