/*
 * Each time the panel opens, fills up to three mission slots, one per mission grade, from
 * ChallengeManager's mission list. It closes the panel at once when no mission is left to act on.
 * The button runs a handler the caller supplies and then closes the panel.
 */
using UnityEngine;

public class UIPopupPanelNewMission : UIPopupPanel
{
	public delegate void OnGoChallengeaAdmin();

	public GameObject btnMissionNew;
	public NewMissionSlotInfo missionInfo1;
	public NewMissionSlotInfo missionInfo2;
	public NewMissionSlotInfo missionInfo3;
	private OnGoChallengeaAdmin m_OnGoAdmin = null;

	void Awake ()
	{
		UIEventListener.Get(btnMissionNew).onClick += OnClickFunc;
	}

	protected override void OnIn(bool isFirstCall)
	{
		bool isGrade_1 = false;
		bool isGrade_2 = false;
		bool isGrade_3 = false;
		bool isAllChk = true;
		bool isAllTimeOver = true;

		MissionChallengeInfo[] arrInfo = ChallengeManager.Instance.GetChallengeMissionlsit();

		foreach(MissionChallengeInfo mInfo in arrInfo)
		{
			// Only the first mission of each grade is shown. For grades [1, 1, 3], slot 1 shows
			// the first entry, slot 2 stays hidden and slot 3 shows the third. Later duplicates
			// still count toward the completion and time checks below.
			if(mInfo.MissionGrade == CommonDefine.ChallengeMissionGrade.MissionGrade_1 && !isGrade_1)
			{
				missionInfo1.Play(mInfo.SportType, mInfo.CharId, mInfo.NpcName, mInfo.Score, mInfo.MissionGrade, mInfo.RewardType, mInfo.RewardAmount, mInfo.MissionState);
				isGrade_1 = true;
			}
			else if(mInfo.MissionGrade == CommonDefine.ChallengeMissionGrade.MissionGrade_2 && !isGrade_2)
			{
				missionInfo2.Play(mInfo.SportType, mInfo.CharId, mInfo.NpcName, mInfo.Score, mInfo.MissionGrade, mInfo.RewardType, mInfo.RewardAmount, mInfo.MissionState);
				isGrade_2 = true;
			}
			else if(mInfo.MissionGrade == CommonDefine.ChallengeMissionGrade.MissionGrade_3 && !isGrade_3)
			{
				missionInfo3.Play(mInfo.SportType, mInfo.CharId, mInfo.NpcName, mInfo.Score, mInfo.MissionGrade, mInfo.RewardType, mInfo.RewardAmount, mInfo.MissionState);
				isGrade_3 = true;
			}

			// 모두 보상을 받았는지 체크
			if(mInfo.MissionState == CommonDefine.ChallengeMissionState.NotCompleted)
			{
				isAllChk = false;
			}
				
			// 시간이 다 됐는지 체크.
			if(!mInfo.IsTimeOver())
			{
				isAllTimeOver = false;
			}
		}

		// 해당 미션이 표시될 패널을 비활성 한다.
		missionInfo1.SetActive(isGrade_1);
		missionInfo2.SetActive(isGrade_2);
		missionInfo3.SetActive(isGrade_3);

		// Closes if no mission is NotCompleted or if every mission has timed out. An empty list
		// leaves both flags true, so the panel closes with all slots hidden.
		if(isAllChk || isAllTimeOver)
		{
			// 바로 닫는다.
			Out ();
		}
	}

	public void SetGoChallengeAdminFunc(OnGoChallengeaAdmin onGoAdmin)
	{
		m_OnGoAdmin = onGoAdmin;
	}
		
	// 버튼 클릭
	private void OnClickFunc(GameObject go)
	{
		if(go == btnMissionNew)
		{
			if(m_OnGoAdmin != null)
			{
				m_OnGoAdmin ();
			}

			Out ();
		}
	}
}
