/*
 * Holds one NPC mission: grade, NPC score and character, reward and mission state, plus the shared
 * challenge fields that its constructor sets directly. The constructor turns a remaining lifetime
 * in seconds into a deadline on the TimeHelper.realtimeSinceStartup clock, and IsTimeOver checks
 * against it.
 */
using UnityEngine;

public class MissionChallengeInfo : ChallengeBaseInfo
{
    CommonDefine.ChallengeMissionGrade	m_Grade;
    int									m_Score;
	int									m_CharId;
    string                              m_NpcName;
    CommonDefine.GiftItemID				m_RewardType;
    int									m_RewardAmount;
    CommonDefine.ChallengeMissionState  m_MissionState;

    public MissionChallengeInfo( CommonDefine.ChallengeType type,
                                 int missionId,
                                 CommonDefine.Game sportType,
                                 CommonDefine.ChallengeMissionGrade grade,
                                 float remainDeleteTime,
                                 int score, int charId, string npcName,
								 CommonDefine.GiftItemID rewardType,
                                 int rewardAmount,
                                 CommonDefine.ChallengeMissionState missionState )
    {
        m_Type = type;
        m_Id = missionId;
        m_SportType = sportType;
        m_Grade = grade;
        // Example: created at 100 seconds with 60 remaining gives a deadline of 160.
        m_RemainDeleteTime = remainDeleteTime + TimeHelper.realtimeSinceStartup;
        m_Score = score;
        m_CharId = charId;
        m_NpcName = npcName;
        m_RewardType = rewardType;
        m_RewardAmount = rewardAmount;
        m_MissionState = missionState;
    }

    public void ChangeMissionState( CommonDefine.ChallengeMissionState missionState )
    {
        // This is the only change allowed after construction. EndChallengeMissionGame uses it.
        m_MissionState = missionState;
    }

    public bool IsTimeOver()
    {
        // At 170 against a deadline of 160 this is max(0, -10) = 0, so the mission is over.
        // Exactly at the deadline it also counts as over.
        float remainDeleteTime = Mathf.Max(0, m_RemainDeleteTime - TimeHelper.realtimeSinceStartup );

        return (remainDeleteTime <= 0);
    }

    public CommonDefine.ChallengeMissionGrade MissionGrade
    {
        get { return m_Grade; }
    }

    public int Score
    {
        get { return m_Score; }
    }

	public int CharId
    {
        get { return m_CharId; }
    }

    public string NpcName
    {
        get { return m_NpcName; }
    }

    public CommonDefine.GiftItemID RewardType
    {
        get { return m_RewardType; }
    }

    public int RewardAmount
    {
        get { return m_RewardAmount; }
    }

    public CommonDefine.ChallengeMissionState MissionState
    {
        get{ return m_MissionState; }
    }

} // class MissionChallengeInfo
