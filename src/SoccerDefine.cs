using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 축구 게임 상수
/// </summary>
public class SoccerDefine
{
	// 순서가 SoccerTarget 의 TargetHit, GoalEffect 배열 순서와 같다
	public enum GoalType
	{
		Target1 = 0,
		Target2,
		Target3,
		Default,	// 과녁 밖 골
	}

	private const int _score_default = 1000;
	private const int _score_target1 = 3000;
	private const int _score_target2 = 2000;
	private const int _score_target3 = 1500;

	public static ObscuredFloat GetScore(GoalType type)
	{
		switch (type)
		{
			case GoalType.Target1:
				return _score_target1;
			case GoalType.Target2:
				return _score_target2;
			case GoalType.Target3:
				return _score_target3;
			default:
				return _score_default;
		}
	}
}
