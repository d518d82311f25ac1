using UnityEngine;

/// <summary>
/// 골대 안쪽 (과녁 밖) 에 들어간 골
/// </summary>
public class AFootballNormalGoal : MonoBehaviour
{
	public void Hit(bool isFever, LuckySystem.LuckyType luckyType)
	{
		AFootballGameSystem.Instance.Goal(AFootballDefine.GetScore(AFootballDefine.AreaType.NORMAL), false, isFever, luckyType);
	}
}
