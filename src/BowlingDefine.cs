using UnityEngine;

/// <summary>
/// 볼링 게임 상수
/// </summary>
public class BowlingDefine
{
	public const int pinCount = 10;

	// 핀 하나의 점수
	public const float onePinScore = 100.0f;
	// 스트라이크 보너스 점수
	public const float strikeScore = 1000.0f;
	// 점프대를 넘었을 때의 점수
	public const float jumpScore = 300.0f;

	// 점프대에 닿았을 때 공에 주는 힘
	public static Vector3 jumpHurdleForce = new Vector3(0.0f, 250.0f, -100.0f);
}
