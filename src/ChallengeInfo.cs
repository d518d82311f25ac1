/*
 * Holds one friend challenge, sent or received, with its id, the other player's uid, sport and
 * deletion deadline. The subclasses add what differs: the state and both scores of a sent
 * challenge, or the sender's score, character and equipment for a received one. Each constructor
 * turns the remaining time into an absolute deadline on the realtimeSinceStartup clock.
 */
using UnityEngine;

public class ChallengeBaseInfo
{
    protected CommonDefine.ChallengeType m_Type;       // Send or Receive
    protected int m_Id;
    protected string m_PlayerUID;
    protected CommonDefine.Game m_SportType;
    protected float m_RemainDeleteTime;

    public ChallengeBaseInfo()
    { }

    public ChallengeBaseInfo(CommonDefine.ChallengeType type, int Id, string uId, CommonDefine.Game sportType, float remainDeleteTime)
    {
        m_Type = type;
        m_Id = Id;
        m_PlayerUID = uId;
        m_SportType = sportType;
        // Stored as a deadline, e.g. 600 s remaining at 50 s since startup gives 650; subtract
        // TimeHelper.realtimeSinceStartup from it to find what is left.
        m_RemainDeleteTime = remainDeleteTime + TimeHelper.realtimeSinceStartup;
    }

    /// <summary>
    /// A challenge matches only when both the id and the player uid are equal.
    /// </summary>
    public bool IsCompare(int challengeId, string uId)
    {
        return (m_Id == challengeId && m_PlayerUID == uId);
    }

    public CommonDefine.ChallengeType Type { get { return m_Type; } }
    public int ID { get { return m_Id; } }
    public string PlayerUID { get { return m_PlayerUID; } }
    public CommonDefine.Game SportType { get { return m_SportType; } }
    public float RemainDeleteTime { get { return m_RemainDeleteTime; } }
};

public class SendChallengeInfo : ChallengeBaseInfo
{
    private CommonDefine.ChallengeState m_ChallengeState;
    private int m_MyScore;
    private int m_TargetScore;

    /// <summary>
    /// Runs the parameterless base constructor and sets the inherited fields itself, using the same
    /// deadline rule as the base.
    /// </summary>
    public SendChallengeInfo(CommonDefine.ChallengeType type, int Id, string uId, CommonDefine.Game sportType, float remainDeleteTime,
        CommonDefine.ChallengeState challengeState, int myScore, int targetScore)
    {
        m_Type = type;
        m_Id = Id;
        m_PlayerUID = uId;
        m_SportType = sportType;
        m_RemainDeleteTime = remainDeleteTime + TimeHelper.realtimeSinceStartup;
        m_ChallengeState = challengeState;
        m_MyScore = myScore;
        m_TargetScore = targetScore;
    }

    public CommonDefine.ChallengeState ChallengeState { get { return m_ChallengeState; } }
    public int MyScore { get { return m_MyScore; } }
    public int TargetScore { get { return m_TargetScore; } }
};

public class ReceiveChallengeInfo : ChallengeBaseInfo
{
    private int m_FromScore;
    private int m_FromCharId;
    private int m_FromEquipId;

    /// <summary>
    /// Sets the inherited fields directly, as SendChallengeInfo does, with the same deadline rule.
    /// </summary>
    public ReceiveChallengeInfo(CommonDefine.ChallengeType type, int Id, string uId, CommonDefine.Game sportType, float remainDeleteTime,
        int fromScore, int fromCharID, int fromEquipId)
    {
        m_Type = type;
        m_Id = Id;
        m_PlayerUID = uId;
        m_SportType = sportType;
        m_RemainDeleteTime = remainDeleteTime + TimeHelper.realtimeSinceStartup;
        m_FromScore = fromScore;
        m_FromCharId = fromCharID;
        m_FromEquipId = fromEquipId;
    }

    public int FromScore { get { return m_FromScore; } }
    public int FromCharId { get { return m_FromCharId; } }
    public int FromEquipId { get { return m_FromEquipId; } }
}
