using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/*
// system, logic구분
1. 게임 로직을 system으로 몰아놓으면 나중에 Unit Test등을 진행하여 디버깅 하기 좋다.
그리고 예측하지 못한 상황에서 쉽게 고칠수 있다....
2. 예컨대 Update에서 Score값을 올려도 괜찮고 다른 부분에서 Score값을 올려도 괜찮은데
시스템을 만들면 Score의 값을 올릴수 있는 것을 제한할수 있다.
*/

public class BasketBallGameSystem : GameSystemBase
{
	public AudioClip cleanAudioClip;
	public AudioClip noGoalAudioClip;
	public AudioClip[] noGoalVCAudioClips;

	public SphereCollider lucky_1;
	public SphereCollider lucky_2;

	private BasketBallDefine.GoalType m_lastGoalType;
	private ObscuredInt m_lastGoalFever;
	private ObscuredFloat m_lastGoalScoreBonus;

	private bool m_isComboDefence;

	public Cloth ballCloth;

	public static new BasketBallGameSystem Instance
	{
		get {return (BasketBallGameSystem)m_instance;}
	}

	/// <summary>
	/// Sets the cloth colliders with the cloth disabled and then enabled again, so the new lucky
	/// collider pairs take effect.
	/// </summary>
	protected override void OnInit()
	{
		m_isComboDefence = false;

		ballCloth.sphereColliders = new ClothSphereColliderPair[0];

		List<ClothSphereColliderPair> clothColliderPairs = new List<ClothSphereColliderPair>();
		clothColliderPairs.Add(new ClothSphereColliderPair(lucky_1));
		clothColliderPairs.Add(new ClothSphereColliderPair(lucky_2));
		ballCloth.enabled = false;
		ballCloth.sphereColliders = clothColliderPairs.ToArray();
		ballCloth.enabled = true;
	}

	// 골 넣었을 때
	public void Goal(BasketBallDefine.GoalType type, LuckySystem.LuckyType luckyType)
	{
		ObscuredFloat scoreAdd = BasketBallDefine.GetScore(type);

		if (type == BasketBallDefine.GoalType.Clean)
			AudioManager.Instance.PlayAudioClip(cleanAudioClip);

		// 점수 넣고
		AddScore(CheckCri(scoreAdd, CommonDefine.Game.BasketBall), true, true, luckyType);

		// Ingame Score Table에 넣어 줌
		m_lastGoalType = type;
		m_lastGoalFever = feverSystem.CurrentFever;
		// Keeps the fever and score bonus from the moment of the goal, for the in-game score
		// table.
		m_lastGoalScoreBonus = TotalScoreBonus;
	}

	public void GoalOnlyScore(LuckySystem.LuckyType luckyType)
	{
		// Adds the normal goal score without the second AddScore flag that Goal passes as true.
		ObscuredFloat scoreAdd = BasketBallDefine.GetScore(BasketBallDefine.GoalType.Normal);
		AddScore(CheckCri(scoreAdd, CommonDefine.Game.BasketBall), false, true, luckyType);
	}

	// 공이 골을 넣지 못했을 때
	public void NoGoal()
	{
		// Combo defence spends itself on one miss and turns it into a clean goal instead of
		// breaking the combo.
		if (m_isComboDefence)
		{
			Goal(BasketBallDefine.GoalType.Clean, LuckySystem.LuckyType.None);
			m_isComboDefence = false;
		}
		else
		{
			StopCombo();

			// Skips the miss sounds while a clean-goal or miss sound is still playing, so they
			// never overlap.
			if (!AudioManager.Instance.IsPlaying(cleanAudioClip) && !AudioManager.Instance.IsPlaying(noGoalAudioClip))
			{
				AudioManager.Instance.PlayAudioClip(noGoalAudioClip);
				if (noGoalVCAudioClips.Length > 0)
				{
					AudioManager.Instance.PlayAudioClip(noGoalVCAudioClips[Random.Range(0, noGoalVCAudioClips.Length)]);
				}
			}
		}
	}

	public BasketBallDefine.GoalType LastGoalType
	{
		get {return m_lastGoalType;}
	}

	public ObscuredInt LastGoalFever
	{
		get {return m_lastGoalFever;}
	}

	public ObscuredFloat LastGoalScoreBonus
	{
		get {return m_lastGoalScoreBonus;}
	}
}
