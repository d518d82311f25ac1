/*
 * Extends FriendInfo with a friend's overall game record and per-sport details. The constructor
 * fills the inherited identity fields and this class's level, score, medal, challenge, ladder and
 * last-play fields. After that only the weekly score can change them. Per-sport data lives in
 * SportInfo records that GetSportInfo creates on first access, and every sport method goes through
 * it, so reads and writes for a game never meet a missing entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameFriendInfo : FriendInfo
{
  /// <summary>
  /// Scores and levels start at 0, and ID and quality fields start at -1; the constructor repeats
  /// the field initializers.
  /// </summary>
  public class SportInfo
  {
    public float bestScore = 0;
    public float weeklyBestScore = 0;
    public int characterID = -1;
    public int characterLevel = 0;
    public int equipID = -1;
    public int equipLevel = 0;
    public int equipSpriteID = -1;
    public int equipQuality = -1;
    public SportInfo()
    {
      bestScore = 0;
      weeklyBestScore = 0;
      characterID = -1;
      characterLevel = 0;
      equipID = -1;
      equipLevel = 0;
      equipSpriteID = -1;
      equipQuality = -1;
    }
  }

  private int m_iLevel;
  private float m_fBestScore;
  private float m_fWeeklyBestScore;
  private int m_iGoldMedalCount;
  private int m_iSilverMedalCount;
  private int m_iBronzeMedalCount;
  private bool m_isReceiveChallenge;
  private int m_iChallengeWin;
  private int m_iChallengeLose;
  private int m_iLadderScore;
  private int m_lastPlayCharID;
  private float m_lastPlayTime;
  private bool m_isDormantUser;

  Dictionary<CommonDefine.Game, SportInfo> m_dictSportInfos = new Dictionary<CommonDefine.Game, SportInfo>();

  /// <summary>
  /// m_uid, m_name, m_RankLevel and the other unprefixed fields are inherited from FriendInfo;
  /// rankLevel and rankScore have no getter in this class.
  /// </summary>
  public GameFriendInfo(string uid, string fbid, string name, string profileURL, string country, bool isReceiveStamina,
                         int level, float bestScore, float weeklyBestScore,
                         int goldMedalCount, int silverMedalCount, int bronzeMedalCount,
                         int lastPlayCharID, float lastPlayTime,
                         int challengeWin, int challengeLose, int ladderScore,
                         bool isReceiveChallenge, bool isDormantUser,
                         int rankLevel, int rankScore)
  {
    m_uid = uid;
    m_fbid = fbid;

    m_name = name;
    m_profileURL = profileURL;
    m_country = country;
    m_isReceiveStamina = isReceiveStamina;


    m_iLevel = level;
    m_fBestScore = bestScore;
    m_fWeeklyBestScore = weeklyBestScore;
    m_iGoldMedalCount = goldMedalCount;
    m_iSilverMedalCount = silverMedalCount;
    m_iBronzeMedalCount = bronzeMedalCount;
    m_isReceiveStamina = isReceiveStamina;

    m_lastPlayCharID = lastPlayCharID;
    m_lastPlayTime = lastPlayTime;

    m_iChallengeWin = challengeWin;
    m_iChallengeLose = challengeLose;
    m_iLadderScore = ladderScore;

    m_isReceiveChallenge = isReceiveChallenge;
    m_isDormantUser = isDormantUser;

    m_RankLevel = rankLevel;
    m_RankScore = rankScore;
  }

  /// <summary>
  /// Replaces the weekly best and raises the overall best only when the weekly value is higher:
  /// best 1200 with weekly 1500 gives best 1500, while weekly 900 leaves best at 1200.
  /// </summary>
  public void SetWeeklyScore(float weeklyBestScore)
  {
    m_fWeeklyBestScore = weeklyBestScore;
    m_fBestScore = Mathf.Max(m_fBestScore, weeklyBestScore);
  }

  public void SetSportInfo(CommonDefine.Game game,
                          float bestScore, float weeklyBestScore,
                          int characterID, int characterLevel,
                          int equipID, int equipLevel,
                          int equipSpriteID, int quality)
  {
    // Unlike SetSportWeeklyScore, this overwrites bestScore directly, so a lower value replaces a
    // higher one.
    SportInfo info = GetSportInfo(game);

    info.bestScore = bestScore;
    info.weeklyBestScore = weeklyBestScore;
    info.characterID = characterID;
    info.characterLevel = characterLevel;
    info.equipID = equipID;
    info.equipLevel = equipLevel;
    info.equipSpriteID = equipSpriteID;
    info.equipQuality = quality;
  }

  public void SetSportWeeklyScore(CommonDefine.Game game, float weeklyBestScore)
  {
    SportInfo info = GetSportInfo(game);

    // Max keeps this sport's best from ever dropping, in the same way SetWeeklyScore does for the
    // overall score.
    info.bestScore = Mathf.Max(info.bestScore, weeklyBestScore);
    info.weeklyBestScore = weeklyBestScore;
  }

  public float GetSportWeeklyScore(CommonDefine.Game game)
  {
    // A game never set before gets a default record here, so the result is 0 and an entry is added
    // as a side effect.
    SportInfo info = GetSportInfo(game);
    return info.weeklyBestScore;
  }

  public SportInfo GetSportInfo(CommonDefine.Game game)
  {
    // SportInfo is a class, so changes made through the returned object update the stored record.
    if (!m_dictSportInfos.ContainsKey(game))
    {
      m_dictSportInfos.Add(game, new SportInfo());
    }
    return m_dictSportInfos[game];
  }

  /// <summary>
  /// Reads the inherited m_name field set by the constructor.
  /// </summary>
  public string Name
  {
    get
    {
      return m_name;
    }
  }

  public int Level
  {
    get
    {
      return m_iLevel;
    }
  }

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

  public bool IsReceiveChallenge
  {
    get
    {
      return m_isReceiveChallenge;
    }
  }

  public bool IsDormantUser
  {
    get
    {
      return m_isDormantUser;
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

  public int LastPlayCharID
  {
    get
    {
      return m_lastPlayCharID;
    }
  }

  public float LastPlayTime
  {
    get
    {
      return m_lastPlayTime;
    }
  }
}
