/*
 * Tracks one owned character's level and the score bonus for that level, reading grade and max
 * level from the shared GameCharacterInfoManager table. The bonus is cached in a field, so every
 * path that changes the level recomputes it. Clone passes the cached value to the second
 * constructor instead of looking it up again.
 */
using UnityEngine;

public class GameCharacter
{
    private int m_iCharacterID;
    private int m_iLevel;
    private float m_fScoreBonus;

    private GameCharacterInfo m_characterInfo;

    /// <summary>
    /// The ID must exist in the info table, because UpdateScoreBonus reads the info's Grade.
    /// </summary>
    public GameCharacter(int characterID, int level)
    {
        m_iCharacterID = characterID;
        m_iLevel = level;

        m_characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(m_iCharacterID);

        UpdateScoreBonus();
    }

    /// <summary>
    /// Keeps the given bonus as it is, with no lookup.
    /// </summary>
    public GameCharacter(int characterID, int level, float scoreBonus)
    {
        m_iCharacterID = characterID;
        m_iLevel = level;
        m_fScoreBonus = scoreBonus;

        m_characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(m_iCharacterID);
    }

    public GameCharacter Clone()
    {
        return new GameCharacter(m_iCharacterID, m_iLevel, m_fScoreBonus);
    }

    public void LevelUp()
    {
        if (m_characterInfo.IsMaxLevel(m_iLevel))
        {
            return;
        }

        m_iLevel++;

        UpdateScoreBonus();
    }

    /// <summary>
    /// Accepts any level up to MaxLevel, so it can also lower the level. A level above MaxLevel
    /// leaves the character unchanged.
    /// </summary>
    public void LevelUp(int level)
    {
        if (level > m_characterInfo.MaxLevel)
        {
            return;
        }

        m_iLevel = level;

        UpdateScoreBonus();
    }

    private void UpdateScoreBonus()
    {
        m_fScoreBonus = GameCharacterInfoManager.Instance.GetScoreBonus(m_characterInfo.Grade, m_iLevel);
    }

    public int CharacterID
    {
        get
        {
            return m_iCharacterID;
        }
    }

    public int Level
    {
        get
        {
            return m_iLevel;
        }
    }

    /// <summary>
    /// Scales the stored bonus: a file ScoreBonus of 150 loads as 1.5 and reads here as 1500.
    /// </summary>
    public float ScoreBonus
    {
        get
        {
            return m_fScoreBonus * 1000;
        }
    }

    public float ScoreBonus01
    {
        get
        {
            return m_fScoreBonus;
        }
    }

    public GameCharacterInfo CharacterInfo
    {
        get
        {
            return m_characterInfo;
        }
    }
}
