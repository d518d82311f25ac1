using UnityEngine;

/// <summary>
/// 다트 장애물(풍선) 상태: 폭탄 장애물이 터졌는지
/// </summary>
public class DartHurdleManager : MonoBehaviour
{
	// 이번 라운드에 폭탄 장애물이 터졌는지 (DartGameSystem 이 라운드마다 되돌린다)
	public static bool isBombed = false;
}
