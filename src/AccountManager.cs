/*
 * Holds one player's account state in a single shared instance that is created on first use. This
 * covers identity, level and experience, currencies, stamina, per-sport scores, the bonus buff,
 * reward lists and assorted flags. Login fills most fields from server values, and later calls
 * such as FinishGame, SetStamina or PlayGiftItem overwrite them as results arrive. Several timers
 * are stored as absolute points on TimeHelper.realtimeSinceStartup or Utility.CurrentUtcTime, so
 * their properties work out remaining time and recharge on each read instead of being ticked.
 * FinishGame recomputes an account-wide weekly total from the per-sport best scores after each
 * counted game.
 */
using System.Collections.Generic;
using UnityEngine;
using static CommonDefine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A plain class, not a MonoBehaviour, so it lives outside any scene and is reached through
/// Instance.
/// </summary>
public class AccountManager
{
    /// <summary>
    /// Empty until Login runs; IsLogin reports true only once this holds a non-empty value.
    /// </summary>
    private string m_uid = string.Empty;
    private string m_fbid = string.Empty;
    private string m_name = string.Empty;
    private string m_profileUrl = string.Empty;
    private string m_country = string.Empty;

    public bool nottipAgain;
    private bool misTip;

    /// <summary>
    /// Holds the offset value written by the EquipHaveCount setter, not the raw number that was
    /// assigned.
    /// </summary>
    private int mequipcount = 0;

    private int mPkCount = 0;

    #region [ 게임 정보 ]
    private bool m_isAgree;
    private bool m_IsFirstChallenge = false;
    private int m_token;

    private bool m_isFirstLogin;
    private int m_iFirstLoginGameMoney;
    private int m_iFirstLoginCash;
    private int m_iFirstLoginPreventLevDownCnt;

    private float m_fExp;
    private int m_iLevel;

    private int m_iMaxStaminaCount;
    private int m_iCurrentStaminaCount;
    /// <summary>
    /// This is a realtimeSinceStartup anchor, not a duration. It is set so that the time elapsed
    /// since it equals the recovery period minus the server's remaining seconds.
    /// </summary>
    private float m_fCurrentStaminaRecoveryTime;
    private bool m_isReceiveStamina;

    private bool m_isViewLastWeekRank;

    private int m_iGameMoney;
    private int m_iCash;

    private float m_fBestScore;
    private float m_fWeeklyBestScore;

    private bool m_isLastGameBestScoreNewRecord;
    private bool m_isLastGameWeeklyBestScoreNewRecord;

    private int m_iGoldMedalCount;
    private int m_iSilverMedalCount;
    private int m_iBronzeMedalCount;

    private int m_iChallengeWin;
    private int m_iChallengeLose;
    private int m_iLadderScore;
    private bool m_isReceiveChallenge;

    private int m_iBonusBuffGrade;
    /// <summary>
    /// Absolute expiry on realtimeSinceStartup, written by SetBonusBuff; BonusBuffKeepTime turns it
    /// back into seconds left.
    /// </summary>
    private float m_fBonusBuffKeepTime;

    private int m_iRecommendCount;
    private int m_iRecommendCountForLeague;// 리그 이후 친구초대 수량
    private int m_iGiftPoint;
    /// <summary>
    /// Filled by AddLevelUpReward and emptied by each counted FinishGame, so rewards must be added
    /// after FinishGame to be seen.
    /// </summary>
    private List<LevelUpReward> m_vLevelUpReward = new List<LevelUpReward>();

    /// <summary>
    /// Together with the next field this accumulates seconds: the next field holds the running
    /// total and this one the moment it was last brought up to date.
    /// </summary>
    private float m_fSavedGameMoneyStartUpTime;
    private float m_fSavedGameMoneyTime;

    private bool m_isLastGameLevelUp;
    private int m_iLastGamePrevLevel;

    private GiftItemID m_sendGiftItemID = GiftItemID.None;

    private bool m_isWriteReview;

    private bool m_isFirstBuySCItem;
    private bool m_isLessLevReward;

    //크로스 프로모션 이벤트
    private bool m_isEventSwitchCrossPromotion;

    //사전예약 이벤트
    private bool m_isEventSwitchAdvanceReservation;

    //사전예약 여부
    private bool m_isAdvanceReservation;

    private int m_sendGiftItemCount;

    // 출석체크
    private bool m_isShowDailyReward = false;
    private int m_iDailyAttendanceRewardMaxCnt;
    private int m_iDailyAttendanceCnt;
    private int m_iDailyAttendanceNextRewardTime;
    private List<DailyReward> m_vDailyReward = new List<DailyReward>();

    private bool m_isShowEventItem = false;
    private int m_eventItemCount;
    private int m_iBuyCashCount;

    //총 게임수 만족 및 레벨에 따른 이벤트 보상
    private bool m_isPlayGameCntReward;

    /// <summary>
    /// Backing field for Instance; ClearAll replaces it with a new object.
    /// </summary>
    private static AccountManager m_instance;

    #endregion

    #region [ 스포츠 정보 ]
    /// <summary>
    /// Per-sport record. The scores use ObscuredFloat, which converts implicitly to and from float,
    /// so the comparisons and Mathf.Max calls below work on plain values.
    /// </summary>
    private class SportInfo
    {
        public ObscuredFloat bestScore;
        public ObscuredFloat weeklyBestScore;
        public bool isLastGameBestScoreNewRecord;
        public bool isLastGameWeeklyBestScoreNewRecord;
        public int totalPlayCount;
    }

    /// <summary>
    /// An entry is created by the first SetSportInfo or counted FinishGame for a sport; the getters
    /// treat a missing sport as zero scores and no record.
    /// </summary>
    private Dictionary<Game, SportInfo> m_dictSportInfo = new Dictionary<Game, SportInfo>();

    #endregion///=============================

    #region [ 토너먼트 정보 ]

