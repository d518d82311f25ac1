/*
 * Keeps one hurdle run's counters and turns hurdle passes, 100 m marks and balloon hits into score
 * through the base class's AddScore. HurdlePass scales a base score by the timing bonus and runs
 * it through CheckCri. It also maps the lucky hurdle types to a lucky bonus. HurdleHit first
 * spends the defence charges that OnInit grants in sport item mode; only a hit with no charge left
 * is counted and breaks the combo. The counters are ObscuredInt and ObscuredFloat values, read
 * back as plain numbers through read-only properties.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 허들 게임 데이터
/// </summary>
public class HurdleGameSystem : GameSystemBase
{
	private ObscuredInt m_iHurdlePassCount;
	private ObscuredInt m_iHurdleHitCount;
	private ObscuredInt m_iMeterCount;
	private ObscuredInt m_iHitDefenceCount;
	private ObscuredFloat m_lastHurdlePassScoreBonus;
	private int m_lastHurdlePassJumpCount;

	public static new HurdleGameSystem Instance
	{
		// Casts the shared base-class instance to this type, so it throws if m_instance holds a
		// different GameSystemBase subclass.
		get { return (HurdleGameSystem)m_instance; }
	}

	protected override void OnInit()
	{
		if (IsSportItemMode)
		{
			// Only sport item mode grants defence charges here, and the amount is added to the
			// current count. HurdleHit spends one charge per hit before any hit is counted.
			m_iHitDefenceCount += HurdleDefine.sportitem_hitdefence_count;
		}
	}

	/// <summary>
	/// 허들을 넘었을 때: 판정 배율만큼 점수. 행운 허들이면 행운 보너스
	/// </summary>
	public void HurdlePass(HurdleDefine.HurdleType hurdleType, float scoreBonus, int jumpCount)
	{
		LuckySystem.LuckyType luckyType = LuckySystem.LuckyType.None;

		if (hurdleType == HurdleDefine.HurdleType.LuckyA)
			luckyType = LuckySystem.LuckyType.TypeA;
		else if (hurdleType == HurdleDefine.HurdleType.LuckyB)
			luckyType = LuckySystem.LuckyType.TypeB;

		// Kept so the timing bonus and jump count of the most recent pass can be read back through
		// LastHurdlePassScoreBonus and LastHurdlePassJumpCount.
		m_lastHurdlePassScoreBonus = scoreBonus;
		m_lastHurdlePassJumpCount = jumpCount;

		// With a scoreBonus of 1.5, hurdlePassScore is multiplied by 1.5 before CheckCri. At
		// maximum fever both AddScore flags are passed as false.
		ObscuredFloat score = HurdleDefine.hurdlePassScore * scoreBonus;
		AddScore(CheckCri(score, CommonDefine.Game.Hurdle), !IsMaxFever, !IsMaxFever, luckyType);

		m_iHurdlePassCount++;
	}

	/// <summary>
	/// 허들에 부딪쳤을 때. 방어 횟수가 남아 있으면 막고 false
	/// </summary>
	public bool HurdleHit()
	{
		// A hit with a charge left is absorbed: the charge is spent, nothing is counted, the combo
		// is kept, and false tells the caller the hit did not land.
		if (m_iHitDefenceCount > 0)
		{
			m_iHitDefenceCount--;
			return false;
		}

		m_iHurdleHitCount++;
		StopCombo();

		return true;
	}

	// 100m 를 지났을 때
	public void MeterPass()
	{
		m_iMeterCount++;
		// Meter and balloon scores always pass false flags and no lucky type, unlike HurdlePass.
		AddScore(HurdleDefine.meterScore, false, false, LuckySystem.LuckyType.None);
	}

	public void BallonHit()
	{
		AddScore(HurdleDefine.ballonScore, false, false, LuckySystem.LuckyType.None);
	}

	// 스포츠 아이템 모드에서는 특별 스테이지 허들을 쓴다
	public bool IsSpecialStage
	{
		get { return IsSportItemMode; }
	}

	public int HurdlePassCount
	{
		get { return m_iHurdlePassCount; }
	}

	public int HurdleHitCount
	{
		get { return m_iHurdleHitCount; }
	}

	public int MeterCount
	{
		get { return m_iMeterCount; }
	}

	public int HitDefenceCount
	{
		get { return m_iHitDefenceCount; }
	}

	public float LastHurdlePassScoreBonus
	{
		get { return m_lastHurdlePassScoreBonus; }
	}

	public int LastHurdlePassJumpCount
	{
		get { return m_lastHurdlePassJumpCount; }
	}
}
