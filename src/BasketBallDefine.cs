/*
 * Holds basketball scoring constants and score rolls based on the current equipment's attack
 * range, doubled for Backboard and tripled for Clean. The static fields are computed when the
 * class is first used, so CSApi's current info must be available by then.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BasketBallDefine {
	private const int _score_enc = 97;
	public static int _score_normal = UnityEngine.Random.Range((int)minAtk, (int)maxAtk) ^ _score_enc;
	/// <summary>
	/// Multiplication binds tighter than XOR, so this stores the roll times 2, XORed with
	/// _score_enc.
	/// </summary>
	private static ObscuredInt _score_backboard = UnityEngine.Random.Range((int)minAtk, (int)maxAtk) * 2 ^ _score_enc;
	private static ObscuredInt _score_clean = UnityEngine.Random.Range((int)minAtk, (int)maxAtk) * 3 ^ _score_enc;

	public static ObscuredInt maxAtk {
		get { return CSApi.Instance.GetCurrentInfo().currentEquip[0].maxAttack; }
	}
	
	public static ObscuredInt minAtk {
		get { return CSApi.Instance.GetCurrentInfo().currentEquip[0].minAttack; }
	}
	
	public static ObscuredFloat GetScore(GoalType type) {
		ObscuredFloat ret = 80000;
		switch(type) {
		case GoalType.Normal:
			ret = UnityEngine.Random.Range(minAtk, maxAtk);
			break;
		case GoalType.Backboard:
			ret = UnityEngine.Random.Range(minAtk, maxAtk) * 2;
			break;
		case GoalType.Clean:
			ret = UnityEngine.Random.Range(minAtk, maxAtk) * 3;
			break;
		}
		return ret;
	}

	public enum GoalType {
		Normal,
		Clean,
		Backboard,
	}

	/// <summary>
	/// Uses two independent rolls; for example, with minAtk 10 and maxAtk 20, a clean roll of 12
	/// gives 36, and minus a normal roll of 15 that leaves 21.
	/// </summary>
	public static ObscuredFloat	score_clean_bonus = GetScore(GoalType.Clean) - GetScore(GoalType.Normal);
	public const float	score_combo = 0.05f;

	public const float	fever_goalgauge = 0.05f;
	public const float	fever_durationtime = 5.0f;

	public const float	endgame_max_time = 5.0f;

	public static ObscuredFloat[]	nextBallDelayTime = {0.05f, 0.05f, 0.05f, 0.0f};
}
