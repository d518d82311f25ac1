/*
 * Registers the sports the game offers with their display order and unlock level. League questions
 * go to a SportLeague object whose data is loaded once in the constructor. Lookups by game return
 * -1 or an empty string for any game not registered. The unlock checks combine the league rules
 * with the player's totals, read from AccountManager at call time.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSportManager
{
  private class SportBaseInfo
  {
    public int index;
    public int lockLevel;
    public SportBaseInfo(int _index, int _lockLevel)
    {
      index = _index;
      lockLevel = _lockLevel;
    }
  }

  private static GameSportManager m_instance = null;

  Dictionary<CommonDefine.Game, SportBaseInfo> m_dictSportBaseInfo = new Dictionary<CommonDefine.Game, SportBaseInfo>();
  SportLeague m_SportLeague = new SportLeague();

  public GameSportManager()
  {
    // Pre-increment makes the first index 1, so the sixteen sports get 1 through 16 in the order
    // listed.
    int idx = 0;

    AddSport(CommonDefine.Game.SkiJump, ++idx, 0);
    AddSport(CommonDefine.Game.Curling, ++idx, 0);
    AddSport(CommonDefine.Game.AFootball, ++idx, 0);
    AddSport(CommonDefine.Game.Tennis, ++idx, 0);
    AddSport(CommonDefine.Game.Archery, ++idx, 5);   //unlocked at level 5

    AddSport(CommonDefine.Game.Golf, ++idx, 0);
    AddSport(CommonDefine.Game.Hurdle, ++idx, 0);
    AddSport(CommonDefine.Game.Soccer, ++idx, 0);
    AddSport(CommonDefine.Game.Figure, ++idx, 0);
    AddSport(CommonDefine.Game.Boxing, ++idx, 0);

    AddSport(CommonDefine.Game.BasketBall, ++idx, 0);
    AddSport(CommonDefine.Game.Bowling, ++idx, 0);
    AddSport(CommonDefine.Game.ClayShooting, ++idx, 0);
    AddSport(CommonDefine.Game.Dart, ++idx, 0);
    AddSport(CommonDefine.Game.Baseball, ++idx, 0);
    AddSport(CommonDefine.Game.TableTennis, ++idx, 0);

    // League data is loaded after registration, on the first use of Instance.
    m_SportLeague.LoadSportLeagueInfo();
  }

  public static GameSportManager Instance
  {
    get
    {
      if (m_instance == null)
      {
        m_instance = new GameSportManager();
      }

      return m_instance;
    }

  }

  private void AddSport(CommonDefine.Game game, int index, int lockLevel)
  {
    // A repeated game keeps its first index, but the caller's counter has already advanced,
    // leaving a gap in the numbering.
    if (m_dictSportBaseInfo.ContainsKey(game))
    {
      return;
    }

    SportBaseInfo info = new SportBaseInfo(index, lockLevel);
    m_dictSportBaseInfo.Add(game, info);
  }

  public bool IsSport(CommonDefine.Game game)
  {
    return m_dictSportBaseInfo.ContainsKey(game);
  }

  public int GetSportIndex(CommonDefine.Game game)
  {
    if (!m_dictSportBaseInfo.ContainsKey(game))
    {
      return -1;
    }
    return m_dictSportBaseInfo[game].index;
  }

  public int GetSportLockLevel(CommonDefine.Game game)
  {
    if (!m_dictSportBaseInfo.ContainsKey(game))
    {
      return -1;
    }
    return m_dictSportBaseInfo[game].lockLevel;
  }

  public string GetSportName(CommonDefine.Game game)
  {
    if (!m_dictSportBaseInfo.ContainsKey(game))
    {
      return string.Empty;
    }
    // Looks up the localized text in the Original table, keyed by the enum name such as SkiJump.
    return GalleTec.Localization.GetString("Original", game.ToString());
  }

  /// <summary>
  /// Matches the unlock level exactly: 5 returns Archery, 0 returns the other fifteen, and 3
  /// returns an empty array.
  /// </summary>
  public CommonDefine.Game[] GetUnlcokGame(int level)
  {
    List<CommonDefine.Game> tmp = new List<CommonDefine.Game>();
    foreach (KeyValuePair<CommonDefine.Game, SportBaseInfo> info1 in m_dictSportBaseInfo)
    {
      if (info1.Value.lockLevel == level)
      {
        tmp.Add(info1.Key);
      }
    }
    return tmp.ToArray();
  }

  //-------------
  //  League
  //-------------
  public int GetSportDefaultScore(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
  {
    return m_SportLeague.GetDefaultScore(game, sportLeague);
  }
  public int GetConsumeStaminaCnt(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
  {
    return m_SportLeague.GetConsumeStaminaCnt(game, sportLeague);
  }
  public int GetConditionPlayCnt(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
  {
    return m_SportLeague.GetConditionPlayCnt(game, sportLeague);
  }
  public int GetConditionLevel(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
  {
    return m_SportLeague.GetConditionLevel(game, sportLeague);
  }
  public float GetDifficulty(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
  {
    return m_SportLeague.GetDifficulty(game, sportLeague);
  }

  public bool IsUnlock(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
  {
    // The account's play count for this sport, its level and its league recommend count are read
    // on each call, so the answer follows the current account state.
    return m_SportLeague.IsUnlock(game, sportLeague, AccountManager.Instance.GetSportTotalPlayCount(game), AccountManager.Instance.Level, AccountManager.Instance.RecommendCountForLeague);
  }

  public bool IsConditionSportUnlock(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
  {
    return m_SportLeague.IsConditionSportUnlock(game, sportLeague, AccountManager.Instance.GetSportTotalPlayCount(game), AccountManager.Instance.Level, AccountManager.Instance.RecommendCountForLeague);
  }
}
