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

	// 공이 멈춘 뒤 핀을 세고 다음 투구까지의 시간
	public const float nextRoundTime = 2.0f;
	// 이 각도보다 기울어진 핀은 쓰러진 것
	public const float pinFallAngle = 45.0f;

	// 점프대에 닿았을 때 공에 주는 힘
	public static Vector3 jumpHurdleForce = new Vector3(0.0f, 250.0f, -100.0f);
}
