/*
 * Loads character reference data from five encrypted XML tables in the persistent data folder and
 * serves it through a lazily created singleton. The manager first fills level rows per grade and
 * the active and passive skill tables keyed by skill ID. It then builds one GameCharacterInfo per
 * character by copying that character's skill values, and finally attaches store details to
 * characters already loaded. Percent-style skill values are divided by 100 on load and multiplied
 * back by the View getters. Lookups answer score bonuses and level-up costs by grade and level,
 * and the ID lists filter characters by game.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using CheerySportsCommon;

/// <summary>
/// After construction, only SetStoreInfo changes an instance. IsInStore stays false unless a store
/// row names this character.
/// </summary>
public class GameCharacterInfo
{
    /// <summary>
    /// Values are cast directly from the SkillType column of the active skill table. Because None
    /// is -1, a column value of 0 means Coin.
    /// </summary>
    public enum ActiveSkillType
    {
        None = -1,
        Coin,
        Score,
        Fever,
    }

    /// <summary>
    /// Cast directly from the SkillType column of the passive skill table, with None at -1.
    /// </summary>
    public enum SkillType
    {
        None = -1,
        GameMoneyUp,
        FeverGaugeUp,
        TimeUp,
        MaxFeverTimeUp,
        HitPointUp,
        Score,
        ScoreX,
    }

    private string m_name;
    private int m_assetID;
    private CommonDefine.Game m_gameType;
    private int m_iGrade;
    private int m_iMaxLevel;
    private ActiveSkillType m_activeSkill;
    /// <summary>
    /// One effect per level, with index 0 for level 1. It is null when the character's active skill
    /// ID has no table entry.
    /// </summary>
    private float[] m_activeSkillEffectValues01;
    private SkillType m_skill;
    private float[] m_skillEffectValues01;
    private SkillType m_maxLevelSkill;
    /// <summary>
    /// The last level's value from the second passive skill's table, or 0 when that skill is
    /// missing or has no values.
    /// </summary>
    private float m_maxLevelSkillEffectValue01;

    private bool m_isInStore;
    private int m_storeIndex;
    private int m_conditionUserLev;
    private int m_conditionInviteCount;
    private bool m_isOrCondition;
    private CommonDefine.CostType m_costType;
    private int m_cost;
    private CommonDefine.CostType m_ignoreCostType;
    private int m_ignoreCost;
    private CommonDefine.StoreItemCondition m_storeItemCondition;

    private int m_iLevelUpSoundIndex;

    private int m_iSelectSoundIndex;

    /// <summary>
    /// The arrays are kept as passed. The manager hands in arrays made by ToArray.
    /// </summary>
    public GameCharacterInfo(string name, int assetID, CommonDefine.Game gameType, int grade, int maxLevel, ActiveSkillType activeSkill, float[] activeSkillEffectValues01, SkillType skill, float[] skillEffectValues01, SkillType maxLevelSkill, float maxLevelSkillEffectValue01, int levelUpSoundIndex, int selectSoundIndex)
    {
        m_name = name;
        m_assetID = assetID;
        m_gameType = gameType;
        m_iGrade = grade;
        m_iMaxLevel = maxLevel;
        m_activeSkill = activeSkill;
        m_activeSkillEffectValues01 = activeSkillEffectValues01;
        m_skill = skill;
        m_skillEffectValues01 = skillEffectValues01;
        m_maxLevelSkill = maxLevelSkill;
        m_maxLevelSkillEffectValue01 = maxLevelSkillEffectValue01;

        m_iLevelUpSoundIndex = levelUpSoundIndex;

        m_iSelectSoundIndex = selectSoundIndex;

        m_isInStore = false;
    }

    /// <summary>
    /// Called by the manager's store loader. A later store row for the same character overwrites an
    /// earlier one.
    /// </summary>
    public void SetStoreInfo(int storeIndex, int conditionUserLev, int conditionInviteCount, bool isOrCondition, CommonDefine.CostType costType, int cost, CommonDefine.CostType ignoreCostType, int ignoreCost, CommonDefine.StoreItemCondition storeItemCondition)
    {
        m_storeIndex = storeIndex;
        m_conditionUserLev = conditionUserLev;
        m_conditionInviteCount = conditionInviteCount;
        m_isOrCondition = isOrCondition;
        m_costType = costType;
        m_cost = cost;
        m_ignoreCostType = ignoreCostType;
        m_ignoreCost = ignoreCost;
        m_storeItemCondition = storeItemCondition;

        m_isInStore = true;
    }

    /// <summary>
    /// True at or above the max level. For example, MaxLevel 5 gives true for levels 5 and 6.
    /// </summary>
    public bool IsMaxLevel(int level)
    {
        return m_iMaxLevel <= level;
    }

    /// <summary>
    /// Levels are 1-based and read index level-1, so level 1 gives the first value. Each guard
    /// returns 0: no skill, no values, a non-positive level while the max level is above it, or a
    /// level past the table, such as level 6 with 5 values.
    /// </summary>
    public float GetActiveSkillEffectValue01(int level)
    {
        if (m_activeSkill == ActiveSkillType.None)
        {
            return 0f;
        }

        if (m_activeSkillEffectValues01 == null)
        {
            return 0f;
        }

        if (level <= 0 && m_iMaxLevel > level)
        {
            return 0f;
        }

        if (m_activeSkillEffectValues01.Length <= (level - 1))
        {
            return 0f;
        }

        return m_activeSkillEffectValues01[level - 1];
    }

    /// <summary>
    /// Uses the same guards and indexing as GetActiveSkillEffectValue01, applied to the passive
    /// skill.
    /// </summary>
    public float GetSkillEffectValue01(int level)
    {
        if (m_skill == SkillType.None)
        {
            return 0f;
        }

        if (m_skillEffectValues01 == null)
        {
            return 0f;
        }

        if (level <= 0 && m_iMaxLevel > level)
        {
            return 0f;
        }

        if (m_skillEffectValues01.Length <= (level - 1))
        {
            return 0f;
        }

        return m_skillEffectValues01[level - 1];
    }

    public float GetMaxLevelSkillEffectValue01()
    {
        return m_maxLevelSkillEffectValue01;
    }

    /// <summary>
    /// Uses the same guards as GetActiveSkillEffectValue01. Score values are multiplied back by 100
    /// to undo the load-time division, so a file Value of 15, stored as 0.15, returns 15.
    /// </summary>
    public float GetActiveSkillEffectValueView(int level)
    {
        if (m_activeSkill == ActiveSkillType.None)
        {
            return 0f;
        }

        if (m_activeSkillEffectValues01 == null)
        {
            return 0f;
        }

        if (level <= 0 && m_iMaxLevel > level)
        {
            return 0f;
        }

        if (m_activeSkillEffectValues01.Length <= (level - 1))
        {
            return 0f;
        }

        float value = m_activeSkillEffectValues01[level - 1];

        if (m_activeSkill == ActiveSkillType.Score)
        {
            value *= 100;
        }

        return value;
    }

    /// <summary>
    /// Undoes the load-time division only for GameMoneyUp and FeverGaugeUp. TimeUp, MaxFeverTimeUp,
    /// Score and ScoreX come back as stored.
    /// </summary>
    public float GetSkillEffectValueView(int level)
    {
        if (m_skill == SkillType.None)
        {
            return 0f;
        }

        if (m_skillEffectValues01 == null)
        {
            return 0f;
        }

        if (level <= 0 && m_iMaxLevel > level)
        {
            return 0f;
        }

        if (m_skillEffectValues01.Length <= (level - 1))
        {
            return 0f;
        }

        float value = m_skillEffectValues01[level - 1];

        if (m_skill == SkillType.GameMoneyUp || m_skill == SkillType.FeverGaugeUp)
        {
            value *= 100;
        }

        return value;
    }

    public string Name
    {
        get
        {
            return m_name;
        }
    }

    public int AssetID
    {
        get
        {
            return m_assetID;
        }
    }

    public CommonDefine.Game GameType
    {
        get
        {
            return m_gameType;
        }
    }

    public int Grade
    {
        get
        {
            return m_iGrade;
        }
    }

    public int MaxLevel
    {
        get
        {
            return m_iMaxLevel;
        }
    }

    public ActiveSkillType ActiveSkill
    {
        get
        {
            return m_activeSkill;
        }
    }

    public SkillType Skill
    {
        get
        {
            return m_skill;
        }
    }

    public SkillType MaxLevelSkill
    {
        get
        {
            return m_maxLevelSkill;
        }
    }

    public bool IsInStore
    {
        get
        {
            return m_isInStore;
        }
    }

    public int StoreIndex
    {
        get
        {
            return m_storeIndex;
        }
    }

    public int ConditionUserLev
    {
        get
        {
            return m_conditionUserLev;
        }
    }

    public int ConditionInviteCount
    {
        get
        {
            return m_conditionInviteCount;
        }
    }

    public bool IsOrCondition
    {
        get
        {
            return m_isOrCondition;
        }
    }

    public CommonDefine.CostType CostType
    {
        get
        {
            return m_costType;
        }
    }

    public int Cost
    {
        get
        {
            return m_cost;
        }
    }

    public CommonDefine.CostType IgnoreCostType
    {
        get
        {
            return m_ignoreCostType;
        }
    }

    public int IgnoreCost
    {
        get
        {
            return m_ignoreCost;
        }
    }

    public int LevelUpSoundIndex
    {
        get
        {
            return m_iLevelUpSoundIndex;
        }
    }

    public int SelectSoundIndex
    {
        get
        {
            return m_iSelectSoundIndex;
        }
    }
    public CommonDefine.StoreItemCondition storeItemCondition
    {
        get
        {
            return m_storeItemCondition;
        }
    }
}

/// <summary>
/// Holds every table in memory. The constructor reads all the files, so the first Instance access
/// does the file I/O and throws if any file cannot be read or parsed.
/// </summary>
public class GameCharacterInfoManager
{
    #region Class

    /// <summary>
    /// One row of the level table. Levels with no row in the file keep both fields at 0.
    /// </summary>
    private class LevInfo
    {
        public float scoreBonus01;
        public float gameMoney;
    }

    /// <summary>
    /// The type comes from the last row read for that skill ID.
    /// </summary>
    private class ActiveSkillInfo
    {
        public GameCharacterInfo.ActiveSkillType type = GameCharacterInfo.ActiveSkillType.None;
        public List<float> effectValues = new List<float>();
    }

    private class PassiveSkillInfo
    {
        public GameCharacterInfo.SkillType type = GameCharacterInfo.SkillType.None;
        public List<float> effectValues = new List<float>();
    }

    public class ExperienceInfo
    {
        public int characterId;
        public int characterLevel;
        public int equipmentId;
        public int equipmentLevel;
    }

    #endregion

    /// <summary>
    /// These file names are resolved under Application.persistentDataPath by the path properties
    /// below.
    /// </summary>
    public const string commoninfo_filename = "_RefCharLevUp.xts";
    public const string characterinfo_filename = "_RefChar.xts";
    public const string activeskillinfo_filename = "_RefSkillChar_Active.xts";
    public const string passiveskillinfo_filename = "_RefSkillChar_Passive.xts";
    public const string storeinfo_filename = "_RefStoreChar.xts";

    private static GameCharacterInfoManager m_instance;

    private Dictionary<int, GameCharacterInfo> m_dictGameCharacterInfo = new Dictionary<int, GameCharacterInfo>();

    /// <summary>
    /// Maps each grade to its level rows, with index level-1.
    /// </summary>
    private Dictionary<int, List<LevInfo>> m_dictLevInfo = new Dictionary<int, List<LevInfo>>();

    /// <summary>
    /// Maps each active skill ID to its type and per-level values.
    /// </summary>
    private Dictionary<int, ActiveSkillInfo> m_dictActiveSkillInfo = new Dictionary<int, ActiveSkillInfo>();

    private Dictionary<int, PassiveSkillInfo> m_dictPassiveSkillInfo = new Dictionary<int, PassiveSkillInfo>();

    #region Path

    private string CommonInfoFilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, commoninfo_filename);
        }
    }

    private string CharacterInfoFilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, characterinfo_filename);
        }
    }

    private string ActiveSkillInfoFilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, activeskillinfo_filename);
        }
    }

    private string PassiveSkillInfoFilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, passiveskillinfo_filename);
        }
    }

    private string StoreInfoFilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, storeinfo_filename);
        }
    }

    #endregion

    /// <summary>
    /// The order matters. The skill tables must be filled before LoadCharacterInfo copies from
    /// them, and characters must exist before LoadStoreInfo, which skips store rows for unknown
    /// IDs. The level table stands alone.
    /// </summary>
    public GameCharacterInfoManager()
    {
        LoadCommonInfo();
        LoadActiveSkillInfo();
        LoadPassiveSkillInfo();
        LoadCharacterInfo();
        LoadStoreInfo();
    }

    public static GameCharacterInfoManager Instance
    {
        get
        {
            // The first call constructs the manager and loads every table. Later calls reuse that
            // instance.
            if (m_instance == null)
            {
                m_instance = new GameCharacterInfoManager();
            }
            return m_instance;
        }
    }

    private void LoadCommonInfo()
    {
        // Rows may arrive in any level order.
        m_dictLevInfo.Clear();

        byte[] byteData = File.ReadAllBytes(CommonInfoFilePath);
        // The file bytes pass through XtsDecrypt.Decrypt before parsing. A missing file makes
        // File.ReadAllBytes throw.
        MemoryStream ms = new MemoryStream(XtsDecrypt.Decrypt(byteData));
        XmlDocument xmlDocInfo = new XmlDocument();
        // A null resolver stops the parser from fetching external DTDs or entities.
        xmlDocInfo.XmlResolver = null;
        xmlDocInfo.Load(ms);

        XmlNodeList xmlInfoNodeList = xmlDocInfo.SelectNodes("_RefCharLevUp/Node");
        foreach (XmlNode xmlNode in xmlInfoNodeList)
        {
            // A missing child element makes SelectSingleNode return null and InnerText throw, so
            // every column is required.
            int grade = Convert.ToInt32(xmlNode.SelectSingleNode("Grade").InnerText);
            int level = Convert.ToInt32(xmlNode.SelectSingleNode("Lev").InnerText);
            int gameMoney = Convert.ToInt32(xmlNode.SelectSingleNode("GameMoneyCost").InnerText);
            // ScoreBonus is an integer percent, so 150 becomes 1.5.
            float scoreBonus01 = Convert.ToInt32(xmlNode.SelectSingleNode("ScoreBonus").InnerText) / 100f;

            if (!m_dictLevInfo.ContainsKey(grade))
                m_dictLevInfo.Add(grade, new List<LevInfo>());

            // Pads the list with zeroed rows so that index level-1 exists. For example, the first
            // row for a grade at Lev 3 adds three rows and fills only the third; the other two
            // stay 0 until their rows are read. Lev must be at least 1, or the index below is out
            // of range.
            if (m_dictLevInfo[grade].Count < level)
            {
                for (int i = (level - m_dictLevInfo[grade].Count); i > 0; i--)
                {
                    m_dictLevInfo[grade].Add(new LevInfo());
                }
            }

            m_dictLevInfo[grade][level - 1].scoreBonus01 = scoreBonus01;
            m_dictLevInfo[grade][level - 1].gameMoney = gameMoney;
        }
    }

    private void LoadActiveSkillInfo()
    {
        m_dictActiveSkillInfo.Clear();

        byte[] byteData = File.ReadAllBytes(ActiveSkillInfoFilePath);
        MemoryStream ms = new MemoryStream(XtsDecrypt.Decrypt(byteData));
        XmlDocument xmlDocInfo = new XmlDocument();
        xmlDocInfo.XmlResolver = null;
        xmlDocInfo.Load(ms);

        XmlNodeList xmlInfoNodeList = xmlDocInfo.SelectNodes("_RefSkillChar_Active/Node");
        foreach (XmlNode xmlNode in xmlInfoNodeList)
        {
            // Rows sharing an ActiveSkillID form one skill, and each row supplies one level.
            int id = Convert.ToInt32(xmlNode.SelectSingleNode("ActiveSkillID").InnerText);
            GameCharacterInfo.ActiveSkillType skillType = (GameCharacterInfo.ActiveSkillType)Convert.ToInt32(xmlNode.SelectSingleNode("SkillType").InnerText);
            int level = Convert.ToInt32(xmlNode.SelectSingleNode("Lev").InnerText);
            float value = (float)Convert.ToDouble(xmlNode.SelectSingleNode("Value").InnerText);

            if (!m_dictActiveSkillInfo.ContainsKey(id))
                m_dictActiveSkillInfo.Add(id, new ActiveSkillInfo());

            // Gaps are filled with the last known value instead of 0, so a skipped level repeats
            // the one before it. For example, values [0.1, 0.2] and a row at Lev 5 append 0.2
            // three times, and then index 4 takes the new value. With no values yet, the padding
            // is 0.
            if (m_dictActiveSkillInfo[id].effectValues.Count < level)
            {
                int add = level - m_dictActiveSkillInfo[id].effectValues.Count;

                float lastValue = 0f;
                if (m_dictActiveSkillInfo[id].effectValues.Count > 0)
                {
                    int last = m_dictActiveSkillInfo[id].effectValues.Count - 1;
                    lastValue = m_dictActiveSkillInfo[id].effectValues[last];
                }

                for (int i = 0; i < add; i++)
                {
                    m_dictActiveSkillInfo[id].effectValues.Add(lastValue);
                }
            }

            // Score values are percents in the file, so 15 becomes 0.15.
            // GetActiveSkillEffectValueView reverses this.
            if (skillType == GameCharacterInfo.ActiveSkillType.Score)
            {
                value /= 100f;
            }

            // Each row overwrites the type, so the last row for an ID decides it.
            m_dictActiveSkillInfo[id].type = skillType;
            m_dictActiveSkillInfo[id].effectValues[level - 1] = value;
        }
    }

    private void LoadPassiveSkillInfo()
    {
        m_dictPassiveSkillInfo.Clear();

        byte[] byteData = File.ReadAllBytes(PassiveSkillInfoFilePath);
        MemoryStream ms = new MemoryStream(XtsDecrypt.Decrypt(byteData));
        XmlDocument xmlDocInfo = new XmlDocument();
        xmlDocInfo.XmlResolver = null;
        xmlDocInfo.Load(ms);

        XmlNodeList xmlInfoNodeList = xmlDocInfo.SelectNodes("_RefSkillChar_Passive/Node");
        foreach (XmlNode xmlNode in xmlInfoNodeList)
        {
            int id = Convert.ToInt32(xmlNode.SelectSingleNode("PassiveSkillID").InnerText);
            GameCharacterInfo.SkillType skillType = (GameCharacterInfo.SkillType)Convert.ToInt32(xmlNode.SelectSingleNode("SkillType").InnerText);
            int level = Convert.ToInt32(xmlNode.SelectSingleNode("Lev").InnerText);
            float value = (float)Convert.ToDouble(xmlNode.SelectSingleNode("Value").InnerText);

            if (!m_dictPassiveSkillInfo.ContainsKey(id))
                m_dictPassiveSkillInfo.Add(id, new PassiveSkillInfo());

            // Padding repeats the last known value, as in LoadActiveSkillInfo.
            if (m_dictPassiveSkillInfo[id].effectValues.Count < level)
            {
                int add = level - m_dictPassiveSkillInfo[id].effectValues.Count;

                float lastValue = 0f;
                if (m_dictPassiveSkillInfo[id].effectValues.Count > 0)
                {
                    int last = m_dictPassiveSkillInfo[id].effectValues.Count - 1;
                    lastValue = m_dictPassiveSkillInfo[id].effectValues[last];
                }

                for (int i = 0; i < add; i++)
                {
                    m_dictPassiveSkillInfo[id].effectValues.Add(lastValue);
                }
            }

            // Only these two types are treated as percents; other types keep the file value.
            if (skillType == GameCharacterInfo.SkillType.FeverGaugeUp || skillType == GameCharacterInfo.SkillType.GameMoneyUp)
            {
                value /= 100f;
            }

            m_dictPassiveSkillInfo[id].type = skillType;
            m_dictPassiveSkillInfo[id].effectValues[level - 1] = value;
        }
    }

    private void LoadCharacterInfo()
    {
        m_dictGameCharacterInfo.Clear();

        byte[] byteData = File.ReadAllBytes(CharacterInfoFilePath);
        MemoryStream ms = new MemoryStream(XtsDecrypt.Decrypt(byteData));
        XmlDocument xmlDocInfo = new XmlDocument();
        xmlDocInfo.XmlResolver = null;
        xmlDocInfo.Load(ms);

        XmlNodeList xmlInfoNodeList = xmlDocInfo.SelectNodes("_RefChar/Node");
        foreach (XmlNode xmlNode in xmlInfoNodeList)
        {
            int id = Convert.ToInt32(xmlNode.SelectSingleNode("ID").InnerText);
            string name = Convert.ToString(xmlNode.SelectSingleNode("Name").InnerText);
            CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(xmlNode.SelectSingleNode("SportsType").InnerText);
            int grade = Convert.ToInt32(xmlNode.SelectSingleNode("Grade").InnerText);
            int maxLevel = Convert.ToInt32(xmlNode.SelectSingleNode("MaxLev").InnerText);
            int activeSkillId = Convert.ToInt32(xmlNode.SelectSingleNode("ActiveSkillID_1").InnerText);
            int passiveSkillId = Convert.ToInt32(xmlNode.SelectSingleNode("PassiveSkillID_1").InnerText);
            int maxLevelSkillId = Convert.ToInt32(xmlNode.SelectSingleNode("PassiveSkillID_2").InnerText);
            int assetID = Convert.ToInt32(xmlNode.SelectSingleNode("AssetID").InnerText);
            int levelUpSoundIndex = Convert.ToInt32(xmlNode.SelectSingleNode("LevUpSound").InnerText);
            int selectSoundIndex = Convert.ToInt32(xmlNode.SelectSingleNode("SelectSound").InnerText);

            GameCharacterInfo.ActiveSkillType activeSkillType = GameCharacterInfo.ActiveSkillType.None;
            float[] activeSkillEffValues = null;
            // A skill ID with no table entry leaves the type as None and the array null, which the
            // getters turn into 0.
            if (m_dictActiveSkillInfo.ContainsKey(activeSkillId))
            {
                activeSkillType = m_dictActiveSkillInfo[activeSkillId].type;
                // ToArray gives each character its own array, so later changes to the list do not
                // reach it.
                activeSkillEffValues = m_dictActiveSkillInfo[activeSkillId].effectValues.ToArray();
            }

            GameCharacterInfo.SkillType skillType = GameCharacterInfo.SkillType.None;
            float[] skillEffValues = null;
            if (m_dictPassiveSkillInfo.ContainsKey(passiveSkillId))
            {
                skillType = m_dictPassiveSkillInfo[passiveSkillId].type;
                skillEffValues = m_dictPassiveSkillInfo[passiveSkillId].effectValues.ToArray();
            }

            GameCharacterInfo.SkillType maxLevelSkillType = GameCharacterInfo.SkillType.None;
            float maxLevelSkillEffValue = 0f;
            // Only the last level's value of the second passive skill is kept.
            if (m_dictPassiveSkillInfo.ContainsKey(maxLevelSkillId))
            {
                maxLevelSkillType = m_dictPassiveSkillInfo[maxLevelSkillId].type;
                if (m_dictPassiveSkillInfo[maxLevelSkillId].effectValues.Count > 0)
                {
                    maxLevelSkillEffValue = m_dictPassiveSkillInfo[maxLevelSkillId].effectValues[m_dictPassiveSkillInfo[maxLevelSkillId].effectValues.Count - 1];
                }
            }

            GameCharacterInfo info = new GameCharacterInfo(name, assetID, game, grade, maxLevel, activeSkillType, activeSkillEffValues, skillType, skillEffValues, maxLevelSkillType, maxLevelSkillEffValue, levelUpSoundIndex, selectSoundIndex);

            // Add throws on a duplicate character ID, which stops the whole load.
            m_dictGameCharacterInfo.Add(id, info);
        }
    }

    /// <summary>
    /// Clears nothing. It only writes store details into characters that LoadCharacterInfo created.
    /// </summary>
    private void LoadStoreInfo()
    {
        byte[] byteData = File.ReadAllBytes(StoreInfoFilePath);
        MemoryStream ms = new MemoryStream(XtsDecrypt.Decrypt(byteData));
        XmlDocument xmlDocInfo = new XmlDocument();
        xmlDocInfo.XmlResolver = null;
        xmlDocInfo.Load(ms);

        XmlNodeList xmlInfoNodeList = xmlDocInfo.SelectNodes("_RefStoreChar/Node");
        foreach (XmlNode xmlNode in xmlInfoNodeList)
        {
            int charId = Convert.ToInt32(xmlNode.SelectSingleNode("CharID").InnerText);

            if (!m_dictGameCharacterInfo.ContainsKey(charId))
            {
                continue;
            }

            int storeIndex = Convert.ToInt32(xmlNode.SelectSingleNode("StoreIndex").InnerText);
            int conditionUserLev = Convert.ToInt32(xmlNode.SelectSingleNode("ConditionUserLev").InnerText);
            int conditionInviteCount = Convert.ToInt32(xmlNode.SelectSingleNode("ConditionInviteCnt").InnerText);
            // A ConditionLogic of 1 sets IsOrCondition; any other value means false.
            bool isOrCondition = Convert.ToInt32(xmlNode.SelectSingleNode("ConditionLogic").InnerText) == 1;
            CommonDefine.CostType costType = (CommonDefine.CostType)Convert.ToInt32(xmlNode.SelectSingleNode("CostType").InnerText);
            int cost = Convert.ToInt32(xmlNode.SelectSingleNode("Cost").InnerText);
            CommonDefine.CostType ignoreCostType = (CommonDefine.CostType)Convert.ToInt32(xmlNode.SelectSingleNode("IgnoreCostType").InnerText);
            int ignoreCost = Convert.ToInt32(xmlNode.SelectSingleNode("IgnoreCost").InnerText);
            // The IsNew column is cast to StoreItemCondition.
            CommonDefine.StoreItemCondition storeItemCondition = (CommonDefine.StoreItemCondition)Convert.ToInt32(xmlNode.SelectSingleNode("IsNew").InnerText);
            
            m_dictGameCharacterInfo[charId].SetStoreInfo(storeIndex, conditionUserLev, conditionInviteCount, isOrCondition, costType, cost, ignoreCostType, ignoreCost, storeItemCondition);
        }
    }

    /// <summary>
    /// Returns null for an unknown ID. GameCharacter keeps that null as its info.
    /// </summary>
    public GameCharacterInfo GetCharacterInfo(int characterID)
    {
        if (!m_dictGameCharacterInfo.ContainsKey(characterID))
        {
            return null;
        }

        return m_dictGameCharacterInfo[characterID];
    }

    /// <summary>
    /// Levels are 1-based, so level 3 reads index 2, and an out-of-range level gives 0. The grade
    /// must exist in the level table, or the indexer throws KeyNotFoundException.
    /// </summary>
    public float GetScoreBonus(int grade, int level)
    {
        if (level <= 0 || level > m_dictLevInfo[grade].Count)
            return 0f;

        return m_dictLevInfo[grade][level - 1].scoreBonus01;
    }

    /// <summary>
    /// Reads the row at index level, which holds level+1's GameMoneyCost. For example, with 10
    /// rows, level 3 returns row 4's cost and level 10 returns 0 because there is no next row.
    /// </summary>
    public float GetLevelUpGameMoney(int grade, int level)
    {
        if (level <= 0 || level >= m_dictLevInfo[grade].Count)
            return 0f;

        return m_dictLevInfo[grade][level].gameMoney;
    }

    /// <summary>
    /// The cast truncates toward zero, so a bonus of 12.9 shows as 12.
    /// </summary>
    public string GetScoreText(float bonus)
    {
        return string.Format("���� {0}%����", (int)bonus);
    }

    /// <summary>
    /// Only TimeUp, GameMoneyUp, FeverGaugeUp and MaxFeverTimeUp have text; any other type leaves
    /// the format empty and returns an empty string. Percent types are multiplied by 100 and
    /// truncated, so 0.155 shows as 15.
    /// </summary>
    public string GetSkillText(GameCharacterInfo.SkillType skill, float effectValue01)
    {
        string str = string.Empty;
        int value = 0;

        switch (skill)
        {
            case GameCharacterInfo.SkillType.TimeUp:
                str = "�ð� {0}�� ����";
                value = (int)(effectValue01);
                break;

            case GameCharacterInfo.SkillType.GameMoneyUp:
                str = "���� {0}% �� ȸ��";
                value = (int)(effectValue01 * 100);
                break;

            case GameCharacterInfo.SkillType.FeverGaugeUp:
                str = "�ǹ�{0}% �� ȹ��";
                value = (int)(effectValue01 * 100);
                break;

            case GameCharacterInfo.SkillType.MaxFeverTimeUp:
                str = "�ǹ����� {0}�� �߰�";
                value = (int)(effectValue01);
                break;
        }

        str = string.Format(str, value);

        return str;
    }

    /// <summary>
    /// Copies the keys into a new array. The order is the dictionary's enumeration order, which
    /// Dictionary does not guarantee.
    /// </summary>
    public int[] GetTotalCharacterId()
    {
        List<int> retList = new List<int>();

        foreach (int characterId in m_dictGameCharacterInfo.Keys)
        {
            retList.Add(characterId);
        }

        return retList.ToArray();
    }

    /// <summary>
    /// Filters on the SportsType column, which is loaded as GameType.
    /// </summary>
    public int[] GetGameTotalCharacterId(CommonDefine.Game gameType)
    {
        List<int> retList = new List<int>();

        foreach (KeyValuePair<int, GameCharacterInfo> pair in m_dictGameCharacterInfo)
        {
            if (pair.Value.GameType == gameType)
            {
                retList.Add(pair.Key);
            }
        }

        return retList.ToArray();
    }
}
