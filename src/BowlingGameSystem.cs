/*
 * Turns bowling events into score. Roll is called once per throw with the fallen pin count, Gutter
 * can mark the throw before that, and Jump adds a flat bonus. The gutter flag lasts only until the
 * next Roll clears it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 볼링 게임 데이터
/// </summary>
public class BowlingGameSystem : GameSystemBase
{
	public AudioClip strikeAudioClip;
	public AudioClip jumpAudioClip;
	public AudioClip gutterAudioClip;

	private bool m_isLastRoundStrike;
	private bool m_isGutter;

	public static new BowlingGameSystem Instance
	{
		get { return (BowlingGameSystem)m_instance; }
	}

	protected override void OnInit()
	{
		m_isLastRoundStrike = false;
		m_isGutter = false;
	}

	/// <summary>
	/// 한 번 굴린 결과: 쓰러뜨린 핀 수만큼 점수. 10개 모두면 스트라이크
	/// </summary>
	public void Roll(int pinCount, LuckySystem.LuckyType luckyType)
	{
		// A strike needs all 10 pins and no gutter; e.g. 10 pins give 100*10+1000 = 2000 before
		// CheckCri.
		m_isLastRoundStrike = (pinCount >= BowlingDefine.pinCount) && !m_isGutter;

		if (pinCount <= 0 || m_isGutter)
		{
			StopCombo();
		}
		else if (m_isLastRoundStrike)
		{
			AudioManager.Instance.PlayAudioClip(strikeAudioClip);

			ObscuredFloat score = BowlingDefine.onePinScore * pinCount + BowlingDefine.strikeScore;
			AddScore(CheckCri(score, CommonDefine.Game.Bowling), true, true, luckyType);
		}
		else
		{
			ObscuredFloat score = BowlingDefine.onePinScore * pinCount;
			AddScore(CheckCri(score, CommonDefine.Game.Bowling), false, false, luckyType);
			StopCombo();
		}

		m_isGutter = false;
	}

	// 점프대를 넘었을 때
	public void Jump()
	{
		AudioManager.Instance.PlayAudioClip(jumpAudioClip);
		AddScore(BowlingDefine.jumpScore, false, false, LuckySystem.LuckyType.None);
	}

	// 거터에 빠졌을 때: 이번 투구는 스트라이크가 될 수 없다
	public void Gutter()
	{
		// Repeated calls during one throw play the sound only once.
		if (m_isGutter)
			return;

		m_isGutter = true;
		AudioManager.Instance.PlayAudioClip(gutterAudioClip);
	}

	public bool IsLastRoundStrike
	{
		get { return m_isLastRoundStrike; }
	}
}