    /// <summary>
    /// Absolute end time in Utility.CurrentUtcTime units, not a countdown; TournamentRemainTime
    /// derives the seconds left from it.
    /// </summary>
    private int m_tournamentEndTime;
    /// <summary>
    /// Set only through SetSpinWheelCosts, where a negative input keeps the current value.
    /// </summary>
    int m_SpinWheelRefreshCost;
    int m_SpinWheelCost;

    #endregion///=============================
    #region [ 랭킹 화폐 ]

    private int m_RankCurrency;

    #endregion

    #region 심사
    bool m_isCensorship = false;
    public bool IsCensorship
    {
        get
        {
            return m_isCensorship;
        }
        set
        {
            m_isCensorship = value;
        }
    }

    #endregion
    private bool m_isReview = false;
    public bool IsReview
    {
        get
        {
            return m_isReview;
        }
        set
        {
            m_isReview = value;
        }
    }

    /// <summary>
    /// Null until SetSportsData runs; the EquipHaveCount setter reads its Count and needs it set
    /// first.
    /// </summary>
    private Dictionary<string, bool> m_sportsData = null;

    /// <summary>
    /// Zero means no share step yet. CurrentShareReward reads that as 1, and UpdateShareReward
    /// cycles the value through 1 to 10.
    /// </summary>
    private int m_CurrentShareReward = 0;
    private int m_challengeGameCount;

