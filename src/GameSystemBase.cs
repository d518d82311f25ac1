///////////////////////////////////////////////////////////////////////////////////////////////////
// GameSystemBase 클래스
///////////////////////////////////////////////////////////////////////////////////////////////////
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Keeps the score, combo, coin money and all score, money, experience and item-box bonuses for one
/// round of a sport game, and sits between the game loop and the helper systems. The game object
/// passes itself to Init, which must run before play. Init reads the selected character, equipment
/// and consumable items and turns them into bonus totals, extra time and fever-gauge changes. It
/// then shows the in-game popup and calls the subclass's OnInit. During play, subclasses call
/// AddScore and StopCombo, and every frame Update advances the fever system with the game clock.
/// Score and game money are kept XOR-encoded in strings and decoded on each read.
/// </summary>
public abstract class GameSystemBase : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before the first frame, because Update calls it every frame and the score
    /// and fever properties read from it directly.
    /// </summary>
    public FeverSystem feverSystem;
    public LuckySystem luckySystem;

    public AudioClip stopComboAudioClip;
    public AudioClip coinAudioClip;

    public PopPanel_TournamentUI PopPanel_InGameUI;

    /// <summary>
    /// Set only by Init; the time and count properties fall back to 0 while it is null, but the
    /// play-state properties and AddTime do not check it.
    /// </summary>
    GameBase m_gameBase;
    /// <summary>
    /// Holds the score as an encoded string; only the Score property reads or writes it.
    /// </summary>
    string m_score;

    ObscuredInt m_iCombo;
    ObscuredInt m_iMaxCombo;
    ObscuredInt m_iCoinCount;

    /// <summary>
    /// Holds the uncapped money total as an encoded string; only RealGameMoney reads or writes it.
    /// </summary>
    string m_gameMoney;

    bool m_isSportItemMode;

    /// <summary>
    /// XOR key passed to Utility.XOR_EncryptDecrypt for the score string; the same call both
    /// encodes and decodes it.
    /// </summary>
    static uint scorekey = 133;
    static uint gamemoneykey = 122;

    // 액티브스킬 관련
    ObscuredInt m_iActiveSkillPlayCount;
    /// <summary>
    /// Upper limit on active-skill uses that IsActiveSkillAvailable checks against.
    /// </summary>
    ObscuredInt m_iActiveSkillMaxPlayCount;
    GameCharacterInfo.ActiveSkillType m_currentActiveSkill;
    ObscuredFloat m_activeSkillEffectValue;

    #region 부수 능력 보너스

    /// <summary>
    /// Per-source totals kept for display; each add also goes into m_fResultScoreBonus, which is
    /// the total ResultScore actually uses.
    /// </summary>
    ObscuredFloat mEquipBonus;
    ObscuredFloat mCharBonus;
    ObscuredFloat mSkillScoreBonus;

    #endregion

    // 점수 보너스 아이템
    ObscuredFloat m_fScoreBonusItemEndTime = 0.0f;

    // 이벤트 아이템 카운트
    ObscuredInt m_eventItemCount = 0;

    // 툴팁 정보용
    ObscuredFloat m_fExpBonus = 0.0f;
    /// <summary>
    /// Fractional bonus totals: 0.2 means +20 percent wherever the value is applied as (1 + bonus).
    /// </summary>
    ObscuredFloat m_fItemBoxPercentBonus = 0.0f;
    ObscuredFloat m_fGameMoneyBonus = 0.0f;
    ObscuredFloat m_fResultScoreBonus = 0.0f;
    ObscuredFloat m_fItemScoreBonus = 0.0f;

    /// <summary>
    /// End time on the game clock and size of the active score skill bonus; TotalScoreBonus uses
    /// the value only while the end time is later than CurrentTime.
    /// </summary>
    ObscuredFloat m_fScoreBonusSkillEndTime = 0.0f;
    ObscuredFloat m_fScoreBonusSkillValue = 0.0f;

    // 행운 아이템
    LuckySystem.LuckyType m_lastLuckyType = LuckySystem.LuckyType.None;

    // 스핀휠 보상
    ObscuredFloat m_coinBonus = 1.0f;
    /// <summary>
    /// Spin-wheel multipliers start at 1.0, meaning no change, until SetBonus replaces them.
    /// </summary>
    ObscuredFloat m_scoreBonus = 1.0f;
    ObscuredFloat m_expBonus = 1.0f;

    /// <summary>
    /// Static access point set in Awake; if more than one of these objects wakes, the one that woke
    /// last is the one returned.
    /// </summary>
    protected static GameSystemBase m_instance;
    public static GameSystemBase BaseInstance => m_instance;

    private void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// CurrentTime is 0 until Init has set the game object, so before that the fever system is
    /// updated with time 0.
    /// </summary>
    void Update()
    {
        feverSystem.UpdateTime(CurrentTime);
    }

    #region Common Function

    /// <summary>
    /// Order matters here: m_gameBase must be set first, because the item, character and equipment
    /// steps call AddTime, which goes through it. The default score must be stored before any
    /// AddScore call, because the Score getter decodes the stored string.
    /// </summary>
    public void Init(GameBase gameBase)
    {
        m_gameBase = gameBase;

        PopPanel_InGameUI.SetGameSystemBase(this);

        // Each round starts from the default score set for the current game and league, not from
        // zero.
        Score = GameSportManager.Instance.GetSportDefaultScore(GameData.Instance.CurrentGame, GameData.Instance.CurrentSportLeague);
        RealGameMoney = 0;

        m_iCombo = 0;
        m_iMaxCombo = 0;

        // Clears any score item left over from a previous round, so ItemScoreBonus reports 0 until
        // ScoreBonusItem is called again.
        m_fScoreBonusItemEndTime = 0.0f;

        // Consume Item
        InitConsumeItems();

        // Character Skill
        InitCharacterInfo();

        // Equipment Skill
        InitEquipmentInfo();

        // Skill Skill
        InitSkillInfo();

        // Lucky System 초기화
        InitLuckSystem();

        // The popup is shown only after every start-of-round bonus is in place, and OnInit runs
        // last so subclasses see the final values.
        GamePanelManager.Instance.PlayPopup(PopPanel_InGameUI);
        OnInit();
    }

    /// <summary>
    /// Subclass hook that runs at the end of Init.
    /// </summary>
    protected abstract void OnInit();

    public void PlayGame()
    {
    }

    public void PauseGame()
    {
        m_gameBase.PauseGame();
    }

    public void ResumeGame()
    {
        m_gameBase.ResumeGame();    
    }

    /// <summary>
    /// Adds how far CurrentTime has passed LimitTime, plus the final-fever bonus. With CurrentTime
    /// 60 and LimitTime 60, only the bonus is added.
    /// </summary>
    public void PlayFinalFever()
    {
        AddTime(CurrentTime - LimitTime + CommonDefine.finalfever_timebonus);
    }

    public void DoItem(CommonDefine.ItemType itemType)
    {
        PopPanel_InGameUI.PlayItem(itemType);
    }

    /// <summary>
    /// Calling this again replaces the earlier bonus and end time; it does not add to them. With
    /// CurrentTime 30 and time 10, ItemScoreBonus returns bonus until the clock passes 40.
    /// </summary>
    public void ScoreBonusItem(float bonus, float time)
    {
        m_fScoreBonusItemEndTime = CurrentTime + time;
        m_fItemScoreBonus = bonus;
    }

    public void TimeBonusItem()
    {
        AddTime(CommonDefine.item_timebonus);
    }

    public void FeverPointItem()
    {
        AddFeverPoint(CommonDefine.item_feverpointbonus);
    }

    /// <summary>
    /// Returns the time elapsed since the given game-clock time.
    /// </summary>
    public float DurationTime(float time)
    {
        return CurrentTime - time;
    }

    public void AddTime(float time)
    {
        m_gameBase.AddTime(time);
    }

    /// <summary>
    /// The money bonus is applied to each pickup as it is added. For example, 10 money with a 0.2
    /// bonus stores 12.
    /// </summary>
    public void AddGameMoney(float gameMoney)
    {
        gameMoney *= (1 + m_fGameMoneyBonus);
        RealGameMoney += gameMoney;
    }

    /// <summary>
    /// Counts the coin, plays its sound, adds the money for one coin (with the money bonus), and
    /// shows the coin effect in the popup.
    /// </summary>
    public void AddCoin()
    {
        m_iCoinCount++;

        AudioManager.Instance.PlayAudioClip(coinAudioClip);

        AddGameMoney(CommonDefine.one_coin_gamemoney);

        PopPanel_InGameUI.PlayItem(CommonDefine.ItemType.AddCoin);
    }

    /// <summary>
    /// Adds to the multiplier used only by ResultScore at the end of the round; it does not change
    /// the points each AddScore call gives.
    /// </summary>
    public void AddResultScoreBonus(float bonus)
    {
        m_fResultScoreBonus += bonus;
    }

    /// <summary>
    /// These three methods record the bonus in their own display total and also in the result-score
    /// total, so the bonus counts once in ResultScore.
    /// </summary>
    public void AddEquipScoreBonus(float bonus)
    {
        mEquipBonus += bonus;
        m_fResultScoreBonus += bonus;
    }

    public void AddCharScoreBonus(float bonus)
    {
        mCharBonus += bonus;
        m_fResultScoreBonus += bonus;
    }

    public void AddSkillScoreBonus(float bonus)
    {
        mSkillScoreBonus += bonus;
        m_fResultScoreBonus += bonus;
    }

    public void AddExpBonus(float bonus)
    {
        m_fExpBonus += bonus;
    }

    public void AddGameMoneyBonus(float bonus)
    {
        m_fGameMoneyBonus += bonus;
    }

    public void AddItemBoxPercentBonus(float bonus)
    {
        m_fItemBoxPercentBonus += bonus;
    }

    public void AddEventItem()
    {
        m_eventItemCount++;
    }

    /// <summary>
    /// Fails only when the game is not playing or no skill is set. Once those checks pass it
    /// returns true, even if the private overload then does nothing because all allowed uses are
    /// spent.
    /// </summary>
    public bool PlayActiveSkill()
    {
        if (!IsPlaying)
            return false;

        if (m_currentActiveSkill == GameCharacterInfo.ActiveSkillType.None)
            return false;

        PlayActiveSkill(m_currentActiveSkill, m_activeSkillEffectValue);

        return true;
    }

    protected void SetSportItemMode()
    {
        m_isSportItemMode = true;
    }

    protected void AddFeverPoint()
    {
        feverSystem.AddFeverPoint();
    }

    protected void AddFeverPoint(float point)
    {
        feverSystem.AddFeverPoint(point);
    }

    /// <summary>
    /// Uses the fever system's current level as the level for the added points.
    /// </summary>
    protected void AddFeverPoints(int addCount)
    {
        feverSystem.AddFeverPoints(addCount, CurrentFever);
    }

    protected void AddFeverPoints(int addCount, int fever)
    {
        feverSystem.AddFeverPoints(addCount, fever);
    }

    /// <summary>
    /// The points are multiplied by TotalScoreBonus, not by 1 + TotalScoreBonus. For example, with
    /// a fever bonus of 1.0, an item bonus of 0.5 and no skill, 100 points add 150. A lucky hit
    /// adds its own bonus to that multiplier.
    /// </summary>
    protected void AddScore(float score, bool isComboUp, bool isFeverUp, LuckySystem.LuckyType luckyType)
    {
        if (luckyType != LuckySystem.LuckyType.None)
        {
            ObscuredFloat bonus = TotalScoreBonus + GetLuckyScoreBonus(luckyType);
            score *= bonus;
        }
        else
        {
            score *= TotalScoreBonus;
        }

        // The score is read, added to and written back through the property, because the value is
        // only kept in encoded form.
        ObscuredFloat tempScore = Score;
        tempScore += score;
        Score = tempScore;

        if (isComboUp)
        {
            m_iCombo++;
            // MaxCombo keeps the highest combo reached, even after StopCombo resets the current
            // combo.
            m_iMaxCombo = Mathf.Max(m_iCombo, m_iMaxCombo);
        }

        if (isFeverUp)
        {
            AddFeverPoint();
        }

        // Saved on every call, including None, so LastLuckyType describes only the most recent
        // scoring event.
        m_lastLuckyType = luckyType;
    }

    /// <summary>
    /// Stops the clip before playing it again, then resets the current combo to 0; MaxCombo is left
    /// as it is.
    /// </summary>
    protected void StopCombo()
    {
        AudioManager.Instance.StopAudioClip(stopComboAudioClip);
        AudioManager.Instance.PlayAudioClip(stopComboAudioClip);

        m_iCombo = 0;
    }

    /// <summary>
    /// Stores the three multipliers the SpinWheel properties return; the comparison with 10 gives
    /// back the value that was passed in either way.
    /// </summary>
    public void SetBonus(float scoreBonus, float coinBonus, float expBonus)
    {
        m_scoreBonus = scoreBonus != 10.0f ? scoreBonus : 10.0f;
        m_coinBonus = coinBonus != 10.0f ? coinBonus : 10.0f;
        m_expBonus = expBonus != 10.0f ? expBonus : 10.0f;
    }

    #endregion

    #region Bonus Functions

    /// <summary>
    /// Reads score-skill bonuses from two sources: the character's unlocked skills and the
    /// equipment's skills.
    /// </summary>
    void InitSkillInfo()
    {
        // The character and equipment records are picked by the current game's index in the
        // player's current info.
        CSApi.Character currentChar = CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame];

        // Only the skill list for the character's current rank is read.
        for (int i = 0; i < currentChar.skills[currentChar.rank].Length; i++)
        {
            // A skill counts only when the rank is at least its unlock level.
            if (currentChar.rank >= currentChar.skills[currentChar.rank][i].unlockLevel)
            {
                switch (currentChar.skills[currentChar.rank][i].type)
                {
                    //골프 창조
                    case 8:
                        {
                            // Types 8 to 15 each count only in the game they belong to. Their
                            // effect is a percentage: 15 gives a result-score bonus of 0.15.
                            if (GameData.Instance.CurrentGame == CommonDefine.Game.Golf)
                                AddSkillScoreBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        }
                        break;
                    //야구스킬
                    case 9:
                        {
                            if (GameData.Instance.CurrentGame == CommonDefine.Game.Baseball)
                                AddSkillScoreBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        }
                        break;
                    //볼링
                    case 10:
                        {
                            if (GameData.Instance.CurrentGame == CommonDefine.Game.Bowling)
                                AddSkillScoreBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        }
                        break;
                    //양궁
                    case 11:
                        {
                            if (GameData.Instance.CurrentGame == CommonDefine.Game.Archery)
                                AddSkillScoreBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        }
                        break;
                    //클레이
                    case 12:
                        {
                            if (GameData.Instance.CurrentGame == CommonDefine.Game.ClayShooting)
                                AddSkillScoreBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        }
                        break;
                    //축구
                    case 13:
                        {
                            if (GameData.Instance.CurrentGame == CommonDefine.Game.AFootball)
                                AddSkillScoreBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        }
                        break;
                    //다트
                    case 14:
                        {
                            if (GameData.Instance.CurrentGame == CommonDefine.Game.Dart)
                                AddSkillScoreBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        }
                        break;
                    //야구
                    case 15:
                        {
                            if (GameData.Instance.CurrentGame == CommonDefine.Game.Baseball) 
                                AddSkillScoreBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        }
                        break;
                    //조각찾기
                    case 16:
                        {
                            // Type 16 counts in every game.
                            AddSkillScoreBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        }
                        break;
                }
            }
        }

        // The equipment pass uses the skill id instead of a type and has no unlock check. It
        // shares the ids 8 to 16 and the per-game rules with the character pass.
        CSApi.Equipment currentEquip = CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame];

        for (int j = 0; j < currentEquip.skills.Length; j++)
        {
            switch (currentEquip.skills[j].id)
            {
                //골프 창조
                case 8:
                    {
                        if (GameData.Instance.CurrentGame == CommonDefine.Game.Golf)
                            AddSkillScoreBonus((int)currentEquip.skills[j].effect / 100.0f);
                    }
                    break;
                //야구스킬
                case 9:
                    {
                        if (GameData.Instance.CurrentGame == CommonDefine.Game.Baseball)
                            AddSkillScoreBonus((int)currentEquip.skills[j].effect / 100.0f);
                    }
                    break;
                //볼링
                case 10:
                    {
                        if (GameData.Instance.CurrentGame == CommonDefine.Game.Bowling)
                            AddSkillScoreBonus((int)currentEquip.skills[j].effect / 100.0f);
                    }
                    break;
                //양궁
                case 11:
                    {
                        if (GameData.Instance.CurrentGame == CommonDefine.Game.Archery)
                            AddSkillScoreBonus((int)currentEquip.skills[j].effect / 100.0f);
                    }
                    break;
                //클레이
                case 12:
                    {
                        if (GameData.Instance.CurrentGame == CommonDefine.Game.ClayShooting)
                            AddSkillScoreBonus((int)currentEquip.skills[j].effect / 100.0f);
                    }
                    break;
                //축구
                case 13:
                    {
                        if (GameData.Instance.CurrentGame == CommonDefine.Game.AFootball)
                            AddSkillScoreBonus((int)currentEquip.skills[j].effect / 100.0f);
                    }
                    break;
                //다트
                case 14:
                    {
                        if (GameData.Instance.CurrentGame == CommonDefine.Game.Dart)
                            AddSkillScoreBonus((int)currentEquip.skills[j].effect / 100.0f);
                    }

                    break;
                //야구
                case 15:
                    {
                        if (GameData.Instance.CurrentGame == CommonDefine.Game.Baseball)
                            AddSkillScoreBonus((int)currentEquip.skills[j].effect / 100.0f);
                    }
                    break;
                //조각찾기
                case 16:
                    {
                        AddSkillScoreBonus((int)currentEquip.skills[j].effect / 100.0f);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Turns the current game's equipment into bonuses: its base score becomes a result-score
    /// bonus, and its skill ids 1 to 4 become money, experience, fever-gauge and time bonuses.
    /// </summary>
    void InitEquipmentInfo()
    {
        CSApi.Equipment currentEquip = CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame];
        // The base score is a percentage: 20 adds 0.2 to both the equipment and the result-score
        // totals.
        AddEquipScoreBonus((int)currentEquip.baseScore / 100.0f);

        for (int i = 0; i < currentEquip.skills.Length; i++)
        {
            switch (currentEquip.skills[i].id)
            {
                // 게임머니 획득 증가
                case 1:
                    AddGameMoneyBonus((int)currentEquip.skills[i].effect / 100.0f);
                    break;
                // 제한 시간 증가
                case 4:
                    // Time skills add their effect as a raw number of time units, without the
                    // division by 100 used for the percentage skills.
                    AddTime((int)currentEquip.skills[i].effect);
                    break;
                // 경험치 증가
                case 2:
                    AddExpBonus((int)currentEquip.skills[i].effect / 100.0f);
                    break;
                // 피버 게이지 증가
                case 3:
                    // The fever-gauge bonus is passed to the fever system as a fraction: 10
                    // becomes 0.1.
                    feverSystem.AddFeverGaugeBonus((int)currentEquip.skills[i].effect / 100.0f);
                    break;
                // Id 5 is accepted but has no effect at the start of the round.
                case 5:
                    break;
            }
        }
    }

    /// <summary>
    /// Does the same as InitEquipmentInfo for the character's unlocked skills at its current rank,
    /// keyed by skill type.
    /// </summary>
    void InitCharacterInfo()
    {
        CSApi.Character currentChar = CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame];
        // The character's base bonus comes from its sport-skill entry at the current game's index
        // and is a percentage, like the equipment base score.
        AddCharScoreBonus((int)currentChar.sportSkills[(int)GameData.Instance.CurrentGame].effect / 100.0f);

        for (int i = 0; i < currentChar.skills[currentChar.rank].Length; i++)
        {
            if (currentChar.rank >= currentChar.skills[currentChar.rank][i].unlockLevel)
            {
                switch (currentChar.skills[currentChar.rank][i].type)
                {
                    // 게임머니 획득 증가
                    case 1:
                        AddGameMoneyBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        break;
                    // 제한 시간 증가
                    case 4:
                        AddTime((int)currentChar.skills[currentChar.rank][i].effect);
                        break;
                    // 경험치 증가
                    case 2:
                        AddExpBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        break;
                    // 피버 게이지 증가
                    case 3:
                        feverSystem.AddFeverGaugeBonus((int)currentChar.skills[currentChar.rank][i].effect / 100.0f);
                        break;
                    case 5:
                        break;
                }
            }
        }
    }

    #endregion

    #region Consume Item

    /// <summary>
    /// Consumable items apply only in the Infinity, Challenge and Friend modes; in any other mode
    /// this returns without reading them.
    /// </summary>
    void InitConsumeItems()
    {
        if (GameData.Instance.CurrentGameMode != GameData.GameMode.Infinity &&
            GameData.Instance.CurrentGameMode != GameData.GameMode.Challenge &&
            GameData.Instance.CurrentGameMode != GameData.GameMode.Friend)
        {
            return;
        }

        // Normal items are applied first, then super items. If the same kind of item appears in
        // both lists, both effects apply, and the additive ones stack.
        ConsumeItemManager.ConsumeItemType[] types = ConsumeItemManager.Instance.GetCurrentGameItems();

        for (int i = 0; i < types.Length; i++)
        {
            SetConsumeItem(types[i]);
        }

        ConsumeItemManager.ConsumeItemType[] superTypes = ConsumeItemManager.Instance.GetCurrentGameSuperItems();

        for (int i = 0; i < superTypes.Length; i++)
        {
            SetConsumeItem(superTypes[i]);
        }
    }

    /// <summary>
    /// The item manager's effect value is used as given, with no division by 100, unlike the
    /// character and equipment skills.
    /// </summary>
    void SetConsumeItem(ConsumeItemManager.ConsumeItemType item)
    {
        float effectValue = ConsumeItemManager.Instance.GetEffectValue(item);

        switch (item)
        {
            case ConsumeItemManager.ConsumeItemType.TimeUp:
            case ConsumeItemManager.ConsumeItemType.TimeUpPlus:
            case ConsumeItemManager.ConsumeItemType.SuperTimeUp:
                AddTime(effectValue);
                break;
            case ConsumeItemManager.ConsumeItemType.FeverGaugeUp:
            case ConsumeItemManager.ConsumeItemType.FeverGaugeUpPlus:
            case ConsumeItemManager.ConsumeItemType.SuperFeverGaugeUp:
                feverSystem.AddFeverGaugeBonus(effectValue);
                break;
            case ConsumeItemManager.ConsumeItemType.ItemPercentUp:
            case ConsumeItemManager.ConsumeItemType.ItemPercentUpPlus:
            case ConsumeItemManager.ConsumeItemType.SuperItemPercentUp:
                AddItemBoxPercentBonus(effectValue);
                break;
            case ConsumeItemManager.ConsumeItemType.FeverGaugeStartUp:
            case ConsumeItemManager.ConsumeItemType.FeverGaugeStartUpPlus:
            case ConsumeItemManager.ConsumeItemType.SuperFeverGaugeStartUp:
                // Starts the round at the highest fever level with the gauge filled to the given
                // share of its maximum: 0.5 fills half the gauge.
                feverSystem.SetFever(feverSystem.MaxFever, feverSystem.MaxFeverGauge * effectValue);
                break;
            case ConsumeItemManager.ConsumeItemType.ExpUp:
                AddExpBonus(effectValue);
                break;
            case ConsumeItemManager.ConsumeItemType.CoinUp:
                AddGameMoneyBonus(effectValue);
                break;
            case ConsumeItemManager.ConsumeItemType.ScoreUp:
                AddResultScoreBonus(effectValue);
                break;
            case ConsumeItemManager.ConsumeItemType.Sport:
                SetSportItemMode();
                break;
            // 스핀휠 추가 보상은 게임 오버 후 스핀휠 플레이 시 설정되므로 제외
            case ConsumeItemManager.ConsumeItemType.SpinWheel_10:
            case ConsumeItemManager.ConsumeItemType.SpinWheel_30:
            case ConsumeItemManager.ConsumeItemType.SpinWheel_50:
            case ConsumeItemManager.ConsumeItemType.SpinWheel_100:
                break;
        }
    }

    #endregion

    #region Active Skill

    /// <summary>
    /// Does nothing when the skill is None or its uses are spent. Otherwise Coin asks the game to
    /// play its coin effect, Score starts a timed score bonus, and Fever jumps to the highest level
    /// with a full gauge.
    /// </summary>
    void PlayActiveSkill(GameCharacterInfo.ActiveSkillType skillType, float skillEffectValue)
    {
        if (!IsActiveSkillAvailable)
            return;

        if (skillType == GameCharacterInfo.ActiveSkillType.None)
            return;

        switch (skillType)
        {
            case GameCharacterInfo.ActiveSkillType.Coin:
                m_gameBase.PlayCoin();
                break;
            case GameCharacterInfo.ActiveSkillType.Score:
                PlayScoreActiveSkill(skillEffectValue);
                break;
            case GameCharacterInfo.ActiveSkillType.Fever:
                feverSystem.SetFever(MaxFever, feverSystem.MaxFeverGauge);
                break;
        }

    
        // The use is counted for any type other than None, even for a type with no case above.
        m_iActiveSkillPlayCount++;
    }

    void PlayScoreActiveSkill(float skillEffectVaule)
    {
        // TotalScoreBonus adds the value until the end time.
        m_fScoreBonusSkillEndTime = CurrentTime + CommonDefine.activeskill_score_time;
        m_fScoreBonusSkillValue = skillEffectVaule;
    }

    #endregion

    #region Lucky Function

    /// <summary>
    /// The lucky system is set up for the current league.
    /// </summary>
    public void InitLuckSystem()
    {
        luckySystem.InitLuckySystem(GameData.Instance.CurrentSportLeague);
    }

    /// <summary>
    /// These lucky methods do nothing while fever is at its maximum: no count update, no lucky
    /// roll, and the type None.
    /// </summary>
    public void UpdateLuckyCount()
    {
        if (!feverSystem.IsMaxFever)
        {
            luckySystem.UpdateLuckyCount();
        }
    }

    public bool IsMakeLucky()
    {
        if(!feverSystem.IsMaxFever)
        {
            return luckySystem.IsMakeLucky();
        }

        return false;
    }

    public LuckySystem.LuckyType MakeLuckyType()
    {
        if (!feverSystem.IsMaxFever)
        {
            return luckySystem.MakeLuckyType;
        }

        return LuckySystem.LuckyType.None;
    }

    /// <summary>
    /// Passes the lucky system's bonus straight through; AddScore adds it to TotalScoreBonus.
    /// </summary>
    public float GetLuckyScoreBonus(LuckySystem.LuckyType luckyType)
    {
        return luckySystem.GetBonusScore(luckyType);
    }

    #endregion

    #region Property

    public bool IsPlaying
    {
        get { return m_gameBase.IsPlaying; }
    }

    public bool IsPaused
    {
        get { return m_gameBase.IsPaused; }
    }

    public bool IsNotPaused
    {
        get { return m_gameBase.IsNotPaused; }
    }

    public GameBase.GameState CurrentGameState
    {
        get { return m_gameBase.CurrentGameState; }
    }

    public GameBase.GameState PrevGameState
    {
        get { return m_gameBase.PrevGameState; }
    }

    /// <summary>
    /// The time and count properties return 0 until Init has set the game object, so they can be
    /// read early.
    /// </summary>
    public float LimitTime
    {
        get { return m_gameBase == null ? 0.0f : m_gameBase.LimitTime; }
    }

    public float RemainTime
    {
        get { return m_gameBase == null ? 0.0f : m_gameBase.RemainTime; }
    }

    public float CurrentTime
    {
        get { return m_gameBase == null ? 0.0f : m_gameBase.CurrentTime; }
    }

    public int LimitCount
    {
        get { return m_gameBase == null ? 0 : m_gameBase.LimitCount; }
    }
    public int RemainCount
    {
        get { return m_gameBase == null ? 0 : m_gameBase.RemainCount; }
    }
    public int CurrentCount
    {
        get { return m_gameBase == null ? 0 : m_gameBase.CurrentCount; }
    }

    /// <summary>
    /// These fever properties are virtual so subclasses can replace the fever system's values.
    /// </summary>
    public virtual int CurrentFever
    {
        get { return feverSystem.CurrentFever; }
    }

    public virtual float FeverGauge
    {
        get { return feverSystem.FeverGauge; }
    }

    public virtual float FeverScoreBonus
    {
        get { return feverSystem.CurrentScoreBonus; }
    }

    public virtual float FeverRemainTime
    {
        get { return feverSystem.FeverRemainTime; }
    }

    public virtual int MaxFever
    {
        get { return feverSystem.MaxFever; }
    }

    public virtual bool IsMaxFever
    {
        get { return feverSystem.IsMaxFever; }
    }

    /// <summary>
    /// Each read decodes the stored string and parses it as a number; each write formats the value
    /// as a string and encodes it.
    /// </summary>
    public float Score
    {
        get { return (float)System.Convert.ToDouble(Utility.XOR_EncryptDecrypt(m_score, scorekey)); }
        private set { m_score = Utility.XOR_EncryptDecrypt(System.Convert.ToString(value), scorekey); }
    }

    /// <summary>
    /// Applies the result-score total from equipment, character, skill and score items once, at the
    /// end. For example, a score of 1000 with a 0.2 bonus gives 1200.
    /// </summary>
    public float ResultScore
    {
        get { return Score * (1.0f + ResultScoreBonus); }
    }

    /// <summary>
    /// Cast toward zero for display, so 149.9 shows as 149.
    /// </summary>
    public int ViewScore
    {
        get { return (int)Score; }
    }

    public int Combo
    {
        get { return m_iCombo; }
    }

    public int MaxCombo
    {
        get { return m_iMaxCombo; }
    }

    public int Coin
    {
        get { return m_iCoinCount; }
    }

    /// <summary>
    /// Private so that only AddGameMoney and Init change the money; GameMoney exposes the
    /// whole-number part.
    /// </summary>
    float RealGameMoney
    {
        get { return (float)System.Convert.ToDouble(Utility.XOR_EncryptDecrypt(m_gameMoney, gamemoneykey)); }
        set { m_gameMoney = Utility.XOR_EncryptDecrypt(System.Convert.ToString(value), gamemoneykey); }
    }

    public int GameMoney
    {
        get { return (int)RealGameMoney; }
    }

    public int EventItemCount
    {
        get { return m_eventItemCount; }
    }

    public int ScoreGameMoney
    {
        get 
        {
            // For example, ResultScore 1000 with score_gamemoney 100 and a default of 5 gives 15.
            // That is then multiplied by (1 + GameMoneyBonus).
            float score = (ResultScore / CommonDefine.score_gamemoney) + CommonDefine.score_default_gamemoney;

            score = score  * (1 + GameMoneyBonus);

            return (int)score;
        }
    }

    /// <summary>
    /// Returns 200 instead of the stored multiplier when that value is zero or negative.
    /// </summary>
    public float SpinWheelScoreBonus
    {
        get { return m_scoreBonus > 0 ? m_scoreBonus : 200; }
    }

    public float SpinWheelCoinBonus
    {
        get { return m_coinBonus; }
    }

    public float SpinWheelExpBonus
    {
        get { return m_expBonus; }
    }

    /// <summary>
    /// Coin money gathered during play plus money from the final score.
    /// </summary>
    public int TotalGameMoney
    {
        get { return GameMoney + ScoreGameMoney; }
    }

    public float ExpBonus
    {
        get { return m_fExpBonus; }
    }

    /// <summary>
    /// Applies the experience bonus to the fixed experience for one game; a 0.1 bonus gives 1.1
    /// times that amount.
    /// </summary>
    public float CurrentGameExp
    {
        get { return CommonDefine.one_game_exp * (1 + ExpBonus); }
    }

    public float ItemBoxPercentBonus
    {
        get { return m_fItemBoxPercentBonus; }
    }

    public float GameMoneyBonus
    {
        get { return m_fGameMoneyBonus;  }
    }

    public float ResultScoreBonus
    {
        get { return m_fResultScoreBonus; }
    }

    public float EquipScoreBonus { get { return mEquipBonus; } }
    public float CharScoreBonus { get { return mCharBonus; } }
    public float SkillScoreBonus { get { return mSkillScoreBonus; } }

    /// <summary>
    /// This is the multiplier AddScore uses on each hit. It is the sum of the fever bonus, the
    /// active score item, and the active score skill while its end time is later than CurrentTime.
    /// </summary>
    public virtual float TotalScoreBonus
    {
        get { return FeverScoreBonus + ItemScoreBonus + (m_fScoreBonusSkillEndTime > CurrentTime ? (float)m_fScoreBonusSkillValue : 0.0f); }
    }

    public bool IsSportItemMode
    {
        get { return m_isSportItemMode; }
    }

    public int ActiveSkillPlayCount
    {
        get { return m_iActiveSkillPlayCount; }
    }

    public int ActiveSkillMaxPlayCount
    {
        get { return m_iActiveSkillMaxPlayCount; }
    }

    /// <summary>
    /// Available only when a skill is set and fewer than the maximum number of uses have been
    /// spent.
    /// </summary>
    public bool IsActiveSkillAvailable
    {
        get
        {
            if (m_currentActiveSkill == GameCharacterInfo.ActiveSkillType.None)
                return false;

            if (m_iActiveSkillPlayCount >= m_iActiveSkillMaxPlayCount)
                return false;

            return true;
        }
    }

    public GameCharacterInfo.ActiveSkillType CurrentActiveSkill
    {
        get { return m_currentActiveSkill; }
    }

    /// <summary>
    /// Reading this has a side effect: once the clock passes the end time, the end time is set to
    /// 0. From then on 0 is returned until ScoreBonusItem sets a new end time. At exactly the end
    /// time, the bonus still applies.
    /// </summary>
    public float ItemScoreBonus
    {
        get
        {
            if (m_fScoreBonusItemEndTime < CurrentTime)
                m_fScoreBonusItemEndTime = 0.0f;

            if (m_fScoreBonusItemEndTime == 0.0f)
                return 0.0f;

            return m_fItemScoreBonus;
        }
    }

    /// <summary>
    /// Rolls for a critical hit on a given score using crit chance (id or type 6) and crit damage
    /// (id or type 7). These come from the given game's equipment skills and from the character's
    /// unlocked skills.
    /// </summary>
    public ObscuredFloat CheckCri(ObscuredFloat score, CommonDefine.Game mGame)
    {
        int cCri = 0;
        int hCri = 0;
        // The equipment skills are counted without any unlock check.
        for (int j = 0; j < CSApi.Instance.GetCurrentInfo().currentEquip[(int)mGame].skills.Length; j++)
        {
            if (CSApi.Instance.GetCurrentInfo().currentEquip[(int)mGame].skills[j].id == 6)
            {
                cCri += (int)CSApi.Instance.GetCurrentInfo().currentEquip[(int)mGame].skills[j].effect;
            }
            if (CSApi.Instance.GetCurrentInfo().currentEquip[(int)mGame].skills[j].id == 7)
            {
                hCri += (int)CSApi.Instance.GetCurrentInfo().currentEquip[(int)mGame].skills[j].effect;
            }
        }

        int cCri2 = 0;
        int hCri2 = 0;
        // The character skills need the same rank and unlock-level check that InitSkillInfo uses.
        CSApi.Character currentChar = CSApi.Instance.GetCurrentInfo().currentChar[(int)mGame];
        for (int i = 0; i < currentChar.skills[currentChar.rank].Length; i++)
        {
            if (currentChar.rank >= currentChar.skills[currentChar.rank][i].unlockLevel)
            {
                if (currentChar.skills[currentChar.rank][i].type == 6)
                {
                    cCri2 += (int)currentChar.skills[currentChar.rank][i].effect;
                }
                if (currentChar.skills[currentChar.rank][i].type == 7)
                {
                    hCri2 += (int)currentChar.skills[currentChar.rank][i].effect;
                }
            }
        }

        int Cri3 = 0;

        // Chance is in percent, scaled to a range of 10000. For example, a total of 5 gives 500.
        float cri = (cCri + cCri2 + Cri3) * 100;
        // The int form of Random.Range leaves out the upper bound, so the roll is between 1 and
        // 9999.
        int cri2 = UnityEngine.Random.Range(1, 10000);
        // A roll below the threshold is a critical hit. With a threshold of 500 that is 499 of
        // 9999 rolls. The damage multiplier is 2 plus each damage total divided by 100, so 50 and
        // 0 give 2.5 times the score.
        if (cri2 < cri)
            return score * (2 + hCri / 100f + hCri2 / 100f);
        else
            return score;
    }

    /// <summary>
    /// The lucky type passed to the most recent AddScore call.
    /// </summary>
    public LuckySystem.LuckyType LastLuckyType
    {
        get { return m_lastLuckyType; }
    }

    #endregion
}
