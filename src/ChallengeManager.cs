/*
 * Keeps the client's challenge lists in memory: challenges this player sent, ones received from
 * friends, revenge entries made after losing a received challenge, and NPC missions. The Add
 * methods silently drop duplicates, entries for unknown friends or unsupported sports, and some
 * expired ones. Remove, Get and the combined list methods find entries by id and player UID. A
 * play session runs in order: SetChallengeInfo or one of its wrappers stores the selection,
 * PlayGame builds the opponent record, then EndChallengeGame or EndChallengeMissionGame updates
 * the lists and the saved per-player play count. A server-reported received count drives the
 * new-challenge badge.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeManager
{
	#region member variable

    /// <summary>
    /// Sent challenges. AddSendChallengeInfo keeps at most one entry for each key that IsCompare
    /// matches.
    /// </summary>
    List<SendChallengeInfo>    m_listSendChallengeInfo = new List<SendChallengeInfo>();
    List<ReceiveChallengeInfo> m_listReceiveChallengeInfo = new List<ReceiveChallengeInfo>();
    /// <summary>
    /// Revenge entries live one hour each and are pruned only when GetChallengelist runs.
    /// </summary>
    List<ChallengeBaseInfo>    m_listRevengeChallengeInfo = new List<ChallengeBaseInfo>();
    List<MissionChallengeInfo> m_listMissionChallengeInfo = new List<MissionChallengeInfo>();

	string					m_SelectChallengeUID;			// 도전 할 선택한 친구
	CommonDefine.Game		m_PlayChallengeGame;			// 선택한 게임
	/// <summary>
	/// SetNewChallengeInfo stores -1 here, and IsChallengeInfo tests for that value.
	/// </summary>
	int						m_PlayChallengeId;				// missionId = -1 is not Mission
	CommonDefine.ChallengeType m_PlayChallengeType;			// 세션생성타입

    /// <summary>
    /// Opponent record built by PlayGame. EndChallengeGame reads it for ReChallenge, and
    /// PlayCahllengeInfo exposes it.
    /// </summary>
    ReceiveChallengeInfo    m_PlayChallengeInfo;

	// 실제 서버에서 내려오는 챌린지수/ NotificationCnt와 비교해서 같으면 token이 갱신된 것
	int	m_iRealReceiveChallengeCnt;
	// token이 갱신되어 이미 뱃지가 나왔는지 여부 token이 갱신되었지만 메뉴에 진입할 경우는 사라짐
	bool	m_isNewChallenge;

    /// <summary>
    /// The constructor loads a file named from AccountManager.Instance.UID, so the account UID must
    /// be set before Instance is first read.
    /// </summary>
    ChallengePlayerData m_ChallengePlayData = new ChallengePlayerData();
	#endregion

	#region static funtion & variable

	private static ChallengeManager	m_instace = null;

	/// <summary>
	/// Created lazily on first access and reused afterwards.
	/// </summary>
	public static ChallengeManager Instance
    {
        get
        {
            if (m_instace == null)
            {
                m_instace = new ChallengeManager();
            }

            return m_instace;
        }
    }

	#endregion

	#region member function

    public ChallengeManager()
	{
    }

    public void AddSendChallengeInfo( int challengeId,
                                      string targetUId, 
                                      CommonDefine.ChallengeState challengeState, 
                                      CommonDefine.Game sportType, 
                                      int myScore, 
                                      int targetScore, 
                                      int remainDeleteTime)
    {
        // The duplicate check runs before validation, so adding again never updates an existing
        // entry's state or scores.
        if (GetSendChallengeInfo(challengeId, targetUId) != null)
        {
            return;
        }

        // Idle or already expired sent challenges are not listed.
        if (challengeState == CommonDefine.ChallengeState.ChallengeIdle ||
            remainDeleteTime <= 0)
        {
            return;
        }

        // Only players found in FriendManager's game friend list are kept. Others are dropped
        // without notice.
        GameFriendInfo info = FriendManager.Instance.GetGameFriend(targetUId);
        if (info == null)
        {
            return;
        }

        if (!GameSportManager.Instance.IsSport(sportType))
        {
            return;
        }

        // The type is always NewChallenge, whatever the challenge state is.
        SendChallengeInfo challengeInfo = new SendChallengeInfo(CommonDefine.ChallengeType.NewChallenge, 
                                                                challengeId,
                                                                targetUId, 
                                                                sportType, 
                                                                remainDeleteTime, 
                                                                challengeState,
                                                                myScore,
                                                                targetScore);

        m_listSendChallengeInfo.Add(challengeInfo);
    }

    public void AddReceiveChallengeInfo( int challengeId,
                                         string fromUId, 
                                         CommonDefine.Game sportType, 
                                         int fromScore, 
                                         int fromCharId, 
                                         int fromEquipId,
                                         int remainDeleteTime)
    {
        if (GetReceiveChallengeInfo(challengeId, fromUId) != null)
        {
            return;
        }

        if (remainDeleteTime <= 0)
        {
            return;
        }

        GameFriendInfo info = FriendManager.Instance.GetGameFriend(fromUId);
        if (info == null)
        {
            return;
        }

        if (!GameSportManager.Instance.IsSport(sportType))
        {
            return;
        }

        // Stores the challenger's score, character and equipment so PlayGame can build the
        // opponent when the challenge is accepted.
        ReceiveChallengeInfo challengeInfo = new ReceiveChallengeInfo(CommonDefine.ChallengeType.Accept,
                                                                    challengeId,
                                                                    fromUId,
                                                                    sportType,
                                                                    remainDeleteTime,
                                                                    fromScore,
                                                                    fromCharId,
                                                                    fromEquipId);

        m_listReceiveChallengeInfo.Add(challengeInfo);
    }

    public void AddRevengeChallengeInfo(int challengeId,
                                        string uId,
                                        CommonDefine.Game sportType)
    {
        if (GetRevengeChallengeInfo(challengeId, uId) != null)
        {
            return;
        }

        GameFriendInfo info = FriendManager.Instance.GetGameFriend(uId);
        if (info == null)
        {
            return;
        }

        if (!GameSportManager.Instance.IsSport(sportType))
        {
            return;
        }

        // Fixed one-hour lifetime. UpdateRevengeChallegeInfo compares RemainDeleteTime against
        // realtimeSinceStartup to expire the entry.
        const int remainDeleteTime = 3600; // 1시간
        ChallengeBaseInfo challengeInfo = new ChallengeBaseInfo(CommonDefine.ChallengeType.ReChallenge,
                                                                challengeId,
                                                                uId,
                                                                sportType,
                                                                remainDeleteTime);
        m_listRevengeChallengeInfo.Add(challengeInfo);
    }

    public void AddMissionChallengeInfo(int missionId,
                                       CommonDefine.Game sportType,
                                       CommonDefine.ChallengeMissionGrade missionGrade,
                                       int charId,
                                       int score,
                                       string NpcName,
                                       int remainDeleteTime,
                                       CommonDefine.GiftItemID rewardType,
                                       int rewardAmount,
                                       CommonDefine.ChallengeMissionState missionState)
    {
        // Missions skip the friend and lifetime checks. Expired missions are still added and are
        // later filtered by IsTimeOver in GetChallengeMissionIngCnt.
        if ( GetMissionChallengeInfo( missionId) != null)
        {
            return;
        }

        if (!GameSportManager.Instance.IsSport(sportType))
        {
            return;
        }

        MissionChallengeInfo info = new MissionChallengeInfo(CommonDefine.ChallengeType.Mission,
                                                            missionId,
                                                            sportType,
                                                            missionGrade,
                                                            remainDeleteTime,
                                                            score,
                                                            charId,
                                                            NpcName,
                                                            rewardType,
                                                            rewardAmount,
                                                            missionState);
        m_listMissionChallengeInfo.Add(info);
    }

    public void RemoveSendChallengeInfo(int challengeId, string uId)
    {
        foreach (SendChallengeInfo info in m_listSendChallengeInfo)
        {
            if (info.IsCompare(challengeId, uId))
            {
                // remove
                m_listSendChallengeInfo.Remove(info);
                // The break is required. Removing from the list inside foreach invalidates the
                // enumerator, so continuing the loop would throw. Only the first match is removed.
                break;
            }
        }
    }

    public void RemoveReceiveChallengeInfo(int challengeId, string uId)
    {
        foreach (ReceiveChallengeInfo info in m_listReceiveChallengeInfo)
        {
            if (info.IsCompare(challengeId, uId))
            {
                // remove
                m_listReceiveChallengeInfo.Remove(info);
                // Same single-match removal as RemoveSendChallengeInfo.
                break;
            }
        }
    }

    public void RemoveRevengeInfo(int challengeId, string uId)
    {
        foreach (ChallengeBaseInfo info in m_listRevengeChallengeInfo)
        {
            if (info.IsCompare(challengeId, uId))
            {
                // remove
                m_listRevengeChallengeInfo.Remove(info);
                break;
            }
        }
    }

    public void RemoveMissionInfo(int missionId)
    {
        foreach (MissionChallengeInfo info in m_listMissionChallengeInfo)
        {
            if (info.ID == missionId)
            {
                // remove
                m_listMissionChallengeInfo.Remove(info);
                // Missions match on ID alone, with no player UID.
                break;
            }
        }
    }

    public void AllRemoveSendChallengeInfo()
    {
        m_listSendChallengeInfo.Clear();
    }

    public void AllRemoveReceiveChallengeInfo()
    {
        m_listReceiveChallengeInfo.Clear();
    }

    public void AllRemoveRevengeInfo()
    {
        m_listRevengeChallengeInfo.Clear();
    }

    public void AllRemoveMissionInfo()
    {
        m_listMissionChallengeInfo.Clear();
    }

    /// <summary>
    /// Linear search that returns null when nothing matches. The Add methods rely on this for their
    /// duplicate checks.
    /// </summary>
    public SendChallengeInfo GetSendChallengeInfo(int challengeId, string uId)
    {
        foreach (SendChallengeInfo info in m_listSendChallengeInfo)
        {
            if (info.IsCompare(challengeId, uId))
            {
                return info;
            }
        }

        return null;
    }

    public ReceiveChallengeInfo GetReceiveChallengeInfo(int challengeId, string uId)
    {
        foreach (ReceiveChallengeInfo info in m_listReceiveChallengeInfo)
        {
            if (info.IsCompare(challengeId, uId))
            {
                return info;
            }
        }

        return null;
    }

    public ChallengeBaseInfo GetRevengeChallengeInfo(int challengeId, string uId)
    {
        foreach (ChallengeBaseInfo info in m_listRevengeChallengeInfo)
        {
            if (info.IsCompare(challengeId, uId))
            {
                return info;
            }
        }

        return null;
    }

    public MissionChallengeInfo GetMissionChallengeInfo(int missionId)
    {
        foreach (MissionChallengeInfo info in m_listMissionChallengeInfo)
        {
            if (info.ID == missionId)
            {
                return info;
            }
        }

        return null;
    }

    public ChallengeBaseInfo[] GetChallengelist()
    {
        // Prunes first, so expired revenge entries never appear in the result.
        UpdateRevengeChallegeInfo();

        // Missions are not included. Use GetChallengeMissionlsit for them.
        List<ChallengeBaseInfo> allList = new List<ChallengeBaseInfo>();

        foreach (SendChallengeInfo info in m_listSendChallengeInfo)
        {
            allList.Add(info);
        }

        foreach (ReceiveChallengeInfo info in m_listReceiveChallengeInfo)
        {
            allList.Add(info);
        }

        foreach (ChallengeBaseInfo info in m_listRevengeChallengeInfo)
        {
            allList.Add(info);
        }

        // Sorted by friend name. Entries whose friend is unknown sort last.
        allList.Sort(CompareRankInfo);

        // ToArray returns a new array, so callers can reorder it without touching the stored
        // lists. The elements are the same objects.
        return allList.ToArray();
    }

    public MissionChallengeInfo[] GetChallengeMissionlsit()
    {
        return m_listMissionChallengeInfo.ToArray();
    }

    /// <summary>
    /// The count comes from ChallengePlayerData's file, so it survives restarts.
    /// </summary>
    public int ChallengePlayCount(string uId)
    {
        return m_ChallengePlayData.GetPlayCount(uId);
    }

    public void SetNewChallengeInfo(string uId)
    {
        // Uses id -1 and Game.None, so IsChallengeInfo reads false afterwards.
        SetChallengeInfo(uId, CommonDefine.ChallengeType.NewChallenge, -1, CommonDefine.Game.None);
    }

    public void SetMissionChallengeInfo(CommonDefine.ChallengeType challenegType, int missionId, CommonDefine.Game game)
    {
        // A mission has no player, so the stored UID is empty.
        SetChallengeInfo(string.Empty, challenegType, missionId, game);
    }

    /// <summary>
    /// Only records the selection. Nothing is checked until PlayGame uses it.
    /// </summary>
    public void SetChallengeInfo(string uId, CommonDefine.ChallengeType challenegType, int challengeId, CommonDefine.Game game)
    {
        m_SelectChallengeUID = uId;
        m_PlayChallengeType = challenegType;
        m_PlayChallengeGame = game;
        m_PlayChallengeId = challengeId;
    }

    /// <summary>
    /// Builds m_PlayChallengeInfo according to the stored challenge type. Any other type leaves the
    /// previous record in place. SetChallengeInfo must have run first.
    /// </summary>
    public void PlayGame(CommonDefine.Game game)
    {
        if (m_PlayChallengeType == CommonDefine.ChallengeType.NewChallenge ||
            m_PlayChallengeType == CommonDefine.ChallengeType.ReChallenge)
        {
            int charId = 0;
            int euqipId = 0;

            // For an unknown friend, character and equipment stay 0.
            GameFriendInfo info = FriendManager.Instance.GetGameFriend(m_SelectChallengeUID);
            if (info != null)
            {
                // The character lookup uses the game argument, while the record's sport is
                // m_PlayChallengeGame.
                GameFriendInfo.SportInfo sportInfo = info.GetSportInfo(game);
                charId = sportInfo.characterID;
                euqipId = sportInfo.equipID;
            }
            // Score and lifetime are 0 because a new or revenge challenge has no opponent score
            // yet.
            m_PlayChallengeInfo = new ReceiveChallengeInfo(m_PlayChallengeType, m_PlayChallengeId,
                                                            m_SelectChallengeUID,
                                                            m_PlayChallengeGame,
                                                            0,
                                                            0,
                                                            charId, euqipId);
        }
        else if (m_PlayChallengeType == CommonDefine.ChallengeType.Accept)
        {
            // The received entry must still be listed here. EndChallengeGame removes it only
            // afterwards.
            ReceiveChallengeInfo receiveInfo = GetReceiveChallengeInfo(m_PlayChallengeId, m_SelectChallengeUID);

            m_PlayChallengeInfo = new ReceiveChallengeInfo( m_PlayChallengeType, m_PlayChallengeId,
                                                            m_SelectChallengeUID,
                                                            m_PlayChallengeGame, 0,
                                                            receiveInfo.FromScore,
                                                            receiveInfo.FromCharId, receiveInfo.FromEquipId);
        }
        else if (m_PlayChallengeType == CommonDefine.ChallengeType.Mission)
        {
            // The opponent is the mission's NPC: score and character come from the mission, and
            // equipment is 0.
            MissionChallengeInfo info = GetMissionChallengeInfo(m_PlayChallengeId);

            m_PlayChallengeInfo = new ReceiveChallengeInfo( m_PlayChallengeType, m_PlayChallengeId,
                                                            string.Empty,
                                                            m_PlayChallengeGame, 0,
                                                            info.Score,
                                                            info.CharId, 0);
        }
    }

    /// <summary>
    /// Dispatches on the challengeType argument, not on the stored play type.
    /// </summary>
    public void EndChallengeGame(CommonDefine.ChallengeType challengeType, 
                                int challengeId,
                                 string uId,
                                 CommonDefine.ChallengeState challengeState,
                                 CommonDefine.Game game, 
                                 int score,
                                 int remainDeleteTime, 
                                 bool isWin)
    {
        // A new challenge becomes a sent entry with this player's score and a target score of 0.
        // AddSendChallengeInfo still drops it for an Idle state or a remainDeleteTime of zero or
        // less.
        if (challengeType == CommonDefine.ChallengeType.NewChallenge)
        {
            // 도전 신청한 챌린지 state
            ChallengeManager.Instance.AddSendChallengeInfo(challengeId,
                                                            uId,
                                                            challengeState,
                                                            game,
                                                            score,
                                                            0,
                                                            remainDeleteTime);
        }
        else if (challengeType == CommonDefine.ChallengeType.ReChallenge)
        {
			// 다시 도전하는 챌린지는 삭제한다.
            RemoveRevengeInfo(m_PlayChallengeInfo.ID, m_PlayChallengeInfo.PlayerUID);
        }
        else if (challengeType == CommonDefine.ChallengeType.Accept)
        {
            // 도전 받은 챌린지 삭제
            RemoveReceiveChallengeInfo(challengeId, uId);

            // LOSE나 NoContest 일때는 리벤지 리스트에 넣어준다.
            if (!isWin)
            {
                // The revenge entry uses the same id and player and lasts one hour.
                AddRevengeChallengeInfo(challengeId, uId, game);
            }
        }

		// Runs for every type. The ReChallenge branch removes using m_PlayChallengeInfo rather
		// than the parameters, so PlayGame must have run first. The new count is written to disk
		// at once.
		m_ChallengePlayData.PlayChallenge(uId);
    }

    public void EndChallengeMissionGame(int missionId, CommonDefine.ChallengeMissionState missionState)
    {
        // The mission must exist in the list. ChangeMissionState is its only state setter.
        MissionChallengeInfo info = ChallengeManager.Instance.GetMissionChallengeInfo(missionId);
        info.ChangeMissionState(missionState);
    }

    // 서버에서 내려오는 챌린지수/Notification TAG로 갱신되었는지 확인
    public void SetRealReceiveChallengeCnt(int challengeCnt)
    {
        // The flag is reset on every call, so a call with an unchanged count clears the badge.
        m_isNewChallenge = false;


        if (m_iRealReceiveChallengeCnt != challengeCnt)
        {
            // Example: stored 2 and server 3 raises the badge. Stored 3 and server 1 does not, but
            // stores 1, so a later rise to 2 raises it again. A count of 0 never does.
            if (0 < challengeCnt && m_iRealReceiveChallengeCnt < challengeCnt)
                m_isNewChallenge = true;

            m_iRealReceiveChallengeCnt = challengeCnt;
        }

    }

    // 뱃지 표시 상태를 원하는 상황에서 지워줌
    public void DisableNewChallenge()
    {
        m_isNewChallenge = false;
    }

    public int GetChallengeMissionIngCnt()
    {
        int missionCnt = 0;

        // Counts missions in the Ing state that are not timed out. Expired missions stay in the
        // list.
        foreach (MissionChallengeInfo info in m_listMissionChallengeInfo)
        {
            if (info.MissionState == CommonDefine.ChallengeMissionState.Ing)
            {
                if (!info.IsTimeOver())
                {
                    missionCnt++;
                }
            }
        }

        return missionCnt;
    }

    #endregion

    #region local fuction

    /// <summary>
    /// Collects expired entries first, then removes them, because removing while looping over the
    /// same list would invalidate the enumerator.
    /// </summary>
    void UpdateRevengeChallegeInfo()
    {
        List<ChallengeBaseInfo> removelist = new List<ChallengeBaseInfo>();

        foreach (ChallengeBaseInfo info in m_listRevengeChallengeInfo)
        {
            // A negative value means the deadline has passed.
            float remainDeleteTime = info.RemainDeleteTime - TimeHelper.realtimeSinceStartup;
            if (remainDeleteTime < 0)
            {
                removelist.Add(info);
            }
        }

        foreach (ChallengeBaseInfo info in removelist)
        {
            RemoveRevengeInfo(info.ID, info.PlayerUID);
        }

        removelist.Clear();
    }

    /// <summary>
    /// When both friends are known, they compare by name with string.CompareTo, which is
    /// culture-sensitive. Known friends come before unknown ones. Two unknowns compare equal, and
    /// List.Sort is unstable, so their relative order is not fixed.
    /// </summary>
    int CompareRankInfo(ChallengeBaseInfo info1, ChallengeBaseInfo info2)
    {
        GameFriendInfo ginfo1 = FriendManager.Instance.GetGameFriend(info1.PlayerUID);
        GameFriendInfo ginfo2 = FriendManager.Instance.GetGameFriend(info2.PlayerUID);

        if (ginfo1 != null && ginfo2 != null)
        {
            return ginfo1.Name.CompareTo(ginfo2.Name);
        }

        if (ginfo1 != null)
        {
            return -1;
        }

        if (ginfo2 != null)
        {
            return 1;
        }

        return 0;
    }

    #endregion

    #region query

	public int SendChallengeInfoCnt
	{
        get { return m_listSendChallengeInfo.Count; }
	}

	public int ReceiveChallengeInfoCnt
    {
        get { return m_listReceiveChallengeInfo.Count; }
	}

	public int RevengeChallengeInfoCnt
    {
        get { return m_listRevengeChallengeInfo.Count; }
	}

    public int MissionChallengeInfoCnt
    {
        get { return m_listMissionChallengeInfo.Count; }
    }

	public int ChallengeTotalCnt
	{
		// Missions are not counted.
		get { return SendChallengeInfoCnt + ReceiveChallengeInfoCnt + RevengeChallengeInfoCnt; }
	}

	// 실제 확인되지 않은 서버에서 내려온 챌린지 수
	public int RealReceiveChallengeCnt
    {
        get { return m_iRealReceiveChallengeCnt; }
	}

    public string SelectChallengeUID
	{
        get { return m_SelectChallengeUID; }
	}

	public CommonDefine.Game PlayChallengeGame
	{
        get { return m_PlayChallengeGame; }
	}

    public int PlayChallengeId
    {
        get { return m_PlayChallengeId; }
    }

	public CommonDefine.ChallengeType PlayChallengeType
	{
        get { return m_PlayChallengeType; }
	}

	public bool IsChallengeInfo
	{
        // False only when the id is -1, as SetNewChallengeInfo stores.
        get { return (PlayChallengeId != -1); }
	}

	public bool IsNewChallenge
	{
		get
		{
            // This getter changes state. If the badge is set but no received challenges are
            // listed, it clears the badge and zeroes the stored count, so the next positive server
            // count raises the badge again.
            if (m_isNewChallenge == true)
            {
                if (0 >= ReceiveChallengeInfoCnt) // 내 챌린지
                {
                    m_isNewChallenge = false;
                    m_iRealReceiveChallengeCnt = 0;
                }
            }

			return m_isNewChallenge;
		}
	}

    public ReceiveChallengeInfo PlayCahllengeInfo
    {
        get { return m_PlayChallengeInfo; }
    }

	#endregion

} // public class ChallengeManager
