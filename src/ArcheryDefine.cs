using UnityEngine;

/// <summary>
/// 양궁 게임 상수
/// </summary>
public class ArcheryDefine
{
	// 과녁 영역의 반지름 (중심부터 바깥쪽으로, 월드 단위): 0 은 퍼펙트 골드존, 1 은 골드존
	public static readonly float[] targetArea = { 0.12f, 0.3f, 0.6f, 0.9f, 1.2f, 1.5f };

	// 과녁 영역별 점수 (targetArea 와 같은 순서)
	public static readonly float[] targetScore = { 100.0f, 80.0f, 60.0f, 40.0f, 20.0f, 10.0f };

	// 상자(풍선) 점수
	public const float BalloonScore = 50.0f;

	/// <summary>
	/// 중심으로부터의 거리에 해당하는 과녁 영역. 바깥이면 -1
	/// </summary>
	public static int GetArea(float distance)
	{
		for (int i = 0; i < targetArea.Length; i++)
		{
			if (distance <= targetArea[i])
				return i;
		}

		return -1;
	}
}
