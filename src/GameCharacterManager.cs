/*
 * Keeps the player's owned characters per game, the chosen character ID per game, and the
 * character used in the game being played. Characters are added by game and ID, a choice is
 * recorded with ChangeCurrentCharacter, and PlayGame turns that choice into the active character.
 * PlayTestGame replaces the active character with a new temporary one, and PlayGuestGame sets it
 * to none. Both per-game dictionaries gain an entry the first time a game is read.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCharacterManager
{
    /// <summary>
    /// The character for the game in progress. It is null in guest play or when the chosen ID is
    /// not owned.
    /// </summary>
    private GameCharacter m_currentGameChar;

    private static GameCharacterManager m_instance;

    private Dictionary<CommonDefine.Game, Dictionary<int, GameCharacter>> m_dictCharacter = new Dictionary<CommonDefine.Game, Dictionary<int, GameCharacter>>();

    private Dictionary<CommonDefine.Game, int> m_dictCurrentCharacterID = new Dictionary<CommonDefine.Game, int>();

    /// <summary>
    /// Set by PlayTestGame and reset to -1 by PlayGame.
    /// </summary>
    private int m_iLastPlayerTestGameCharID = -1;

    private int m_iLastPlayedCharID = -1;

    public GameCharacterManager()
    {
    }

    public static GameCharacterManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameCharacterManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Leaves the chosen IDs and the active character in place.
    /// </summary>
    public void Clear()
    {
        m_dictCharacter.Clear();
    }

    public GameCharacter GetCharacter(CommonDefine.Game game, int id)
    {
        if (game == CommonDefine.Game.None)
            return null;

        if (!GetGameCharacters(game).ContainsKey(id))
        {
            return null;
        }
        return m_dictCharacter[game][id];
    }

    /// <summary>
    /// A second add for the same ID is ignored, so the first level is kept. GetGameCharacters
    /// creates the game's inner dictionary, which the Add below needs.
    /// </summary>
    public void AddCharacter(CommonDefine.Game game, int id, int level)
    {
        if (game == CommonDefine.Game.None)
            return;

        if (GetGameCharacters(game).ContainsKey(id))
        {
            return;
        }
        
        m_dictCharacter[game].Add(id, new GameCharacter(id, level));
    }

    public GameCharacter GetCurrentGameCharacter()
    {
        return m_currentGameChar;
    }

    public GameCharacter GetCurrentCharacter(CommonDefine.Game game)
    {
        if (game == CommonDefine.Game.None)
            return null;
        return GetCharacter(game, GetCurrentCharacterID(game));
    }

    public void ChangeCurrentCharacter(CommonDefine.Game game, int id)
    {
        if (!m_dictCurrentCharacterID.ContainsKey(game))
            m_dictCurrentCharacterID.Add(game, id);
        else
            m_dictCurrentCharacterID[game] = id;
    }

    /// <summary>
    /// An unseen game gets -1 stored and returned.
    /// </summary>
    public int GetCurrentCharacterID(CommonDefine.Game game)
    {
        if (!m_dictCurrentCharacterID.ContainsKey(game))
            m_dictCurrentCharacterID.Add(game, -1);
        return m_dictCurrentCharacterID[game];
    }

    public void PlayGame(CommonDefine.Game game)
    {
        // Resolves the chosen ID through the owned table, so an ID that is not owned gives null
        // here.
        m_currentGameChar = GetCurrentCharacter(game);

        if (m_currentGameChar == null)
        {
            m_iLastPlayedCharID = -1;
        }
        else
        {
            m_iLastPlayedCharID = m_currentGameChar.CharacterID;
        }

        m_iLastPlayerTestGameCharID = -1;
    }

    /// <summary>
    /// Builds a fresh character outside the owned table, so its level changes do not affect owned
    /// characters. LastPlayedCharID is left unchanged.
    /// </summary>
    public void PlayTestGame(int testCharID, int testLevel)
    {
        m_currentGameChar = new GameCharacter(testCharID, testLevel);

        m_iLastPlayerTestGameCharID = testCharID;
    }

    public void PlayGuestGame()
    {
        m_currentGameChar = null;
    }

    public void SetLastPlayedCharID(int charID)
    {
        m_iLastPlayedCharID = charID;
    }

    public bool IsMyCharacter(CommonDefine.Game game, int charID)
    {
        return GetCharacter(game, charID) != null;
    }

    /// <summary>
    /// Creates an empty inner dictionary for a game on first use, so callers may index
    /// m_dictCharacter[game] afterwards.
    /// </summary>
    private Dictionary<int, GameCharacter> GetGameCharacters(CommonDefine.Game game)
    {
        if (!m_dictCharacter.ContainsKey(game))
        {
            m_dictCharacter.Add(game, new Dictionary<int, GameCharacter>());
        }

        return m_dictCharacter[game];
    }

    public int LastPlayerTestGameCharID
    {
        get
        {
            return m_iLastPlayerTestGameCharID;
        }
    }

    public int LastPlayedCharID
    {
        get
        {
            return m_iLastPlayedCharID;
        }
    }
}
