/*
 * Rules layer for the clay mode, built on GameSystemBase. It picks difficulty from elapsed time,
 * rolls target types and spawn counts from per-difficulty tables, scores hits with the quick-shot
 * bonus, and runs the fire lock that bomb hits trigger. Shields added through AddMissDefenceCount
 * each absorb one lock. Every per-difficulty array is indexed by Difficulty, so each needs at
 * least as many entries as difficultyTimes.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ClayGameSystem : GameSystemBase
{
	public static new ClayGameSystem Instance
	{
		get { return (ClayGameSystem)m_instance; }
	}

	public float[] difficultyTimes; // 난이도 조절
	public int[] targetMaxCount; // 이시간에 날릴 최대 타겟 갯수
	public float[] nextRoundDelayMin; // 다음번에 날려질 타겟 지연시간 (최소)
	public float[] nextRoundDelayMax; // 다음번에 날려질 타겟 지연시간 (최대)
	public float[] defaultTargetChance; // 일반 타겟 나올 확률
	public float[] doubleTargetChance; // 더블 타겟 나올 확률
	public float[] bombTargetChance; // 폭탄 타겟 나올 확률
	public float[] endPositionSize01; // 타겟 도착지점 크기

	public AudioClip fireLockAudioClip;
	public AudioClip[] fireLockVCAudioClips;
	public AudioClip quickShotAudioClip;

	int m_iMissDefenceCount;
	int m_iLastShotLevel;
	float m_fLastQuickShotBonus;

	float m_fClayFireLockEndTime;

	public void AddMissDefenceCount(int count)
	{
		m_iMissDefenceCount += count;
	}

	/// <summary>
	/// If a shield is available, the lock is skipped and one shield is spent. Otherwise firing
	/// stays locked until CurrentTime passes the end time, which IsFireLock and ClayFire.Shot
	/// check.
	/// </summary>
	public void FireLock()
	{
		if(m_iMissDefenceCount > 0)
		{
			m_iMissDefenceCount--;
		}
		else
		{
			AudioManager.Instance.PlayAudioClip(fireLockAudioClip);
			m_fClayFireLockEndTime = CurrentTime + ClayDefine.fire_lock_time;

			if(fireLockVCAudioClips.Length > 0)
			{
				AudioManager.Instance.PlayAudioClip(fireLockVCAudioClips[UnityEngine.Random.Range(0, fireLockVCAudioClips.Length)]);
			}
		}
	}

	public int Difficulty
	{
		get
		{
			// Scanning from the last entry returns the highest stage already reached. Example:
			// times {0, 30, 60} with a league value of 10 shift the stages to {0, 20, 50}, so at
			// time 25 this returns 1.
			for(int i = difficultyTimes.Length - 1; i >= 0; --i)
			{
				float difficultyEventTime = GetDifficultyEventTime(difficultyTimes[i]);

				if(difficultyEventTime <= CurrentTime)
				{
					return i;
				}
			}
			// This is reached only when no stage has started, including when difficultyTimes is
			// empty.
			return 0;
		}
	}

	public ClayDefine.TargetType MakeTargetType()
	{
		bool isLuckyTime = IsMakeLucky();
		UpdateLuckyCount();

		if(isLuckyTime)
		{
			var luckType = MakeLuckyType();
			// A lucky type other than A or B falls through to the normal roll below.
			switch(luckType)
			{
			case LuckySystem.LuckyType.TypeA:
				return ClayDefine.TargetType.LuckyA;
			case LuckySystem.LuckyType.TypeB:
				return ClayDefine.TargetType.LuckyB;
			}
		}

		int diff = Difficulty;
		
		float r = Random.Range(0.0f, 1.0f);
		// The chances act as consecutive slices of 0 to 1. With default 0.6 and double 0.3, r 0.75
		// leaves 0.15 and gives a Double, while r 0.95 leaves 0.35 and gives a Bomb.
		if(defaultTargetChance[diff] >= r) return ClayDefine.TargetType.Default;
		
		r -= defaultTargetChance[diff];
		if(doubleTargetChance[diff] >= r) return ClayDefine.TargetType.Double;
		
		return ClayDefine.TargetType.Bomb;
	}

	public int LastShotLevel
	{
		get { return m_iLastShotLevel; }
	}

	public float LastQuickShotBonus
	{
		get { return m_fLastQuickShotBonus; }
	}

	/// <summary>
	/// This is called for every hit, with isClear telling whether the hit destroyed the target.
	/// Only destroying hits earn the quick-shot bonus; other hits reset the level to 0 and the
	/// bonus to 1.
	/// </summary>
	public void HitTarget(ClayDefine.TargetType type, float hitDelay, bool isClear)
	{
		ObscuredFloat score = ClayDefine.GetScore(type, isClear);
		if(type == ClayDefine.TargetType.Bomb)
		{
			FireLock();
		}

		if(isClear)
		{
			m_iLastShotLevel = ClayDefine.GetQuickShotLevel(hitDelay);
			m_fLastQuickShotBonus = ClayDefine.GetQuickShotBonus(hitDelay);
			if(m_fLastQuickShotBonus > 1.0f)
			{
				AudioManager.Instance.PlayAudioClip(quickShotAudioClip);
			}
		}
		else
		{
			m_iLastShotLevel = 0;
			m_fLastQuickShotBonus = 1.0f;
		}
		// Example: a clear Double worth 30, hit 0.6 s after launch, gets x3.0 and adds 90.
		score = score * m_fLastQuickShotBonus;

		LuckySystem.LuckyType luckyType = LuckySystem.LuckyType.None;
		if(type == ClayDefine.TargetType.LuckyA) luckyType = LuckySystem.LuckyType.TypeA;
		else if(type == ClayDefine.TargetType.LuckyB) luckyType = LuckySystem.LuckyType.TypeB;

		AddScore(score, true, ClayDefine.GetFever(type), luckyType);
	}

	public void MissTarget(ClayDefine.TargetType type, float liveTime)
	{
		// 못맞춘 타겟에 대한 처리
	}

	public void FailedFire()
	{
		StopCombo();
	}

	public int TargetCount // 한번에 날라오는 타겟 최대갯수
	{
		// Int Random.Range excludes its max, so the +1 makes the table value reachable; a max of 3
		// yields 1 to 3.
		get { return Random.Range(1, targetMaxCount[Difficulty] + 1); }
	}

	public float NextRoundDelay // 다음번 날라오는 타겟지연시간
	{
		get { return Random.Range(nextRoundDelayMin[Difficulty], nextRoundDelayMax[Difficulty]); }
	}

	public float EndPositionSize01 // 정규화된 도착지 크기
	{
		get
		{
			return endPositionSize01[Difficulty];
		}
	}

	public float ClayFireLockEndTime
	{
		get 
		{ 
			return m_fClayFireLockEndTime; 
		}
	}

	public bool IsFireLock
	{
		get
		{
			// This is compared on each read, so the lock ends by itself without any reset.
			return m_fClayFireLockEndTime > CurrentTime;
		}
	}

	public int MissDefenceCount
	{
		get
		{
			return m_iMissDefenceCount;
		}
	}

	protected override void OnInit()
	{
		// In sport item mode the round starts with sportitem_missdefence_count shields.
		if(IsSportItemMode)
		{
			AddMissDefenceCount(ClayDefine.sportitem_missdefence_count);
		}
	}

	float GetDifficultyEventTime(float time)
	{
		float leftTime = GameSportManager.Instance.GetDifficulty(GameData.Instance.CurrentGame, GameData.Instance.CurrentSportLeague);
		// The clamp at zero keeps a shifted stage from starting before the game does.
		return Mathf.Max(time - leftTime, 0.0f);
	}
}