    #region [ Singleton ]
    /// <summary>
    /// Created on first access and kept until ClearAll swaps in a fresh object.
    /// </summary>
    public static AccountManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AccountManager();
            }

            return m_instance;
        }
    }
    #endregion///=============================

    /// <summary>
    /// Replaces the shared instance with an empty one. Any reference taken from Instance earlier
    /// still points at the old object and its data.
    /// </summary>
    public void ClearAll()
    {
        m_instance = new AccountManager();
    }

    public void UpdateAccount(string name, string profileUrl)
    {
        m_name = name;
        m_profileUrl = profileUrl;
    }

    /// <summary>
    /// Copies the server's login snapshot into the fields. Remaining stamina recovery seconds
    /// become the recovery anchor, saved-money minutes become seconds with a start stamp, and the
    /// buff duration becomes an expiry. Per-sport data, reward lists and tutorial progress are left
    /// as they were.
    /// </summary>
    public void Login(
        bool isAgree,
        int token,
        string uid,
        string fbid,
        string name,
        string profileUrl,
        string country,
        bool isFirstLogin,
        float exp,
        int level,
        int maxStaminaCount,
        int currentStaminaCount,
        float remainStaminaRecoveryTime,
        bool isReceiveStamina,
        int gameMoney,
        int cash,
        float bestScore,
        float weeklyBestScore,
        int goldMedalCount,
        int silverMedalCount,
        int bronzeMedalCount,
        int bonusBuffGrade,
        float bonusBuffTime,
        bool isViewLastWeekRank,
        int iRecommendCount,
        int iGiftPoint,
        float savedGameMoneyPassMin,
        bool isWriteReview,
        bool isFirstBuySCItem,
        int challengeWinCnt,
        int challengeLoseCnt,
        int ladderScore,
        bool isReceiveChallenge,
        int iRecommendCountForLeague,
        int iBuyCashCount)
    {
        m_isAgree = isAgree;
        m_token = token;
        m_uid = uid;
        m_fbid = fbid;
        m_name = name;
        m_profileUrl = profileUrl;
        m_country = country;

        m_isFirstLogin = isFirstLogin;

        m_fExp = exp;
        m_iLevel = level;

        m_iMaxStaminaCount = maxStaminaCount;
        m_iCurrentStaminaCount = currentStaminaCount;
        // Example with a 300-second period and 100 seconds remaining: the anchor is set 200
        // seconds in the past, so StaminaRemainTime reads 100 right away.
        m_fCurrentStaminaRecoveryTime = TimeHelper.realtimeSinceStartup - (ContentsDefine.i32StaminaRecoverySec - remainStaminaRecoveryTime);
        m_isReceiveStamina = isReceiveStamina;

        m_isViewLastWeekRank = isViewLastWeekRank;

        m_iGameMoney = gameMoney;
        m_iCash = cash;

        m_fBestScore = bestScore;
        m_fWeeklyBestScore = weeklyBestScore;

        // A fresh login has no last game, so any new-record state from earlier is cleared.
        m_isLastGameBestScoreNewRecord = false;
        m_isLastGameWeeklyBestScoreNewRecord = false;

        m_iGoldMedalCount = goldMedalCount;
        m_iSilverMedalCount = silverMedalCount;
        m_iBronzeMedalCount = bronzeMedalCount;

        m_iRecommendCount = iRecommendCount;
        m_iGiftPoint = iGiftPoint;

        m_isWriteReview = isWriteReview;

        m_isFirstBuySCItem = isFirstBuySCItem;

        m_iChallengeWin = challengeWinCnt;
        m_iChallengeLose = challengeLoseCnt;
        m_iLadderScore = ladderScore;
        m_isReceiveChallenge = isReceiveChallenge;

        m_iRecommendCountForLeague = iRecommendCountForLeague;

        m_iBuyCashCount = iBuyCashCount;

        SetSavedGameMoneyTime(savedGameMoneyPassMin);

        SetBonusBuff(bonusBuffGrade, bonusBuffTime);

    }

    /// <summary>
    /// Stored apart from Login and read back only through the FirstLogin properties.
    /// </summary>
    public void SetFirstLoginInfo(int firstLoginGameMoney, int firstLoginCash, int firstLoginPreventLevDownCnt)
    {
        m_iFirstLoginGameMoney = firstLoginGameMoney;
        m_iFirstLoginCash = firstLoginCash;
        m_iFirstLoginPreventLevDownCnt = firstLoginPreventLevDownCnt;
    }

    public void SetFBID(string fbid)
    {
        m_fbid = fbid;
    }

    public void SetAgree(bool isAgree)
    {
        m_isAgree = isAgree;
    }

    public void SetReceiveStamina(bool isReceiveStamina)
    {
        m_isReceiveStamina = isReceiveStamina;
    }

    public void SetReceiveChallenge(bool isReceiveChallenge)
    {
        m_isReceiveChallenge = isReceiveChallenge;
    }

    /// <summary>
    /// Creates the sport entry if needed and overwrites its scores and play count. The new-record
    /// flags are cleared because these values come from the server, not from a game just played.
    /// </summary>
    public void SetSportInfo(Game game, float bestScore, float weeklyBestScore, int totalPlayCount)
    {
        if (!m_dictSportInfo.ContainsKey(game))
        {
            m_dictSportInfo.Add(game, new SportInfo());
        }

        m_dictSportInfo[game].bestScore = bestScore;
        m_dictSportInfo[game].weeklyBestScore = weeklyBestScore;
        m_dictSportInfo[game].isLastGameBestScoreNewRecord = false;
        m_dictSportInfo[game].isLastGameWeeklyBestScoreNewRecord = false;
        m_dictSportInfo[game].totalPlayCount = totalPlayCount;
    }

    /// <summary>
    /// Also turns IsShowDailyReward on; nothing in this class turns it off. The reward list is
    /// replaced, not merged, and AddRange throws if rewards is null.
    /// </summary>
    public void SetDailyReward(int dailyAttendanceRewardMaxCnt, int dailyAttendanceCnt, int dailyAttendanceNextRewardTime, DailyReward[] rewards)
    {
        m_isShowDailyReward = true;
        m_iDailyAttendanceRewardMaxCnt = dailyAttendanceRewardMaxCnt;
        m_iDailyAttendanceCnt = dailyAttendanceCnt;
        m_iDailyAttendanceNextRewardTime = dailyAttendanceNextRewardTime;

        m_vDailyReward.Clear();
        m_vDailyReward.AddRange(rewards);
    }
    private List<InviteReward> m_InviteReward = new List<InviteReward>();
    /// <summary>
    /// Replaces the whole invite reward list with the given array.
    /// </summary>
    public void SetInviteReward(InviteReward[] rewards)
    {
        m_InviteReward.Clear();
        m_InviteReward.AddRange(rewards);
    }
    Dictionary<int, ShareReward> m_ShareReward = new Dictionary<int, ShareReward>();


    /// <summary>
    /// Keyed by the reward's index. A second reward with an index already stored is ignored, so the
    /// first one stays until ClearShareReward.
    /// </summary>
    public void AddShareReward(ShareReward reward)
    {
        if (!m_ShareReward.ContainsKey(reward.index))
        {
            m_ShareReward.Add(reward.index, reward);
        }
    }
    public void ClearShareReward()
    {
        m_ShareReward.Clear();
    }

    /// <summary>
    /// Returns null for an unknown index, so callers must check the result.
    /// </summary>
    public ShareReward GetShareReward(int index)
    {
        if (m_ShareReward.ContainsKey(index))
        {
            return m_ShareReward[index];
        }
        return null;
    }

    /// <summary>
    /// Steps the share counter through 1 to 10 and wraps: 0 becomes 1, 9 becomes 10, and 10 goes
    /// back to 1.
    /// </summary>
    public void UpdateShareReward()
    {
        if (m_CurrentShareReward >= 10)
        {
            m_CurrentShareReward = 1;
        }
        else
        {
            m_CurrentShareReward++;
        }
    }

    public void ShowEventItem()
    {
        m_isShowEventItem = true;
    }

    public void SetEventItemCount(int count)
    {
        m_eventItemCount = count;
    }

    /// <summary>
    /// Applies one finished game's results. Only the None, Challenge and Friend modes change state;
    /// other modes return before anything is touched. The per-sport entry is updated first, then
    /// level, experience and money, then the buff, and finally the account-wide weekly total. The
    /// level-up reward list and the sent gift are cleared last, so AddLevelUpReward and
    /// SetLastGameSendGiftItemID must follow this call for their data to be seen.
    /// </summary>
    public void FinishGame(Game game, float score, int level, float exp, int gameMoney, int bonusBuffGrade, float bonusBuffTime, int totalPlayCount)
    {
        //일반, 챌린지 경쟁전의 경우만 영향을 끼친다.
        if (GameData.Instance.CurrentGameMode != GameData.GameMode.None &&
            GameData.Instance.CurrentGameMode != GameData.GameMode.Challenge &&
            GameData.Instance.CurrentGameMode != GameData.GameMode.Friend)
        {
            return;
        }

        if (!m_dictSportInfo.ContainsKey(game))
        {
            m_dictSportInfo.Add(game, new SportInfo());
        }

        // The flags are computed before the scores are raised below. In the other order the score
        // would be compared with itself and never flagged. A zero score never counts, even for a
        // sport with no score yet.
        m_dictSportInfo[game].isLastGameBestScoreNewRecord = score > 0f && m_dictSportInfo[game].bestScore < score;
        m_dictSportInfo[game].isLastGameWeeklyBestScoreNewRecord = score > 0f && m_dictSportInfo[game].weeklyBestScore < score;

        // Example: a best of 120 and a score of 150 flag a new record and store 150; a score of 90
        // keeps 120 and leaves the flag false.
        m_dictSportInfo[game].bestScore = Mathf.Max(m_dictSportInfo[game].bestScore, score);
        m_dictSportInfo[game].weeklyBestScore = Mathf.Max(m_dictSportInfo[game].weeklyBestScore, score);
        m_dictSportInfo[game].totalPlayCount = totalPlayCount;

        m_fExp = exp;
        // Compares with the level before it is overwritten two lines below; the old level is kept
        // in m_iLastGamePrevLevel.
        m_isLastGameLevelUp = level > m_iLevel;
        m_iLastGamePrevLevel = m_iLevel;
        m_iLevel = level;

        m_iGameMoney = gameMoney;

        SetBonusBuff(bonusBuffGrade, bonusBuffTime);

        UpdateWeeklyBestScore();

        m_vLevelUpReward.Clear();
        m_sendGiftItemID = GiftItemID.None;
    }

    public void SetCountry(string country)
    {
        m_country = country;
    }

    /// <summary>
    /// Adds a delta to the local balance, unlike SetGameMoney, which overwrites it; a negative
    /// value subtracts.
    /// </summary>
    public void AddGameMoney(int value)
    {
        m_iGameMoney += value;
    }

    /// <summary>
    /// Overwrites the balance with an absolute value instead of adding to it.
    /// </summary>
    public void SetGameMoney(int gameMoney, bool isFromShop = false)
    {
        int gap = gameMoney - m_iGameMoney;
        m_iGameMoney = gameMoney;
    }

    /// <summary>
    /// Adds a delta to the local cash, unlike SetCash, which overwrites it.
    /// </summary>
    public void AddCash(int value)
    {
        m_iCash += value;
    }

    public void SetCash(int cash)
    {
        m_iCash = cash;
    }

    /// <summary>
    /// 챌린지에서는 사용하지 말 것
    /// </summary>
    public ObscuredFloat GetSportBestScore(Game game)
    {
        // Returns 0 for a sport without an entry; the float converts implicitly to ObscuredFloat.
        if (!m_dictSportInfo.ContainsKey(game))
            return 0f;

        return m_dictSportInfo[game].bestScore;
    }

    /// <summary>
    /// 챌린지에서는 사용하지 말 것
    /// </summary>
    public ObscuredFloat GetSportWeeklyBestScore(Game game)
    {
        if (!m_dictSportInfo.ContainsKey(game))
            return 0f;

        return m_dictSportInfo[game].weeklyBestScore;
    }

    /// <summary>
    /// Adds to the stored count only. The recovery anchor stays where it is, so units recharged
    /// since it are still added by CurrentStaminaCount.
    /// </summary>
    public void AddStamina(int staminaCount)
    {
        m_iCurrentStaminaCount += staminaCount;
    }

    /// <summary>
    /// 챌린지에서는 사용하지 말 것
    /// </summary>
    public bool IsLastGameSportBestScoreNewRecord(Game game)
    {
        if (!m_dictSportInfo.ContainsKey(game))
            return false;

        return m_dictSportInfo[game].isLastGameBestScoreNewRecord;
    }

    /// <summary>
    /// 챌린지에서는 사용하지 말 것
    /// </summary>
    public bool IsLastGameSportWeeklyBestScoreNewRecord(Game game)
    {
        if (!m_dictSportInfo.ContainsKey(game))
            return false;

        return m_dictSportInfo[game].isLastGameWeeklyBestScoreNewRecord;
    }

    /// <summary>
    /// 챌린지에서는 사용하지 말 것
    /// </summary>
    public int GetSportTotalPlayCount(Game game)
    {
        if (!m_dictSportInfo.ContainsKey(game))
            return 0;

        return m_dictSportInfo[game].totalPlayCount;
    }

    /// <summary>
    /// 면허현황에 출력되는 전체 합을 맞추기 위해 별도로 구한다.
    /// </summary>
    public int GetSportsTotalPlayCount()
    {
        // Sums totalPlayCount across every stored sport; the result is 0 when none are stored.
        int total = 0;

        foreach (Game game in m_dictSportInfo.Keys)
        {
            total += m_dictSportInfo[game].totalPlayCount;
        }

        return total;
    }

    /// <summary>
    /// Sets the stored count without moving the recovery anchor, so CurrentStaminaCount may still
    /// add units recharged since that anchor.
    /// </summary>
    public void SetStamina(int staminaCount)
    {
        m_iCurrentStaminaCount = staminaCount;
    }

    public void SetMaxStaminaCount(int maxStaminaCount)
    {
        m_iMaxStaminaCount = maxStaminaCount;
    }

    /// <summary>
    /// Sets the count and re-anchors recovery the same way Login does, with remainTime as the
    /// seconds left until the next unit.
    /// </summary>
    public void SetStamina(int staminaCount, float remainTime)
    {
        m_iCurrentStaminaCount = staminaCount;
        m_fCurrentStaminaRecoveryTime = TimeHelper.realtimeSinceStartup - (ContentsDefine.i32StaminaRecoverySec - remainTime);
    }

    /// <summary>
    /// Turns the remaining buff seconds into an absolute expiry. For example, 600 seconds at
    /// startup time 50 gives an expiry of 650.
    /// </summary>
    public void SetBonusBuff(int bonusBuffGrade, float bonusBuffTime)
    {
        m_iBonusBuffGrade = bonusBuffGrade;
        m_fBonusBuffKeepTime = bonusBuffTime + TimeHelper.realtimeSinceStartup;
    }

    public void SetRecommendCount(int recommendCount)
    {
        m_iRecommendCount = recommendCount;
    }

    public void SetRecommendCountForLeague(int recommendCount)
    {
        m_iRecommendCountForLeague = recommendCount;
    }

    public void AddGiftPoint(int giftPoint)
    {
        m_iGiftPoint += giftPoint;
    }

    public void SetGiftPoint(int giftPoint)
    {
        m_iGiftPoint = giftPoint;
    }

    /// <summary>
    /// Converts minutes to seconds and starts timing from now. For example, 2.5 minutes stores 150
    /// seconds, and later SavedGameMoneyTime reads add the elapsed time on top.
    /// </summary>
    public void SetSavedGameMoneyTime(float todaySavedGameMoneyPassMin)
    {
        m_fSavedGameMoneyTime = todaySavedGameMoneyPassMin * 60f;
        m_fSavedGameMoneyStartUpTime = TimeHelper.realtimeSinceStartup;
    }

    public void SetLastGameSendGiftItemID(GiftItemID sendGiftItemID, int count)
    {
        m_sendGiftItemID = sendGiftItemID;
        m_sendGiftItemCount = count;
    }

    public void SetViewLastWeekRank(bool isViewLastWeekRank)
    {
        m_isViewLastWeekRank = isViewLastWeekRank;
    }

    /// <summary>
    /// Overwrites all three challenge values together.
    /// </summary>
    public void SetChallengeInfo(int winCnt, int loseCnt, int ladderScore)
    {
        m_iChallengeWin = winCnt;
        m_iChallengeLose = loseCnt;
        m_iLadderScore = ladderScore;
    }

    public void SetBuyCashCount(int buyCashCount)
    {
        m_iBuyCashCount = buyCashCount;
    }

    /// <summary>
    /// Records the reward for later display, then applies remainCount through PlayGiftItem as the
    /// new total for that item.
    /// </summary>
    public void AddLevelUpReward(GiftItemID itemID, int remainCount, int offsetCount)
    {
        m_vLevelUpReward.Add(new LevelUpReward(itemID, remainCount, offsetCount));

        PlayGiftItem(itemID, remainCount);
    }

    public LevelUpReward[] GetLastLevelUpReward()
    {
        return m_vLevelUpReward.ToArray();
    }


    #region [ Count Trigger Reward ]    

    /// <summary>
    /// Kept until ClearScoreEventReward; nothing else in this class empties it.
    /// </summary>
    List<ScoreEventReward> m_vScoreEventReward = new List<ScoreEventReward>();

    public void AddScoreEventReward(GiftItemID rewardType, int amout)
    {
        m_vScoreEventReward.Add(new ScoreEventReward(rewardType, amout));
    }

    public void ClearScoreEventReward()
    {
        m_vScoreEventReward.Clear();
    }

    public ScoreEventReward[] GetScoreEventReward()
    {
        return m_vScoreEventReward.ToArray();
    }

    #endregion//==========================

    public void SetOpenLessLevReward(bool isOpen)
    {
        m_isLessLevReward = isOpen;
    }
    public void SetPlayGameCntReward(bool isReward)
    {
        m_isPlayGameCntReward = isReward;
    }

    public void SetEventSwitchCrossPromotion(bool isEvent)
    {
        m_isEventSwitchCrossPromotion = isEvent;
    }

    public void SetEventSwitchAdvanceReservation(bool isEvent)
    {
        m_isEventSwitchAdvanceReservation = isEvent;
    }

    public void SetAdvanceReservation(bool isAdvanceReservation)
    {
        m_isAdvanceReservation = isAdvanceReservation;
    }

    /// <summary>
    /// Sums every sport's weekly best into one account-wide score and compares it with the stored
    /// best and weekly best. Example: weekly bests of 100 and 250 give 350. A stored weekly best of
    /// 300 then sets the weekly flag and becomes 350, while a stored best of 400 stays and its flag
    /// is false.
    /// </summary>
    private void UpdateWeeklyBestScore()
    {
        ObscuredFloat weeklyBestScore = 0f;

        foreach (SportInfo sportInfo in m_dictSportInfo.Values)
        {
            weeklyBestScore = weeklyBestScore + sportInfo.weeklyBestScore;
        }

        m_isLastGameBestScoreNewRecord = weeklyBestScore > 0f && m_fBestScore < weeklyBestScore;
        m_isLastGameWeeklyBestScoreNewRecord = weeklyBestScore > 0f && m_fWeeklyBestScore < weeklyBestScore;

        m_fBestScore = Mathf.Max(m_fBestScore, weeklyBestScore);
        m_fWeeklyBestScore = Mathf.Max(m_fWeeklyBestScore, weeklyBestScore);
    }

    /// <summary>
    /// Assigns the count as an absolute total to the item's owner. This class holds stamina, game
    /// money, cash and gift points, ConsumeItemManager holds the consumables, and EquipmentManager
    /// holds the two equipment counters. IDs not listed fall to the default case and change
    /// nothing.
    /// </summary>
    public void PlayGiftItem(GiftItemID itemID, int count)
    {
        switch (itemID)
        {
            case GiftItemID.Stamina:
                SetStamina(count);
                break;

            case GiftItemID.GameMoney:
                SetGameMoney(count);
                break;

            case GiftItemID.Cash:
                SetCash(count);
                break;

            case GiftItemID.IncrementTime:
                ConsumeItemManager.Instance.SetItemCount(ConsumeItemManager.ConsumeItemType.TimeUp, count);
                break;

            case GiftItemID.FeverSpeedUp:
                ConsumeItemManager.Instance.SetItemCount(ConsumeItemManager.ConsumeItemType.FeverGaugeUp, count);
                break;

            case GiftItemID.ItemBoxUp:
                ConsumeItemManager.Instance.SetItemCount(ConsumeItemManager.ConsumeItemType.ItemPercentUp, count);
                break;

            case GiftItemID.FeverStart:
                ConsumeItemManager.Instance.SetItemCount(ConsumeItemManager.ConsumeItemType.FeverGaugeStartUp, count);
                break;

            case GiftItemID.SpecializeSports:
                ConsumeItemManager.Instance.SetItemCount(ConsumeItemManager.ConsumeItemType.Sport, count);
                break;

            case GiftItemID.PreventLevDown:
                EquipmentManager.Instance.SetPreventLevDownCount(count);
                break;

            case GiftItemID.AssistLevUp:
                EquipmentManager.Instance.SetAssistLevUpCount(count);
                break;

            case GiftItemID.GiftPoint:
                SetGiftPoint(count);
                break;


            default:
                break;
        }
    }

    private int WeeklyBestScoreSort(float a, float b)
    {
        if (a > b)
        {
            return -1;
        }
        if (a < b)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Stores an absolute end time. For example, 3600 seconds remaining at a current UTC time of
    /// 1000 stores 4600, and TournamentRemainTime counts down from there.
    /// </summary>
    public void SetWeeklyTournamentRemainTime(int remainTime)
    {
        m_tournamentEndTime = remainTime + Utility.CurrentUtcTime();
    }

    #region sports data

    /// <summary>
    /// Keeps the caller's dictionary itself, so later changes made by the caller show through
    /// SportsData.
    /// </summary>
    public void SetSportsData(Dictionary<string, bool> sports)
    {
        m_sportsData = sports;
    }

    #endregion//===================

    /// <summary>
    /// A negative value leaves that cost unchanged. For example, (-1, 30) keeps the refresh cost
    /// and sets the spin cost to 30.
    /// </summary>
    public void SetSpinWheelCosts(int refreshCost, int spinCost)
    {
        m_SpinWheelRefreshCost = refreshCost > -1 ? refreshCost : m_SpinWheelRefreshCost;
        m_SpinWheelCost = spinCost > -1 ? spinCost : m_SpinWheelCost;
    }

    #region tutorial
    List<int> m_TutorialData = new List<int>();

    /// <summary>
    /// Marks a tutorial step as done locally without calling the server; duplicates are ignored.
    /// </summary>
    public void SetTutorial(int index)
    {
        if (!m_TutorialData.Contains(index))
            m_TutorialData.Add(index);
    }
    /// <summary>
    /// Marks a step as done and reports it through CSApi. The report is sent only when the index is
    /// newly added, so repeated calls send nothing.
    /// </summary>
    public void UpdateTutorial(int index)
    {
        if (!m_TutorialData.Contains(index))
        {
            m_TutorialData.Add(index);
            CSApi.Instance.TrainingProgress(index, OnTrainingProgress);
        }
    }

    void OnTrainingProgress(bool isSuccess, int errorCode, string responseData)
    {
    }
    #endregion

    public void SetRankCurrency(int value)
    {
        m_RankCurrency = value;
    }

    /// <summary>
    /// Adds a delta to the ranking currency; SetRankCurrency overwrites it instead.
    /// </summary>
    public void AddRankCurrency(int value)
    {
        m_RankCurrency += value;
    }

    public bool IsAgree
    {
        get
        {
            return m_isAgree;
        }
    }

    /// <summary>
    /// True once Login has stored a non-empty uid; after ClearAll the new instance reports false.
    /// </summary>
    public bool IsLogin
    {
        get
        {
            return (string.IsNullOrEmpty(m_uid) == false);
        }
    }

    public int TOKEN
    {
        get
        {
            return m_token;
        }
    }

    public string UID
    {
        get
        {
            return m_uid;
        }
    }

    public string FBID
    {
        get
        {
            return m_fbid;
        }
    }

    public string Name
    {
        get
        {
            return m_name;
        }
    }

    public string Country
    {
        get
        {
            return m_country;
        }
    }

    public string ProfileUrl
    {
        get
        {
            return m_profileUrl;
        }
    }

    public bool IsFirstLogin
    {
        get
        {
            return m_isFirstLogin;
        }
    }

    public int FirstLoginGameMoney
    {
        get
        {
            return m_iFirstLoginGameMoney;
        }
    }

    public int FirstLoginCash
    {
        get
        {
            return m_iFirstLoginCash;
        }
    }

    public int FirstLoginPreventLevDownCnt
    {
        get
        {
            return m_iFirstLoginPreventLevDownCnt;
        }
    }

    public float Exp
    {
        get
        {
            return m_fExp;
        }
    }

    /// <summary>
    /// Progress through the current level as a fraction of level times one_level_exp. For example,
    /// if one_level_exp were 100, level 3 with 150 exp gives 150 / 300 = 0.5.
    /// </summary>
    public float Exp01
    {
        get
        {
            return 1f * m_fExp / (m_iLevel * CommonDefine.one_level_exp);
        }
    }

    public float MaxExp
    {
        get
        {
            return m_iLevel * CommonDefine.one_level_exp;
        }
    }

    public int Level
    {
        get
        {
            return m_iLevel;
        }
    }

    public int MaxStaminaCount
    {
        get
        {
            return m_iMaxStaminaCount;
        }
    }

    /// <summary>
    /// Seconds until the next stamina unit, taken from the time since the anchor modulo the
    /// recovery period. For example, with a 300-second period and 650 seconds elapsed, 650 % 300 =
    /// 50, so the result is 250.
    /// </summary>
    public float StaminaRemainTime
    {
        get
        {
            return ContentsDefine.i32StaminaRecoverySec - (TimeHelper.realtimeSinceStartup - m_fCurrentStaminaRecoveryTime) % ContentsDefine.i32StaminaRecoverySec;
        }
    }

    /// <summary>
    /// The stored count plus the units recharged since the anchor, capped at MaxStaminaCount. A
    /// stored count already at or above the cap is returned unchanged, so gifted stamina can exceed
    /// it. Example: stored 3, cap 5 and 650 seconds elapsed with a 300-second period give 2
    /// recharged units and a result of 5.
    /// </summary>
    public int CurrentStaminaCount
    {
        get
        {
            if (m_iCurrentStaminaCount >= MaxStaminaCount)
            {
                return m_iCurrentStaminaCount;
            }
            else
            {
                int rechargeCnt = (int)((TimeHelper.realtimeSinceStartup - m_fCurrentStaminaRecoveryTime) / ContentsDefine.i32StaminaRecoverySec);
                return Mathf.Min(MaxStaminaCount, m_iCurrentStaminaCount + rechargeCnt);
            }
        }
    }

    public bool IsMaxStamina
    {
        get
        {
            return CurrentStaminaCount >= MaxStaminaCount;
        }
    }

    public bool IsReceiveStamina
    {
        get
        {
            return m_isReceiveStamina;
        }
    }

    public bool IsViewLastWeekRank
    {
        get
        {
            return m_isViewLastWeekRank;
        }
    }

    public bool IsReceiveChallenge
    {
        get
        {
            return m_isReceiveChallenge;
        }
    }

    public int GameMoney
    {
        get
        {
            return m_iGameMoney;
        }
    }

    public int Cash
    {
        get
        {
            return m_iCash;
        }
    }

    /// <summary>
    /// Account-wide best, raised by UpdateWeeklyBestScore to the sum of the per-sport weekly bests.
    /// </summary>
    public float BestScore
    {
        get
        {
            return m_fBestScore;
        }
    }

    public float WeeklyBestScore
    {
        get
        {
            return m_fWeeklyBestScore;
        }
    }

    /// <summary>
    /// Set by each counted FinishGame through UpdateWeeklyBestScore and cleared by Login.
    /// </summary>
    public bool IsLastGameBestScoreNewRecord
    {
        get
        {
            return m_isLastGameBestScoreNewRecord;
        }
    }

    public bool IsLastGameWeeklyBestScoreNewRecord
    {
        get
        {
            return m_isLastGameWeeklyBestScoreNewRecord;
        }
    }

    public int GoldMedalCount
    {
        get
        {
            return m_iGoldMedalCount;
        }
    }

    public int SilverMedalCount
    {
        get
        {
            return m_iSilverMedalCount;
        }
    }

    public int BronzeMedalCount
    {
        get
        {
            return m_iBronzeMedalCount;
        }
    }

    public int ChallengeWin
    {
        get
        {
            return m_iChallengeWin;
        }
    }

    public int ChallengeLose
    {
        get
        {
            return m_iChallengeLose;
        }
    }

    public int LadderScore
    {
        get
        {
            return m_iLadderScore;
        }
    }

    public int RecommendCount
    {
        get
        {
            return m_iRecommendCount;
        }
    }

    public int RecommendCountForLeague
    {
        get
        {
            return m_iRecommendCountForLeague;
        }
    }

    public int GiftPoint
    {
        get
        {
            return m_iGiftPoint;
        }
    }

    /// <summary>
    /// Reading this has a side effect: the seconds since the last read or set are added to the
    /// total, and the stamp moves to now. For example, 150 stored and read 30 seconds later returns
    /// 180, and a second read right after still returns about 180.
    /// </summary>
    public float SavedGameMoneyTime
    {
        get
        {
            float passSec = TimeHelper.realtimeSinceStartup - m_fSavedGameMoneyStartUpTime;
            m_fSavedGameMoneyStartUpTime = TimeHelper.realtimeSinceStartup;
            m_fSavedGameMoneyTime += passSec;
            return m_fSavedGameMoneyTime;
        }
    }

    /// <summary>
    /// Reading this has a side effect: once the buff has expired the stored grade is reset to 0.
    /// Later reads, including the two bonus properties below, then see no buff.
    /// </summary>
    public int BonusBuffGrade
    {
        get
        {
            if (0f >= BonusBuffKeepTime)
            {
                m_iBonusBuffGrade = 0;
            }

            return m_iBonusBuffGrade;
        }
    }

    /// <summary>
    /// Seconds left before the buff expires, never below 0.
    /// </summary>
    public float BonusBuffKeepTime
    {
        get
        {
            return Mathf.Max(0f, m_fBonusBuffKeepTime - TimeHelper.realtimeSinceStartup);
        }
    }

    /// <summary>
    /// Both bonus values go through BonusBuffGrade, so an expired buff passes grade 0 to
    /// BonusBuffInfoManager.
    /// </summary>
    public float BonusBuffScoreBonus01
    {
        get
        {
            return BonusBuffInfoManager.Instance.GetScoreBonus01(BonusBuffGrade);
        }
    }

    public float BonusBuffGameMoneyBonus01
    {
        get
        {
            return BonusBuffInfoManager.Instance.GetGameMoneyBonus01(BonusBuffGrade);
        }
    }

    /// <summary>
    /// A stored 0 reads as 1, so the first share step is 1 before UpdateShareReward has run.
    /// </summary>
    public int CurrentShareReward
    {
        get
        {
            return (m_CurrentShareReward == 0) ? 1 : m_CurrentShareReward;
        }
        set
        {
            m_CurrentShareReward = value;
        }
    }

    /// <summary>
    /// Set by each counted FinishGame; false on a new instance.
    /// </summary>
    public bool IsLastGameLevelUp
    {
        get
        {
            return m_isLastGameLevelUp;
        }
    }

    public int LastGamePrevLevel
    {
        get
        {
            return m_iLastGamePrevLevel;
        }
    }

    /// <summary>
    /// Reset to None by each counted FinishGame.
    /// </summary>
    public GiftItemID SendGiftItemID
    {
        get
        {
            return m_sendGiftItemID;
        }
    }

    public int SendGiftItemCount
    {
        get
        {
            return m_sendGiftItemCount;
        }
    }

    public bool IsWriteReview
    {
        get
        {
            return m_isWriteReview;
        }
    }

    public bool IsFirstBuySCItem
    {
        get
        {
            return m_isFirstBuySCItem;
        }
    }

    public bool IsShowDailyReward
    {
        get
        {
            return m_isShowDailyReward;
        }
    }

    public bool IsLessLevReward
    {
        get
        {
            return m_isLessLevReward;
        }
    }

    public bool IsEventSwitchCrossPromotion
    {
        get
        {
            return m_isEventSwitchCrossPromotion;
        }
    }

    public bool IsEventSwitchAdvanceReservation
    {
        get
        {
            return m_isEventSwitchAdvanceReservation;
        }
    }

    public bool IsAdvanceReservation
    {
        get
        {
            return m_isAdvanceReservation;
        }
    }

    public int DailyAttendanceRewardMaxCnt
    {
        get
        {
            return m_iDailyAttendanceRewardMaxCnt;
        }
    }

    public int DailyAttendanceCnt
    {
        get
        {
            return m_iDailyAttendanceCnt;
        }
    }

    public int DailyAttendanceNextRewardTime
    {
        get
        {
            return m_iDailyAttendanceNextRewardTime;
        }
    }

    /// <summary>
    /// Returns a new array on each call, so changing it does not alter the stored list, though the
    /// reward objects inside are shared.
    /// </summary>
    public DailyReward[] DailyRewards
    {
        get
        {
            return m_vDailyReward.ToArray();
        }
    }

    /// <summary>
    /// Returns a new array on each call, in the same way as DailyRewards.
    /// </summary>
    public InviteReward[] InviteRewards
    {
        get
        {
            return m_InviteReward.ToArray();
        }
    }

    public bool IsShowEventItem
    {
        get
        {
            return m_isShowEventItem;
        }
    }

    public int EventItemCount
    {
        get
        {
            return m_eventItemCount;
        }
    }

    public int BuyCashCount
    {
        get
        {
            return m_iBuyCashCount;
        }
    }

    public bool IsPlayGameCntReward
    {
        get
        {
            return m_isPlayGameCntReward;
        }
    }

    /// <summary>
    /// Seconds until the stored end time, clamped at 0 once it has passed.
    /// </summary>
    public int TournamentRemainTime
    {
        get
        {
            return Mathf.Max(0, m_tournamentEndTime - Utility.CurrentUtcTime());
        }
    }

    public Dictionary<string, bool> SportsData
    {
        get
        {
            return m_sportsData;
        }
    }

    public int SpinWheelRefreshCost
    {
        get
        {
            return m_SpinWheelRefreshCost;
        }
    }

    public int SpinWheelCost
    {
        get
        {
            return m_SpinWheelCost;
        }
    }

    /// <summary>
    /// True only for indexes added by SetTutorial or UpdateTutorial since this instance was
    /// created.
    /// </summary>
    public bool HasCompletedTutorial(int index)
    {
        if (m_TutorialData.Contains(index))
        {
            return true;
        }
        return false;
    }

    public int RankCurrency
    {
        get
        {
            return m_RankCurrency;
        }
    }

    public int ChallengeGameCount
    {
        get
        {
            return m_challengeGameCount;
        }
        set
        {
            m_challengeGameCount = value;
        }
    }

    string m_billingIdentity = null;
    public string BillingIdentity
    {
        get
        {
            return m_billingIdentity;
        }
        set
        {
            m_billingIdentity = value;
        }
    }

    /// <summary>
    /// Built by AddLevelUpReward: remainCount is the total that was applied through PlayGiftItem,
    /// and offsetCount is only stored.
    /// </summary>
    public class LevelUpReward
    {
        public GiftItemID itemID;
        public int remainCount;
        public int offsetCount;

        public LevelUpReward(GiftItemID _itemID, int _remainCount, int _offsetCount)
        {
            itemID = _itemID;
            remainCount = _remainCount;
            offsetCount = _offsetCount;
        }
    }

    public class DailyReward
    {
        public DailyAttendanceRewardType rewardType;
        public int amount;

        public DailyReward(DailyAttendanceRewardType _rewardType, int _amount)
        {
            rewardType = _rewardType;
            amount = _amount;
        }
    }

    public class InviteReward
    {
        public int friendCount;
        public int cash;
        public int gameMoney;
        public int stamina;

        public InviteReward(int _friendCount, int _cash, int _gameMoney, int _stamina)
        {
            this.friendCount = _friendCount;
            this.cash = _cash;
            this.gameMoney = _gameMoney;
            this.stamina = _stamina;
        }
    }

    public class ShareReward
    {
        public int index;
        public int giftID;
        public int amount;

        public ShareReward(int _index, int _giftID, int _amount)
        {
            this.index = _index;
            this.giftID = _giftID;
            this.amount = _amount;
        }
    }

    public class ScoreEventReward
    {
        public GiftItemID rewardType;
        public int amount;

        public ScoreEventReward(GiftItemID _rewardType, int _amount)
        {
            rewardType = _rewardType;
            amount = _amount;
        }
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so changes made through it alter the stored
    /// rewards.
    /// </summary>
    public Dictionary<int, ShareReward> ShareRewardDict()
    {
        return m_ShareReward;
    }

    int m_chestCount;
    public int ChestCount
    {
        get
        {
            return m_chestCount;
        }

        set
        {
            m_chestCount = value;
        }
    }

    int m_equipSpacelMax;
    public int EquipSpacelMax
    {
        get
        {
            return m_equipSpacelMax;
        }

        set
        {
            m_equipSpacelMax = value;
        }
    }

    #region TournamentRankingData
    int m_tournamentScore;
    int m_tournamentLevel;

    public int TournamentScore
    {
        get
        {
            return m_tournamentScore;
        }

        set
        {
            m_tournamentScore = value;
        }
    }
    public int TournamentLevel
    {
        get
        {
            return m_tournamentLevel;
        }

        set
        {
            m_tournamentLevel = value;
        }
    }
    #endregion

    private int m_CharacterSelection;
    public int CharacterSelection
    {
        get
        {
            return m_CharacterSelection;
        }
        set
        {
            m_CharacterSelection = value;
        }
    }

    public bool IsFirstChallenge
    {
        get
        {
            return m_IsFirstChallenge;
        }
        set
        {
            m_IsFirstChallenge = value;
        }
    }

    public int PKCount
    {
        get
        {
            return mPkCount;
        }

        set
        {
            mPkCount = value;
        }
    }

    /// <summary>
    /// The setter stores the assigned value minus (16 - SportsData.Count). For example, 20 with 10
    /// sports stored gives 20 - 6 = 14. It reads SportsData through Instance, so SetSportsData must
    /// run first or the setter throws a NullReferenceException.
    /// </summary>
    public int EquipHaveCount
    {
        get
        {
            return mequipcount;
        }

        set
        {
            mequipcount = value - (16 - Instance.SportsData.Count);
        }
    }

    public bool IsTip
    {
        get
        {
            return misTip;
        }

        set
        {
            misTip = value;
        }
    }

    private bool m_IsAdChest;
    public bool IsAdChest
    {
        get
        {
            return m_IsAdChest;
        }

        set
        {
            m_IsAdChest = value;
        }
    }
}
