/*
 * Central tuning for the clay shooting mode, holding constants, the target type enum and its index
 * mapping, per-type scoring and fever rules, the screen-space hit radius and the quick-shot timing
 * bonus. Scores for default, double and max-fever targets are rolled at call time from the attack
 * range of the equipment in slot 2 of the current info. Other types read stored obscured values.
 * For each hit, ClayGameSystem.HitTarget combines GetScore, GetFever and the quick-shot lookups.
 * ClayFire uses ShotCheckDistance to decide which targets a touch reaches.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ClayDefine
{
	public const float targetMaxFeverLiveTime = 5.0f;

	// 사격좌표에서 타겟이 원의 반지름이라고 했을때 그것의 몇배가 맞았다고 볼것인가
	public const float shotCheckDistance = 90.0f;

	// 아이템 타겟 misscount
	public const int sportitem_missdefence_count = 1;

	public const bool defaultTargetFever = true;
	public const bool doubleTargetFever = true;
	public const bool bombTargetFever = false;
	public const bool feverTargetFever = false;
	public const bool itemTargetFever = false;
	public const bool coinTargetFever = false;

	private const int _score_enc = 67;
	private static ObscuredInt _defaultHitTargetScore = 0;
	private static ObscuredInt _doubleHitTargetScore = 0;
	private static ObscuredInt _feverHitTargetScore = (int)(Random.Range(minAtk, maxAtk) * 0.5f);
	private static ObscuredInt _bombHitTargetScore = 0;
	private static ObscuredInt _itemHitTargetScore = 0;
	private static ObscuredInt _coinHitTargetScore = 0;

	private static ObscuredInt _defaultClearTargetScore = Random.Range(minAtk, maxAtk);
	private static ObscuredInt _doubleClearTargetScore = (Random.Range(minAtk, maxAtk) * 2);
	private static ObscuredInt _feverClearTargetScore = (Random.Range(minAtk, maxAtk) * 10);
	private static ObscuredInt _bombClearTargetScore = 0;
	private static ObscuredInt _itemClearTargetScore = 0;
	private static ObscuredInt _coinClearTargetScore = 0;
	/// <summary>
	/// These are read on every access, so min and max follow whatever equipment is current.
	/// Random.Range with ints excludes the max, so min 10 and max 20 yields 10 to 19.
	/// </summary>
	public static ObscuredInt maxAtk { get { return CSApi.Instance.GetCurrentInfo().currentEquip[2].maxAttack; } }
	public static ObscuredInt minAtk { get { return CSApi.Instance.GetCurrentInfo().currentEquip[2].minAttack; } }
	/// <summary>
	/// Declaration order matches TargetTypeToIndex, so type_count (8) can size per-type arrays such
	/// as the target pools.
	/// </summary>
	public enum TargetType
	{
		Default,
		Double,
		Bomb,
		Item,
		MaxFever,
		Coin,
		LuckyA,
		LuckyB,
		
		type_count,
	}

	public static float ShotCheckDistance
	{
		get 
		{
			// Screen.dpi is 0 when the platform cannot report it, and the fallback then uses the
			// full screen height. Otherwise the radius is half an inch in pixels, so 320 dpi gives
			// 160 pixels.
			float d = Screen.dpi;
			if(d == 0.0F)
			{
				return 1.0f * (Screen.height / 1.0f);
			}

			return (d / 2.0f);
		}
	}

	/// <summary>
	/// isClear is true when the hit destroys the target. Example with min 10 and max 20: a clear
	/// Double that rolls 15 scores 30, and a non-clearing MaxFever hit that rolls 15 scores 7 after
	/// truncation.
	/// </summary>
	public static float GetScore(TargetType type, bool isClear)
	{
		int score = 82052;
		switch(type)
		{
			case TargetType.Default: // 일반 타겟
				score = isClear ? Random.Range(minAtk, maxAtk) : 0;
				break;
			case TargetType.Double: 
				score = isClear ? (Random.Range(minAtk, maxAtk) * 2) : 0;
				break;
			case TargetType.Bomb: 
				score = isClear ? _bombClearTargetScore : _bombHitTargetScore;
				break;
			case TargetType.MaxFever: 
				score = isClear ? (Random.Range(minAtk, maxAtk) * 100) : (int)(Random.Range(minAtk, maxAtk) * 0.5f);
				break;
			case TargetType.Item: 
				score = isClear ? _itemClearTargetScore : _itemHitTargetScore;
				break;
			case TargetType.Coin: 
				score = isClear ? _coinClearTargetScore : _coinHitTargetScore;
				break;
			case TargetType.LuckyA:
                score = isClear ? _defaultClearTargetScore : _defaultHitTargetScore;
				break;
			case TargetType.LuckyB:
                score = isClear ? _defaultClearTargetScore : _defaultHitTargetScore;
				break;
		}
		return score;
	}

	/// <summary>
	/// Default, Double, LuckyA and LuckyB report true and every other type reports false. The
	/// result is passed to AddScore as the fever flag.
	/// </summary>
	public static bool GetFever(TargetType type)
	{
		bool isFever = false;
		switch(type)
		{
			case TargetType.Default: 
				isFever = true;
				break;
			case TargetType.Double: 
				isFever = true;
				break;
			case TargetType.Bomb: 
				isFever = false;
				break;
			case TargetType.MaxFever: 
				isFever = false;
				break;
			case TargetType.Item: 
				isFever = false;
				break;
			case TargetType.Coin: 
				isFever = false;
				break;
			case TargetType.LuckyA:
				isFever = true;
				break;
			case TargetType.LuckyB:
				isFever = true;
				break;
		}
		return isFever;
	}

	/// <summary>
	/// The index equals the declaration order of TargetType, so it matches (int)type.
	/// ClayTargetManager relies on this when it fills pools by plain int and later reads them
	/// through this method.
	/// </summary>
	public static int TargetTypeToIndex(TargetType type)
	{
		int index = 0;
		switch(type)
		{
			case TargetType.Default: 
				index = 0;
				break;
			case TargetType.Double:
				index = 1;
				break;
			case TargetType.Bomb:
				index = 2;
				break;
			case TargetType.Item:
				index = 3;
				break;
			case TargetType.MaxFever:
				index = 4;
				break;
			case TargetType.Coin:
				index = 5;
				break;
			case TargetType.LuckyA:
				index = 6;
				break;
			case TargetType.LuckyB:
				index = 7;
				break;
		}
		return index;
	}
	
	/// <summary>
	/// This is the inverse of TargetTypeToIndex. Any index outside 0 to 7 falls back to Default.
	/// </summary>
	public static TargetType IndexToTargetType(int index)
	{
		TargetType type = TargetType.Default;
		switch(index)
		{
			case 0: 
				type = TargetType.Default;
				break;
			case 1: 
				type = TargetType.Double;
				break;
			case 2: 
				type = TargetType.Bomb;
				break;
			case 3: 
				type = TargetType.Item;
				break;
			case 4: 
				type = TargetType.MaxFever;
				break;
			case 5: 
				type = TargetType.Coin;
				break;
			case 6:
				type = TargetType.LuckyA;
				break;
			case 7:
				type = TargetType.LuckyB;
				break;
		}
		return type;
	}

	/// <summary>
	/// Thresholds must stay in descending order, each paired with the bonus at the same position.
	/// The first threshold below the delay wins.
	/// </summary>
	public static float[] quickShotTimes = { 1.0f, 0.7f, 0.5f };
	public static float[] quickShotBonus = { 1.0f, 2.0f, 3.0f };

	/// <summary>
	/// e.g. delay 0.8 s exceeds 0.7, giving x2.0. A delay at or under 0.5 s matches nothing and
	/// returns 1, as level 0 does.
	/// </summary>
	public static float GetQuickShotBonus(float time)
	{
		ObscuredFloat bonus = 1.0f;
		for(int i = 0; i < quickShotTimes.Length; ++i)
		{
			if(quickShotTimes[i] < time)
			{
				bonus = quickShotBonus[i];
				break;
			}
		}
		return bonus;
	}

	/// <summary>
	/// This uses the same scan as GetQuickShotBonus, so the level is the index of the chosen bonus.
	/// A 0.6 s delay skips 1.0 and 0.7 and matches 0.5, giving level 2 and x3.0. A delay above 1.0
	/// s gives level 0.
	/// </summary>
	public static int GetQuickShotLevel(float time)
	{
		ObscuredInt level = 0;
		for(int i = 0; i < quickShotTimes.Length; ++i)
		{
			if(quickShotTimes[i] < time)
			{
				level = i;
				break;
			}
		}
		return level;
	}

	/// <summary>
	/// This is how many seconds a bomb hit blocks firing; FireLock adds it to the current time.
	/// </summary>
	public const float fire_lock_time = 2.0f;

	public static Vector3 hitForce = new Vector3(0.0f, 20000.0f, 0.0f); // 타겟이 목표지점에 도착하기 위한 힘
}
