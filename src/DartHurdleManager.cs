using UnityEngine;

/// <summary>
/// 다트 장애물(풍선) 상태: 폭탄 장애물이 터졌는지
/// </summary>
public class DartHurdleManager : MonoBehaviour
{
	// 이번 라운드에 폭탄 장애물이 터졌는지
	public static bool isBombed = false;
}
