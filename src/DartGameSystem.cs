/*
 * Keeps the dart game's scoring. Hit records the last hit's line score, multiplier and bull flag.
 * It then adds lineScore × multiplier × scoreScale, passed through the critical check, as a
 * combo-counting score. Miss breaks the combo and plays one random miss clip.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 다트 게임 데이터
/// </summary>
public class DartGameSystem : GameSystemBase
{
	public AudioClip[] missAudioClips;

	private ObscuredFloat m_lastHitLineScore;
	private ObscuredFloat m_lastScoreBonus;
	private bool m_isLastHitLineBull;
	private bool m_isLastHitHurdle;
	private DartDefine.HurdleType m_lastHurdleType;

	public static new DartGameSystem Instance
	{
		get { return (DartGameSystem)m_instance; }
	}

	protected override void OnInit()
	{
	}

	public void NextRound()
	{
	}

	/// <summary>
	/// 과녁에 꽂혔을 때: 칸 점수 x 배율 (더블, 트리플, 불스아이)
	/// </summary>
	public void Hit(float lineScore, bool isBull, float scoreBonus, LuckySystem.LuckyType luckyType)
	{
		m_lastHitLineScore = lineScore;
		m_lastScoreBonus = scoreBonus;
		m_isLastHitLineBull = isBull;

		// For example, a line score of 20 hit on a triple (3) with a scoreScale of 10 gives 600
		// before CheckCri.
		ObscuredFloat score = lineScore * scoreBonus * DartDefine.scoreScale;

		// The last-hit fields are set before the score is added, so anything reacting to the score
		// can already read this hit's values.
		AddScore(CheckCri(score, CommonDefine.Game.Dart), true, true, luckyType);
	}

	public void Miss()
	{
		StopCombo();

		if (missAudioClips != null && missAudioClips.Length > 0)
		{
			// The integer Random.Range excludes its upper bound, so every index from 0 to Length −
			// 1 can be picked.
			AudioManager.Instance.PlayAudioClip(missAudioClips[Random.Range(0, missAudioClips.Length)]);
		}
	}

	public float LastHitLineScore
	{
		get { return m_lastHitLineScore; }
	}

	public float LastScoreBonus
	{
		get { return m_lastScoreBonus; }
	}

	public bool IsLastHitLineBull
	{
		get { return m_isLastHitLineBull; }
	}

	public bool IsLastHitHurdle
	{
		get { return m_isLastHitHurdle; }
	}

	public DartDefine.HurdleType LastHurdleType
	{
		get { return m_lastHurdleType; }
	}
}
