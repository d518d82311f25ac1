/*
 * Polls SkiJumpGameSystem every frame and drives the in-game widgets from it. A score rise plays
 * the score and combo popup with the amount gained. The RashEffectShow flag restarts the perfect
 * take-off effect and is then cleared. A change of player state switches the jump gauge, the
 * speed-up guide and the distance display. Init should run at game start so the starting score is
 * not shown as a gain.
 */
using UnityEngine;

/// <summary>
/// 스키점프 인게임 UI: 플레이어 상태에 맞춰 점프 게이지, 스피드업 안내, 비행 거리, 점수를 보여준다
/// </summary>
public class SkiJumpUI : MonoBehaviour
{
	public UIIngameTournament uiIngameTournament;
	public UIIngameChallenge uiIngameChallenge;
	public UIIngameScoreCombo uiIngameScoreCombo;

	public SkiJumpJumpGaugeUI jumpGaugeUI;
	public SkiJumpSpeedUpUI speedUpUI;
	public SkiJumpMoveDistanceUI moveDistanceUI;
	public GameObject rashEffectObject;							// 퍼펙트 도약 이펙트.

	private float m_curScore;
	private SkiJumpDefine.EPlayerState m_prevState = SkiJumpDefine.EPlayerState.NONE;

	void Update()
	{
		SkiJumpGameSystem system = SkiJumpGameSystem.Instance;

		if (m_curScore < system.Score)
		{
			// Only the gain since the last frame is shown: going from 1000 to 1200 plays 200. A
			// drop just moves the baseline.
			int scorePlus = (int)(system.Score - m_curScore);
			uiIngameScoreCombo.Play(scorePlus, system.Combo, system.CurrentFever, system.LastLuckyType);
		}
		m_curScore = system.Score;

		if (system.RashEffectShow)
		{
			// Cleared here so one request plays the effect once. Turning it off and on again
			// restarts it even if it is still active.
			system.RashEffectShow = false;

			if (rashEffectObject != null)
			{
				rashEffectObject.SetActive(false);
				rashEffectObject.SetActive(true);
			}
		}

		SkiJumpDefine.EPlayerState state = system.m_Player.State;

		// m_prevState starts at NONE, so any real state seen on the first frame is applied.
		if (state != m_prevState)
		{
			ChangeState(state);
			m_prevState = state;
		}
	}

	private void ChangeState(SkiJumpDefine.EPlayerState state)
	{
		switch (state)
		{
			case SkiJumpDefine.EPlayerState.READY:
				jumpGaugeUI.Reset();
				jumpGaugeUI.Show();
				speedUpUI.Stop();
				moveDistanceUI.Remove();
				break;
			case SkiJumpDefine.EPlayerState.RNUWAY:
				speedUpUI.Play();
				break;
			case SkiJumpDefine.EPlayerState.PLANING:
				jumpGaugeUI.Hide();
				speedUpUI.Stop();
				moveDistanceUI.Start();
				break;
			case SkiJumpDefine.EPlayerState.LANDING:
				moveDistanceUI.AddJumpScore();
				break;
		}
	}

	public void PlayItem(CommonDefine.ItemType itemType)
	{
		uiIngameTournament.PlayItem(itemType);
		uiIngameChallenge.PlayItem(itemType);
	}

	public void Init()
	{
		m_curScore = SkiJumpGameSystem.Instance.Score;
	}
}
