/*
 * Builds the pre-game ready screen for the current sport. It shows a flag texture, the chosen
 * character with its score and coin bonuses, supporter and rank or challenge info, and New or Sale
 * marks for characters and equipment. Buttons open the contents-select popup (on the character or
 * equipment tab) or the supporter popup through PlayPopup. PlayPopup records the opened popup so
 * that OnUpdate can refresh everything once it closes. Each opening also arms a one-shot check
 * that runs after the in-animation: it can jump to character select for a test character, and it
 * asks for equipment when none is equipped.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 캐릭터 준비 팝업창
/// </summary>
public class UIPopupPanelCharacterReady : UIPopupPanel
{
    #region 팝업창 오브젝트
    /// <summary>
    /// Every button in these three arrays is routed to OnClickFunction, which finds the array that
    /// holds the clicked object.
    /// </summary>
    public GameObject[] btnCharacterSelect = null;
    public GameObject[] btnEquipSelect = null;
    public GameObject[] btnSupporterSelect = null;

    public Mainmenu mainMenu = null;
    public UIPopupPanelContentsSelect uiPopupPanelContentsSelect = null;
    public UIPopupPanel uiPopupPanelSupporterSelect = null;
    public UIPopupPanelSportRank uiPopupPanelSportRank = null;

    public CharacterReadyCharacter character = null;
    public CharacterReadyCharacterInfo characterInfo = null;
    public CharacterReadyRankInfo rankInfo = null;
    public CharacterReadyChallengeInfo challengeInfo = null;
    public CharacterReadySupporter supporter = null;
    public CharacterReadySupportInfo supporterInfo = null;

    public GameObject characterNewObject = null;
    public GameObject equipmentNewObject = null;

    public UISprite spriteCharacterNew = null;
    public UISprite spriteEquipmentNew = null;

    public AudioClip audioVoiceEmptyEquipment = null;
    public AudioClip audioVoiceEquipment = null;
    #endregion

    #region 팝업창 라벨
    public UILabel characterTitle_Label = null;

    public UILabel score_Label = null;
    public UILabel coin_Label = null;
    public UILabel characterSelect_Label = null;
    public UILabel supporterDes_Label = null;
    public UILabel supporterHelp_Label = null;
    public UILabel scoreList_Label = null;
    public UILabel equipmentSelect_Label = null;

    public UILabel support_scoretitle_Label = null;
    public UILabel newSale_Label = null;

    public UILabel vsInfo_Label = null;
    #endregion

    /// <summary>
    /// Indexed by the integer value of GameData.Instance.CurrentGame, so it needs an entry at every
    /// index that value can take.
    /// </summary>
    public Texture2D[] sportsTexture;
    public Renderer flagRenderer;

    public GameObject grade_Obj;

    #region Transform
    public Transform start_Transform = null;
    public Transform left_Transform = null;
    public Transform right_Transform = null;
    #endregion

    #region Bool
    /// <summary>
    /// Set once a test character has opened character select. Nothing in this class clears it
    /// again, so that jump happens at most once per panel instance.
    /// </summary>
    private bool m_isTestCharCheck = false;
    /// <summary>
    /// OnIn clears it, and the first OnUpdate pass after the in-animation sets it. This makes the
    /// equipment check run once per opening.
    /// </summary>
    private bool m_isFirstCheck = false;
    #endregion

    #region Condition Sprites

    /// <summary>
    /// Indexed by the integer value of a StoreItemCondition, with an empty first entry. The setters
    /// below skip values at or past the array length, which leaves the previous sprite name in
    /// place.
    /// </summary>
    public string[] spriteConditionMarks = new string[] { string.Empty, "Common_New", "Common_New2", "Common_New1" };

    #endregion

    // Popup리스트에서 방금닫기전 켜져있었던 PopupPanel. (OnUpdate()에서 체크)
    private UIPopupPanel m_currentPopup = null;

    /// <summary>
    /// Depends on sportsTexture matching the game enum's integer values; an index past the end
    /// throws.
    /// </summary>
    private Texture2D GetFlagTexture()
    {
        return sportsTexture[(int)GameData.Instance.CurrentGame];
    }

    #region 게임 프로세스
    private void Awake()
    {
        foreach (GameObject btn in btnCharacterSelect)
            UIEventListener.Get(btn).onClick += OnClickFunction;
        foreach (GameObject btn in btnEquipSelect)
            UIEventListener.Get(btn).onClick += OnClickFunction;
        foreach (GameObject btn in btnSupporterSelect)
            UIEventListener.Get(btn).onClick += OnClickFunction;

    #region 4:3 화면 재조정
      {
            // Widens only the left and right transforms, along x, once in Awake with the screen
            // size at that moment. The scale is 1.777778 divided by height/width, plus 0.3. A
            // height/width of 1.777778 gives 1.3, and a height/width of 1.3333 gives about 1.6333.
            var scale = ((1.777778f) / ((float)Screen.height / (float)Screen.width)) ;
            scale = scale + 0.3f;
            left_Transform.localScale = new Vector3(left_Transform.localScale.x * scale, left_Transform.localScale.y, left_Transform.localScale.z);
            right_Transform.localScale = new Vector3(right_Transform.localScale.x * scale, right_Transform.localScale.y, right_Transform.localScale.z);
        }
    #endregion
    }
    protected override void OnIn(bool isFirstCall)
    {
        mainMenu.SetNewsObj(false);

        Texture2D flagTex = GetFlagTexture();
        // Without a flag texture, the rest of the setup is skipped for this opening. That includes
        // the info refresh, the language text and the tutorial, and m_isFirstCheck also keeps its
        // old value.
        if (flagTex == null)
        {
            return;
        }
        flagRenderer.material.mainTexture = flagTex;

        // UpdateInfos must run before the supporter check. GetScoreBonus01, reached through
        // UpdateInfos, turns grade_Obj on when a supporter exists, and the check below turns it
        // off again when there is none.
        UpdateModeInfo();
        UpdateTutorial();
        UpdateInfos();

        if (IsEmptySupporter())
        {
            grade_Obj.SetActive(false);
        }

        // Re-arms the one-shot check in OnUpdate for this opening.
        m_isFirstCheck = false;
        LanguageCheck();

        PlayTutorial_4();
    }

    private void LanguageCheck()
    {
        score_Label.text = GalleTec.Localization.GetString("Ready", "character_score");
        support_scoretitle_Label.text = GalleTec.Localization.GetString("Ready", "character_score");
        coin_Label.text = GalleTec.Localization.GetString("Ready", "character_coin");
        characterSelect_Label.text = GalleTec.Localization.GetString("Ready", "select_character");
        supporterHelp_Label.text = GalleTec.Localization.GetString("Ready", "supporter_help");
        scoreList_Label.text = GalleTec.Localization.GetString("Ready", "score_list");
        equipmentSelect_Label.text = GalleTec.Localization.GetString("Ready", "select_equipment");
        newSale_Label.text = GalleTec.Localization.GetString("Ready", "new_sale");
        vsInfo_Label.text = GalleTec.Localization.GetString("Ready", "vs_info");
    }

    /// <summary>
    /// Stops both equipment voice clips so that neither keeps playing after the panel closes.
    /// </summary>
    protected override void OnOut()
    {
        StopSound();
    }
    protected override void OnFocus()
    {
        UpdateTutorial();
        UpdateBuffChance();
    }
    protected override void OnUpdate()
    {
		// m_currentPopup is set by PlayPopup. Once that popup's _activeSelf turns false, the
		// reference is dropped and all infos are refreshed, so choices made in the popup appear
		// here.
		if (m_currentPopup != null && m_currentPopup._activeSelf == false)
        {
            m_currentPopup = null;
            UpdateInfos();
        }

        // Runs once per opening, on the first update after the in or out animation has stopped.
        if (IsInOrOutAnimationPlaying == false && m_isFirstCheck == false)
        {
            bool isCharacterPopupPlay = false;

            // Character select opens automatically only when the player came from the character
            // menu with a test character ID of 0 or more. That character's game type must also
            // match the current game.
            if (Mainmenu.LastInMenuType == Mainmenu.MenuType.Character && GameCharacterManager.Instance.LastPlayerTestGameCharID >= 0 && m_isTestCharCheck == false)
            {
                GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(GameCharacterManager.Instance.LastPlayerTestGameCharID);
                if (characterInfo != null && characterInfo.GameType == GameData.Instance.CurrentGame)
                {
                    SelectCharacter();
                    m_isTestCharCheck = true;
                }
            }

            if (isCharacterPopupPlay == false)
            {
                // With no equipment for the current game, a prompt asks the player to pick some
                // (OK runs SelectEquipment) and the empty-equipment voice plays. Otherwise the
                // equipped voice plays.
                if (IsEmptyEquipment() == true)
                {
                    MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None,GalleTec. Localization.GetString( "Original","MessageBox_CheckEquipment"), SelectEquipment, null);
                    PlaySoundEmptyEquipment();
                }
                else
                {
                    PlaySoundEquipment();
                }
            }

            m_isFirstCheck = true;
        }
    }

    #endregion

    #region 튜토리얼
    private void PlayTutorial_4()
    {
        // 튜토리얼4 : 게임씬으로 넘어가는 고리부분 출력(튜토리얼 5는 게임시작하고 나온다..)
        if (!AccountManager.Instance.HasCompletedTutorial(100))
        {
            // Shown only until tutorial 100 is completed. The text comes from the Tutorial table
            // under the key "104", and the single step is anchored at start_Transform.
            string txt = GalleTec.Localization.GetString("Tutorial", 104.ToString());
            Tutorial tutorial = new Tutorial(start_Transform, txt, new Vector2(548, 548), Vector2.zero, false, false, () =>
            {
                //START버튼을 대신 눌러주기
                mainMenu.ConsumerItemStart();
            });
            Dictionary<int, Tutorial> tutorialList = new Dictionary<int, Tutorial>();
            tutorialList.Add(0, tutorial);
            // The tutorial manager takes a dictionary keyed by step index. Here it holds only step
            // 0.
            TutorialManagerCles.Instance().SetTutorial(tutorialList);
            TutorialManagerCles.Instance().ShowTutorial(false);
        }
    }
    #endregion
    private void UpdateTutorial()
    {
    }

    private void UpdateInfos()
    {
        CommonDefine.Game game = GameData.Instance.CurrentGame;

        // GetCharacterInfo must return an info here, because its Name is read without a null
        // check.
        GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(GameCharacterManager.Instance.GetCurrentCharacterID(game));
        characterTitle_Label.text = GalleTec.Localization.GetString( "CharName", characterInfo.Name);

        character.Play(GameCharacterManager.Instance.GetCurrentCharacterID(game));
        // The score-bonus call also switches grade_Obj on as a side effect whenever a supporter is
        // set for this game.
        this.characterInfo.Play(GetScoreBonus01(game), GetCoinBonus01(game));

        supporter.Play();
        SupporterInfo supporterInfoRead = SupporterManager.Instance.GetCurrentSupporter(game);
        supporterInfo.Play(IsEmptySupporter() == false); 

        UpdateNew(game);
        UpdateBuffChance();
    }

    /// <summary>
    /// 캐릭터와 장비의 New Sale New Limit 표시를 처리한다.
    /// </summary>
    /// <param name="game"></param>
    private void UpdateNew(CommonDefine.Game game)
    {
        CommonDefine.StoreItemCondition characterSIC = CommonDefine.StoreItemCondition.None;
        CommonDefine.StoreItemCondition equipmentSIC = CommonDefine.StoreItemCondition.None;

        // 캐릭터들의 condition
        int[] characterIdList = GameCharacterInfoManager.Instance.GetGameTotalCharacterId(game);
        // The loop keeps the last non-None condition in list order but stops at the first Sale, so
        // Sale outranks every other condition. For example, conditions [None, X, Sale, Y] give
        // Sale, and [X, None, Y] give Y.
        foreach (int characterId in characterIdList)
        {
            GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
            if (CommonDefine.StoreItemCondition.None != characterInfo.storeItemCondition)
            {
                characterSIC = characterInfo.storeItemCondition;
                if (CommonDefine.StoreItemCondition.Sale == characterSIC)
                {
                    break;
                }
            }
        }

        // 장비들의 condition
        int[] equipmentIdList = EquipmentInfoManager.Instance.GetGameTotalEquipmentId(game);
        foreach (int equipmentId in equipmentIdList)
        {
            EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentId);
            // 리미티드 장비는 리미티드 종료시간에 도달했으면 스킵한다.
            if (equipmentInfo.SalesType == CommonDefine.SalesType.Limit && EquipmentInfoManager.Instance.LimitSalesEquipEndTime <= 0.0f)
            {
                continue;
            }

            if (CommonDefine.StoreItemCondition.None != equipmentInfo.storeItemCondition)
            {
                equipmentSIC = equipmentInfo.storeItemCondition;
                if (CommonDefine.StoreItemCondition.Sale == equipmentSIC)
                {
                    break;
                }
            }
        }

        SetCharacterCondition(characterSIC);
        SetEquipmentCondition(equipmentSIC);
    }

    private void UpdateBuffChance()
    {
    }



    /// <summary>
    /// Adds the ScoreBonus01 values of the current character and the current equipment for the
    /// game, counting a missing one as 0. For example, 0.1 and 0.05 give 0.15. The supporter adds
    /// nothing to the sum, but when one is present it switches grade_Obj on.
    /// </summary>
    private float GetScoreBonus01(CommonDefine.Game game)
    {
        GameCharacter gameCharacter = GameCharacterManager.Instance.GetCurrentCharacter(game);
        Equipment equipment = EquipmentManager.Instance.GetCurrentEquipment(game);
        
        // 서포터 정보
        SupporterInfo supporter = SupporterManager.Instance.GetCurrentSupporter(game);

        float supportCalc = 0;

        if (gameCharacter != null)
        {
            supportCalc += gameCharacter.ScoreBonus01;
        }
        if (equipment != null)
        {
            supportCalc += equipment.ScoreBonus01;
        }
        if (supporter != null)
        {
            grade_Obj.SetActive(true);
        }

        return supportCalc;
    }
    /// <summary>
    /// Adds the skill effect at the character's level when its normal skill is GameMoneyUp. It also
    /// adds the max-level skill effect when its max-level skill is GameMoneyUp; both can apply at
    /// once. Without a character the result is 0.
    /// </summary>
    private float GetCoinBonus01(CommonDefine.Game game)
    {
        GameCharacter gameCharacter = GameCharacterManager.Instance.GetCurrentCharacter(game);

        float ret = 0;
        if (gameCharacter != null)
        {
            if (gameCharacter.CharacterInfo.Skill == GameCharacterInfo.SkillType.GameMoneyUp) 
            {
				ret += gameCharacter.CharacterInfo.GetSkillEffectValue01(gameCharacter.Level);
            }
			if (gameCharacter.CharacterInfo.MaxLevelSkill == GameCharacterInfo.SkillType.GameMoneyUp) 
			{
				ret += gameCharacter.CharacterInfo.GetMaxLevelSkillEffectValue01();
			}
        }

        return ret;
    }

    private void SelectCharacter()
    {
        uiPopupPanelContentsSelect.SetContentsType(UIPopupPanelContentsSelect.ContentsType.Character);
        PlayPopup(uiPopupPanelContentsSelect);
    }
    private void SelectEquipment()
    {
        uiPopupPanelContentsSelect.SetContentsType(UIPopupPanelContentsSelect.ContentsType.Equipment);
        PlayPopup(uiPopupPanelContentsSelect);
    }
    private void SelectSupporter()
    {
        PlayPopup(uiPopupPanelSupporterSelect);
    }

    /// <summary>
    /// Every popup opened from this panel goes through here, so that OnUpdate can notice when it
    /// closes and refresh the panel.
    /// </summary>
    private void PlayPopup(UIPopupPanel popupPanel)
    {
        UIPopupPanelManager.PlayPopup(popupPanel);
        m_currentPopup = popupPanel;
    }

    /// <summary>
    /// Both checks look at the current game only, so switching games changes their results.
    /// </summary>
    private bool IsEmptyEquipment()
    {
        return (EquipmentManager.Instance.GetCurrentEquipment(GameData.Instance.CurrentGame) == null) ? true : false;
    }
    private bool IsEmptySupporter()
    {
        return (SupporterManager.Instance.GetCurrentSupporter(GameData.Instance.CurrentGame) == null) ? true : false;
    }
    private void PlaySoundEmptyEquipment()
    {
        AudioManager.Instance.PlayAudioClip(audioVoiceEmptyEquipment);
    }
    private void PlaySoundEquipment()
    {
        AudioManager.Instance.PlayAudioClip(audioVoiceEquipment);
    }
    public void StopSound()
    {
        AudioManager.Instance.StopAudioClip(audioVoiceEmptyEquipment);
        AudioManager.Instance.StopAudioClip(audioVoiceEquipment);
    }

    #region 버튼 클릭시 발생
    /// <summary>
    /// The arrays are checked in the order character, equipment, supporter, and the first match
    /// wins. A button found in none of them does nothing.
    /// </summary>
    private void OnClickFunction(GameObject btn)
    {
        foreach (GameObject character in btnCharacterSelect)
        {
            if (btn == character)
            {
                SelectCharacter();
                return;
            }
        }
        foreach (GameObject equip in btnEquipSelect)
        {
            if (btn == equip)
            {
                SelectEquipment();
                return;
            }
        }
        foreach (GameObject supporter in btnSupporterSelect)
        {
            if (btn == supporter)
            {
                SelectSupporter();
                return;
            }
        }
    }
    /// <summary>
    /// 캐릭터의 New Sale New Limit 표시를 처리한다.
    /// </summary>
    /// <param name="storeItemCondition"></param>
    private void SetCharacterCondition(CommonDefine.StoreItemCondition storeItemCondition)
    {
        // Shown for any condition other than None. The sprite name comes from spriteConditionMarks
        // at the condition's integer value.
        characterNewObject.SetActive(CommonDefine.StoreItemCondition.None != storeItemCondition);
        if (characterNewObject.activeSelf && (int)storeItemCondition < this.spriteConditionMarks.Length)
        {
            spriteCharacterNew.spriteName = this.spriteConditionMarks[(int)storeItemCondition];
            spriteCharacterNew.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 장비의 New Sale New Limit 표시를 처리한다.
    /// </summary>
    /// <param name="storeItemCondition"></param>
    private void SetEquipmentCondition(CommonDefine.StoreItemCondition storeItemCondition)
    {
        equipmentNewObject.SetActive(CommonDefine.StoreItemCondition.None != storeItemCondition);
        if (equipmentNewObject.activeSelf && (int)storeItemCondition < this.spriteConditionMarks.Length)
        {
            spriteEquipmentNew.spriteName = this.spriteConditionMarks[(int)storeItemCondition];
            spriteEquipmentNew.MakePixelPerfect();
        }
    }
    #endregion

    #region 게임 작동 게임
    private void UpdateModeInfo()
    {
        CommonDefine.Game game = GameData.Instance.CurrentGame;

        SupporterInfo supporter = SupporterManager.Instance.GetCurrentSupporter(game);
        // currentMode is true for every mode except Challenge. Rank and supporter info show in
        // that case, and challenge info shows only in Challenge mode.
        bool currentMode = !(GameData.GameMode.Challenge == GameData.Instance.CurrentGameMode);
        this.rankInfo.SetActive(currentMode);
        this.challengeInfo.SetActive(!currentMode);
        this.supporterInfo.SetActive(currentMode);

        // Fills whichever of rank info or challenge info the SetActive calls above have just
        // enabled.
        if (rankInfo._activeSelf)
        {
            rankInfo.Play(
                game,
                RankManager.Instance.GetMySportRank(game),
                (int)AccountManager.Instance.GetSportWeeklyBestScore(game),
                RankManager.Instance.GetMyTotalRank(),
                (int)AccountManager.Instance.WeeklyBestScore);
        }
        else if (challengeInfo._activeSelf)
        {
            // A mission challenge shows the mission's NPC name and character. Any other challenge
            // type looks up the selected friend by UID and shows their name, win/lose record,
            // profile URL and country. Neither lookup result is checked for null.
            if ((ChallengeManager.Instance.PlayChallengeType == CommonDefine.ChallengeType.Mission))
            {
                MissionChallengeInfo missionChallengeInfo = ChallengeManager.Instance.GetMissionChallengeInfo(ChallengeManager.Instance.PlayChallengeId);
                challengeInfo.PlayMission(missionChallengeInfo.NpcName, missionChallengeInfo.CharId);
            }
            else
            {
                GameFriendInfo info = FriendManager.Instance.GetGameFriend(ChallengeManager.Instance.SelectChallengeUID);
                challengeInfo.Play(info.Name, info.ChallengeWin, info.ChallengeLose, info.ProfileURL, info.Country);
            }
        }

        if (supporterInfo._activeSelf)
        {
            supporterInfo.Play(IsEmptySupporter() == false); 
        }
    }
    #endregion
}
