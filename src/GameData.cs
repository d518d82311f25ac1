/*
 * Holds the state of the current and most recent game session in one lazily created object shared
 * through Instance. It stores the active game, league and mode, the result of the last finished
 * game, the token and count from PlayGame, and the last challenge outcome. Setters simply
 * overwrite fields, and CurrentGame alone falls back to the scene's game when nothing has been
 * set.
 */
using UnityEngine;

/// <summary>
/// 게임에 대한 Game 정보
/// </summary>
public class GameData 
{
  private CommonDefine.Game m_currentGame = CommonDefine.Game.None;
  private CommonDefine.GameSportLeague m_currentSportLeague = CommonDefine.GameSportLeague.Amateur;

  public enum GameMode
  {
    Default,  // normal game mode
    Test,     // 로그인 없이 바로 test용 단일게임 playing
    Guest,    // Guest 로그인 playing
    Challenge,// Challenge playing
    Friend,   // Friend Challenge playing
    Tournament,
    /// <summary>
    /// Normal, Infinity and None share Default's value 0, so comparing CurrentGameMode with any of
    /// them is true in default mode, and ToString cannot tell them apart.
    /// </summary>
    Normal = Default,
    Infinity = Default,
    None = Default,
  }

  private GameMode m_gameMode = GameMode.Default;
  private CommonDefine.Game m_LastGame = CommonDefine.Game.None;

  private float m_fLastGameScore = 0;
  private float m_fLastGameExp = 0;
  private int m_iLastGameMoney = 0;

  private int m_iPlayGameCount = 0;
  private int m_gameToken = 0;
  private bool m_isChallengeWin = false;


  private class GameInfo
  {
    public float fScore = 0;
  }

  private static GameData m_instance = null;
  public static GameData Instance
  {
    get
    {
      if (m_instance == null)
      {
        m_instance = new GameData();
      }

      return m_instance;
    }
  }

  /// <summary>
  /// Overwrites the previous result; LastGame, LastGameScore, LastGameExp and LastGameMoney return
  /// these values until the next call.
  /// </summary>
  public void SetEndGameInfo(CommonDefine.Game game, float score, float scoreBonus, float scoreBonusPercent01, float exp, int gameMoney)
  {
    m_LastGame = game;
    m_fLastGameScore = score;
    m_fLastGameExp = exp;
    m_iLastGameMoney = gameMoney;
  }

  public void SetEndChallengeInfo(bool isChallengeWin)
  {
    m_isChallengeWin = isChallengeWin;
  }

  public void ChangeGameMode(GameMode gameMode)
  {
    if (m_gameMode == gameMode)
    {
      return;
    }

    m_gameMode = gameMode;
  }

  /// <summary>
  /// Stores the token of the game now starting and counts it; the count only grows and starts at
  /// zero whenever this object is created.
  /// </summary>
  public void PlayGame(int gameToken)
  {
    m_gameToken = gameToken;
    m_iPlayGameCount++;
  }

  public void PlayTestGame()
  {
    m_gameMode = GameMode.Test;
  }

  public void PlayGuestGame()
  {
    m_gameMode = GameMode.Guest;
  }

  public void ChangeGameSportLeague(CommonDefine.GameSportLeague sportLeague)
  {
    if (m_currentSportLeague == sportLeague)
    {
      return;
    }

    m_currentSportLeague = sportLeague;
  }

  public CommonDefine.Game CurrentGame
  {
    get
    {
      // SceneManager is asked only while no game is set; if it also yields None the lookup repeats
      // on the next read, and assigning None turns the lookup back on.
      if (m_currentGame == CommonDefine.Game.None)
      {
        m_currentGame = SceneManager.Instance.GetCurrentSceneGame();
      }

      return m_currentGame;
    }
    set
    {
      m_currentGame = value;
    }
  }
  public CommonDefine.GameSportLeague CurrentSportLeague
  {
    get
    {
      return m_currentSportLeague;
    }
  }

  public CommonDefine.Game LastGame
  {
    get
    {
      return m_LastGame;
    }
  }

  public float LastGameScore
  {
    get
    {
      return m_fLastGameScore;
    }
  }

  public float LastGameExp
  {
    get
    {
      return m_fLastGameExp;
    }
  }

  public int LastGameMoney
  {
    get
    {
      return m_iLastGameMoney;
    }
  }

  public GameMode CurrentGameMode
  {
    get
    {
      return m_gameMode;
    }
  }

  public int GameToken
  {
    get
    {
      return m_gameToken;
    }
  }

  // 처음 접속시 몇 번 게임을 플레이하였는가.
  public int PlayGameCount
  {
    get
    {
      return m_iPlayGameCount;
    }
  }

  public bool IsChallengeWin
  {
    get
    {
      return m_isChallengeWin;
    }
  }
  
}
