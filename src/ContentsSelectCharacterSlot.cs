/*
 * One card in the character selection list. Play binds a character id, takes the trial flag as
 * freePlay's active state, loads the select voice and calls Refresh, which rebuilds name, art,
 * level pips, action button, lock text and skill text in turn. Many of these steps read
 * freePlay.activeSelf, so it must be set before Refresh. SetButtonState records the mode that
 * OnClicked later dispatches on: buy after confirmation, select, or open the trial popup. The
 * level button opens the upgrade popup, and level pips come from the pool and return to it in
 * OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContentsSelectCharacterSlot : MonoBehaviourObject
{
    /// <summary>
    /// OnClicked has no case for Selected or GoNow, so clicking in those states does nothing.
    /// </summary>
    private enum ButtonType
    {
        GoNow,
        Coin,
        Gem,
        Free,
        Select,
        Selected,
    }


    public ContentsSelectCharacter	contentsSelectCharacter;
	/// <summary>
	/// Written only by SetButtonState and read by OnClicked, so the click action always matches the
	/// last drawn button.
	/// </summary>
	private ButtonType			currentButtonType;
	public GameObject			obj_Button;
	public GameObject			level_Button;
	public UISprite				levelup_btn_Sprite;
	public UISprite				levelup_icon_Sprite;
	public UILabel				levelup_Label;
	public GameObject			level_Obj;

	public GameObject				lockObject;
	public GameObject				skillObject;
	public GameObject				skillPassive1;
	public GameObject				skillPassive2;
	public GameObject				Nopassive_obj;

	public GameObject				freePlay;
	public GameObject				newObj;

	public UILabel					level_Label;
	public UILabel					labelLock;
	public UILabel					labelName;
	public UILabel					labelSkillActive;
	public UILabel					labelSkillInfo;
	public UILabel					labelExtraBonus;
	public UILabel					labelExtraBonusNum;
	public UILabel					labelPassiveSkillInfo1;	
	public UILabel					labelPassiveSkillInfo2;		
	public UILabel					labelNoPassive;

	public UISprite					spriteGrade;
	public UISprite					spriteSkillActiveIcon;
	public UISprite					spriteNew;

	public UITexture				texCharacter;
	public UILabel					levelupbtnlabel;

	public string[]					spriteConditionMarks = { string.Empty, "Common_New", "Common_New2", "Common_New1" };



	/// <summary>
	/// Pips spawned by SetLevel, kept so that OnDisable can return them to the pool.
	/// </summary>
	List<GameObject>			m_listLevelObj	= new List<GameObject>();
	AudioClip					audioSelect;
	
	int							m_iCharacterID;

	public int					CharacterID	{ get { return m_iCharacterID; } }

	
	void Awake()
	{
		// Both buttons share one handler, which tells them apart by the sender.
		UIEventListener.Get(obj_Button).onClick += OnClicked;
		UIEventListener.Get(level_Button).onClick += OnClicked;
	}

	void OnDisable()
	{
		foreach( GameObject levelObj in m_listLevelObj )
		{
			// Returning pips when the card is disabled keeps them from staying on a card that goes
			// back to the pool.
			PoolManager.Instance.Despawn( "CharacterLevel", levelObj );
		}

		m_listLevelObj.Clear();
	}


	public void Play( int characterId, bool experience )
	{
		// Stored first because every step in Refresh and every click handler reads this id.
		m_iCharacterID = characterId;

		// The voice clip is loaded for the character bound on each Play.
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( characterId );

		audioSelect = GameCharacterResources.Instance.GetVoiceSelect2AudioClip( characterInfo.SelectSoundIndex );

		// freePlay's active state is the trial flag read by GetCharacterLevel, SetLevel,
		// SetConditionBtn, SetLockInfo and SetPassiveSkillInfo, so it must be set before Refresh.
		freePlay.SetActive(experience);


		levelupbtnlabel.text = GalleTec.Localization.GetString("ContentShop", "enchant");

		Refresh();
	}


	public void Refresh()
	{
		// The steps read the same id independently, and SetLevel and SetConditionBtn both depend
		// on the freePlay state set in Play.
		SetCharacterInfo( m_iCharacterID );
		SetLevel( m_iCharacterID );
		SetConditionBtn( m_iCharacterID );	
		SetLockInfo( m_iCharacterID );
		SetActiveSkillInfo( m_iCharacterID );
		SetPassiveSkillInfo( m_iCharacterID );
		SetNewInfo( m_iCharacterID );		
	}

	void SetCharacterInfo( int characterId )
	{
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( characterId );
		// With no info the name, grade and art keep their previous values.
		if( null != characterInfo )
		{
			labelName.text = GalleTec.Localization.GetString("CharName", characterInfo.Name);
			spriteGrade.spriteName = SpriteNames.GetCharacterGrade(characterInfo.Grade);

			ChangeTexture( GameCharacterResources.Instance.GetFullSizeTexture( characterInfo.AssetID ) );
		}
	}

	void SetLevel( int characterId )
	{
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( characterId );
		GameCharacter gameCharacter = GameCharacterManager.Instance.GetCharacter( GameData.Instance.CurrentGame, characterId );
		// Pip i is placed at x = 18*i: level 3 gives pips at 0, 18 and 36, named "1" to "3", using
		// sprites "Character-store-Lv01" to "Lv03". Level 10 uses "Character-store-Lv10".
		const int margin = 18;

		int characterLevel = GetCharacterLevel(characterId);
		bool isMyChar = ( null != gameCharacter );

		// Above level 10 no pips are spawned, and the level button and level label keep their
		// previous state.
		if( characterLevel <= 10 )
		{
			for( int i = 0; i < characterLevel; ++i )
			{
				GameObject levelObj = PoolManager.Instance.Spawn("CharacterLevel", level_Obj);
				levelObj.transform.parent = level_Obj.transform.parent;
				levelObj.transform.localPosition = new Vector3(margin * i, 0f, 0f);
				levelObj.transform.localScale = level_Obj.transform.localScale;
				levelObj.transform.rotation = level_Obj.transform.rotation;
				levelObj.name = (i+1).ToString();
				
				
				UISprite spriteScore =  levelObj.GetComponent<UISprite>();
				string str = (i + 1 < 10 ) ? "Character-store-Lv0" + (i + 1).ToString() : "Character-store-Lv" + (i + 1).ToString();

				spriteScore.spriteName = str;
				levelObj.SetActive( true );
				
				m_listLevelObj.Add( levelObj );
			}
			
			// A trial card always shows a gray level button, and otherwise the button is white
			// only for an owned character.
			if( freePlay.activeSelf )
			{
				SetLevelButton(false);
			}
			else
			{
				SetLevelButton( isMyChar );
			}
			
			level_Label.text = GalleTec.Localization.GetString("Original", "CharacterLevel", characterLevel);
		}
	}

	void SetButtonState( ButtonType type, int price = 0 ) // 버튼 타입과 버튼 클릭 이벤트 처리
	{
		currentButtonType = type;
		
		
		// Children are looked up by name on every call, and a missing child makes FindChild return
		// null and the next access throw.
		UISprite sprite_btn = obj_Button.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
		UISprite sprite_icon = obj_Button.transform.FindChild("Icon").gameObject.GetComponent<UISprite>();
		UILabel  label_btn = obj_Button.transform.FindChild("Button_Label").gameObject.GetComponent<UILabel>();
		
		// The icon is hidden first, and only Selected, Coin and Gem turn it back on, shifting the
		// label 32.5 to the right to make room for it.
		sprite_icon.gameObject.SetActive( false );
        
		switch( type )
		{
		case ButtonType.Free:
			sprite_btn.spriteName = "Character-yo-BTN";
			label_btn.transform.localPosition = new Vector3( 0f, 0f, -5f );
			label_btn.text = GalleTec.Localization.GetString("ContentShop", "trial_free");
			break;
		case ButtonType.Select:
			sprite_btn.spriteName = "Character-store-g-BTN";
			label_btn.transform.localPosition = new Vector3( 0f, 0f, -5f );
			label_btn.text = GalleTec.Localization.GetString("ContentShop", "select");
			break;
		case ButtonType.Selected: //선택됨 상태의 버튼
			sprite_btn.spriteName = "Character-store-gray-BTN";
			label_btn.transform.localPosition = new Vector3( 32.5f, 0f, -5f );
			label_btn.text = GalleTec.Localization.GetString("ContentShop", "selected");
			sprite_icon.spriteName = "Character-store-choose-BTN-icon";
			sprite_icon.gameObject.SetActive( true );
			sprite_icon.MakePixelPerfect();
			break;
		case ButtonType.Coin:
			sprite_btn.spriteName = "Character-yo-BTN";
			label_btn.transform.localPosition = new Vector3( 32.5f, 0f, -5f );
			// N0 adds group separators, so 12000 shows as "12,000" under an English culture.
			label_btn.text = GalleTec.Localization.GetString("Original", "Number", price.ToString("N0"));
			sprite_icon.spriteName = "HOME_COIN_ICON";
			sprite_icon.gameObject.SetActive( true );
			sprite_icon.MakePixelPerfect();
			break;
		case ButtonType.Gem:
			sprite_btn.spriteName = "Character-store-b-BTN";
			label_btn.transform.localPosition = new Vector3( 32.5f, 0f, -5f );
			label_btn.text = GalleTec.Localization.GetString("Original", "Number", price.ToString("N0"));
			sprite_icon.spriteName = "HOME_GEM_ICON";
			sprite_icon.gameObject.SetActive( true );
			sprite_icon.MakePixelPerfect();
			break;
		}
	}
	
	void SetLevelButton(bool show)
	{
		if(show)
		{
			levelup_btn_Sprite.spriteName = "Character-store-g-BTN";
			levelup_Label.color = Color.white;
			levelup_icon_Sprite.color = Color.white;
		}
		else
		{
			levelup_btn_Sprite.spriteName = "Character-store-gray-BTN";
			levelup_Label.color = Color.gray;
			levelup_icon_Sprite.color = Color.gray;	
		}
	}	

	void SetConditionBtn( int characterId )
	{
		if( freePlay.activeSelf )
		{
			// Trial cards always get the Free button, whatever they own.
			SetButtonState( ButtonType.Free );
		}
		else
		{
			GameCharacter gameCharacter = GameCharacterManager.Instance.GetCharacter( GameData.Instance.CurrentGame, characterId );
			
			if( null != gameCharacter ) // 해당 캐릭터가 GameCharacterManager 에 이미 존재 할 때
			{
                // An owned character shows Selected only if it is the current character of the
                // current game.
                bool isCurrentSelectCharId = ( characterId == GameCharacterManager.Instance.GetCurrentCharacterID( GameData.Instance.CurrentGame ) );
				if( isCurrentSelectCharId ) // 선택중인 캐릭터
				{
					SetButtonState( ButtonType.Selected );
				}
				else
				{
					SetButtonState( ButtonType.Select );
				}
			}
			else
			{
				// Cost and currency come from the normal or the Ignore fields, depending on
				// whether the buy conditions are met.
				CommonDefine.CostType costType = GetCostType();
				int cost = GetCost();

				// A cost type that is neither GameMoney nor Cash leaves the button in its previous
				// state.
				if( costType == CommonDefine.CostType.GameMoney )
				{
					SetButtonState( ButtonType.Coin, cost );
				}
                else if( costType == CommonDefine.CostType.Cash )
				{
					SetButtonState( ButtonType.Gem, cost );
				}
			}
		}
	}

	void SetLockInfo( int characterId )
	{
		GameCharacter gameCharacter = GameCharacterManager.Instance.GetCharacter( GameData.Instance.CurrentGame, characterId );
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
		
		bool isLock = true;
		// A card is unlocked when it is a trial card, the character is owned, or the buy
		// conditions are met.
		if ( freePlay.activeSelf || ( null != gameCharacter ) || 
             IsBuyConditionCheck(characterInfo.IsOrCondition, characterInfo.ConditionUserLev, characterInfo.ConditionInviteCount )  ) 
		{
			isLock = false;
		}
		
		lockObject.SetActive( isLock );

		if( lockObject.activeSelf )
		{
			// For an OR condition all three lines are shown. Otherwise only the level line or, if
			// the level is 0, the friend line is shown, matching IsBuyConditionCheck, which
			// ignores the invite count when a level is required.
			if( characterInfo.IsOrCondition )
			{
				string levelLock = GalleTec.Localization.GetString("Original", "CharacterLockLevel", characterInfo.ConditionUserLev);
				string friendLock = GalleTec.Localization.GetString("Original", "CharacterLockFriend", characterInfo.ConditionInviteCount);
				string goldLock = GalleTec.Localization.GetString("Original", "CharacterLockGold");

				labelLock.text = string.Format("{0}\n{1}\n{2}", levelLock, friendLock, goldLock);
			}
			else
			{
				if( characterInfo.ConditionUserLev != 0 )
				{
					string levelLock = GalleTec.Localization.GetString("Original", "CharacterLockLevel", characterInfo.ConditionUserLev);
					string goldLock = GalleTec.Localization.GetString("Original", "CharacterLockGold");
					
					labelLock.text = string.Format("{0}\n{1}", levelLock, goldLock);
				}
				else if( characterInfo.ConditionInviteCount != 0 )
				{
					
					string friendLock = GalleTec.Localization.GetString("Original", "CharacterLockFriend", characterInfo.ConditionInviteCount);
					string goldLock = GalleTec.Localization.GetString("Original", "CharacterLockGold");

					labelLock.text = string.Format("{0}\n{1}", friendLock, goldLock);
				}
			}
		}

	}

	void SetActiveSkillInfo( int characterId )
	{
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( characterId );
		int characterLevel = GetCharacterLevel(characterId);
		// The score bonus fraction is scaled to percent, so 0.15 shows as "15%".
		float bonusScorePer = GameCharacterInfoManager.Instance.GetScoreBonus( characterInfo.Grade, characterLevel ) * 100f;

		// The object is forced active, so the block below always runs.
		skillObject.SetActive( true );

		if( skillObject.activeSelf )
		{
			if( characterInfo.ActiveSkill != GameCharacterInfo.ActiveSkillType.None )
			{
				// The key is built from the enum name, for example "SkillDesc_Score", and only
				// Score passes a level-dependent value into the text.
				string skillDescKey = string.Format( "SkillDesc_{0}", characterInfo.ActiveSkill.ToString() );
				string skillDescOption = string.Empty;

				if( characterInfo.ActiveSkill == GameCharacterInfo.ActiveSkillType.Score )
				{
					skillDescOption = GalleTec.Localization.GetString("Original", skillDescKey, characterInfo.GetActiveSkillEffectValueView(characterLevel));
				}
				else
				{
					skillDescOption = GalleTec.Localization.GetString("Original", skillDescKey);
				}

				labelSkillActive.text = GalleTec.Localization.GetString("Original", "SkillActive");
				labelSkillInfo.text = skillDescOption;
			}
			else
			{
				labelSkillActive.text = string.Empty;
				labelSkillInfo.text = string.Empty;
			}
            
		    labelExtraBonus.text = GalleTec.Localization.GetString("Original", "ExtraBonus");
		    labelExtraBonusNum.text = bonusScorePer.ToString() + "%";
            
			spriteSkillActiveIcon.gameObject.SetActive( GameCharacterInfo.ActiveSkillType.None != characterInfo.ActiveSkill );
		}
	}

	void SetPassiveSkillInfo( int characterId )
	{
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( characterId );
		
		GameCharacter gameCharacter = GameCharacterManager.Instance.GetCharacter( GameData.Instance.CurrentGame, characterId );

		int characterLevel = GetCharacterLevel(characterId);

		// Each passive row is shown only when its skill type is not None.
		skillPassive2.SetActive( GameCharacterInfo.SkillType.None != characterInfo.MaxLevelSkill );
		skillPassive1.SetActive( GameCharacterInfo.SkillType.None != characterInfo.Skill );

		string skillPassive1Desc = string.Empty;

		if( characterInfo.Skill != GameCharacterInfo.SkillType.None )
		{
			skillPassive1Desc = string.Format( "SkillDesc_{0}", characterInfo.Skill.ToString() );

			// HitPointUp, FeverGaugeUp and TimeUp fill in a value for the current level, and the
			// other types use the text without an argument.
			if( characterInfo.Skill == GameCharacterInfo.SkillType.HitPointUp )
			{
				skillPassive1Desc = GalleTec.Localization.GetString("Original", skillPassive1Desc, characterInfo.GetSkillEffectValueView(characterLevel));
			}
			else if( characterInfo.Skill == GameCharacterInfo.SkillType.FeverGaugeUp )
			{
				skillPassive1Desc = GalleTec.Localization.GetString("Original", skillPassive1Desc, characterInfo.GetSkillEffectValueView(characterLevel));	
			}
			else if( characterInfo.Skill == GameCharacterInfo.SkillType.TimeUp )
			{
				skillPassive1Desc = GalleTec.Localization.GetString("Original", skillPassive1Desc, characterInfo.GetSkillEffectValueView(characterLevel));
			}
			else
			{
				skillPassive1Desc = GalleTec.Localization.GetString("Original", skillPassive1Desc);
			}
		}

		if( skillPassive2.activeSelf )
		{
			string skillPassive2Desc = string.Format( "SkillDesc_{0}", characterInfo.MaxLevelSkill.ToString() );

			skillPassive2Desc = GalleTec.Localization.GetString("Original", skillPassive2Desc);

			// For owned or trial cards the max-level skill text gets an NGUI color tag, gray
			// "[bebebe]" below max level and white "[ffffff]" at it. Other cards show it untagged.
			if( gameCharacter != null || freePlay.activeSelf )
			{
				if( false == characterInfo.IsMaxLevel( characterLevel ) )
				{
					skillPassive2Desc = string.Format( "[{0}]{1}", "bebebe", skillPassive2Desc );
				}
				else
				{
					skillPassive2Desc = string.Format( "[{0}]{1}", "ffffff", skillPassive2Desc );
				}
			}


			string passiveSkillInfo = string.Format("{0}\n{1}", skillPassive1Desc, skillPassive2Desc);
			

            labelPassiveSkillInfo2.text = skillPassive2Desc;
            labelPassiveSkillInfo1.text = skillPassive1Desc;
		}

		if( skillPassive1.activeSelf )
		{

		    // Sets the first label again for the case where only the first passive row is shown.
		    labelPassiveSkillInfo1.text = skillPassive1Desc;
		}
        
		if( !skillPassive1.activeSelf && !skillPassive2.activeSelf )
		{
            // With neither passive present, a "no passive skill" message replaces both rows.
            Nopassive_obj.SetActive( true );
			labelNoPassive.text = GalleTec.Localization.GetString("ContentShop", "char_not_passiveskill"); 
		}
		else
		{
			Nopassive_obj.SetActive( false );
		}

		// A lone first passive is centred, and SetDirty makes the widget redraw with the new
		// pivot.
		if( skillPassive1.activeSelf && !skillPassive2.activeSelf )
		{
			labelPassiveSkillInfo1.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
			labelPassiveSkillInfo1.GetComponent<UIWidget>().SetDirty();
		}
		else
		{
			labelPassiveSkillInfo1.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Top;
			labelPassiveSkillInfo1.GetComponent<UIWidget>().SetDirty();
		}
    }
    
    void SetNewInfo( int characterId )
	{
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( characterId );
	}

	void ChangeTexture( Texture2D tex )
	{
		// A null texture leaves the previous art in place.
		if( tex == null )
			return;

		texCharacter.mainTexture = tex;
	}

	/// <summary>
	/// With an OR condition this fails whenever any invite count is set or the level is too low:
	/// level 5 required, user level 7 and invite 0 passes, but invite 3 fails. Otherwise a nonzero
	/// level requirement is checked alone, and the invite count is compared to RecommendCount only
	/// when the level is 0. For example, level 0, invite 3 and RecommendCount 2 fails.
	/// </summary>
	bool IsBuyConditionCheck( bool isOrCondition, int lockLevel, int lockInviteCnt )
	{
		// 구매 조건을 만족 하는지 여부를 체크 한다
		if( isOrCondition )
		{
			if( lockLevel > AccountManager.Instance.Level || lockInviteCnt > 0)
			{
				return false;
			}
		}
		else
		{
			// 조건이 없을 수 도 있으니 체크해준다
			if( lockLevel != 0 )
			{
				if( lockLevel > AccountManager.Instance.Level )
				{
					return false;
				}
			}
			else if( lockInviteCnt != 0 )
			{
				if( lockInviteCnt > AccountManager.Instance.RecommendCount )
				{
					return false;
				}
			}
		}
		
		return true;
	}

	/// <summary>
	/// When the conditions are met the price is Cost, otherwise it is IgnoreCost. GetCostType picks
	/// the matching currency the same way, so the two always agree.
	/// </summary>
	int GetCost()
	{
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( m_iCharacterID );

		if( IsBuyConditionCheck( characterInfo.IsOrCondition, characterInfo.ConditionUserLev, characterInfo.ConditionInviteCount ) )
		{
			return characterInfo.Cost;
		}
		else
		{
			return characterInfo.IgnoreCost;
		}
	}

	CommonDefine.CostType GetCostType()
	{
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( m_iCharacterID );
		
		if( IsBuyConditionCheck( characterInfo.IsOrCondition, characterInfo.ConditionUserLev, characterInfo.ConditionInviteCount ) )
		{
			return characterInfo.CostType;
		}
		else
		{
			return characterInfo.IgnoreCostType;
		}
	}
    

	void Buy()
	{
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( m_iCharacterID );
		
		// Both branches overwrite the Invalid value, so the server always gets either Check or
		// Ignore, matching the price that was shown.
		CheerySportsCommon.eConditionCheckType conditionType = CheerySportsCommon.eConditionCheckType.eConditionCheckType_Invalid;
		
		if (IsBuyConditionCheck( characterInfo.IsOrCondition, characterInfo.ConditionUserLev, characterInfo.ConditionInviteCount ) )
		{
			conditionType = CheerySportsCommon.eConditionCheckType.eConditionCheckType_Check;
		}
		else
		{
			conditionType = CheerySportsCommon.eConditionCheckType.eConditionCheckType_Ignore;
		}

		contentsSelectCharacter.BuyChar( m_iCharacterID, conditionType);
	}
	
	void Select()
	{
		// ChooseChar may drop the request within its 0.5 s window, but the voice still plays on
		// every click.
		contentsSelectCharacter.ChooseChar( m_iCharacterID );
		
		AudioManager.Instance.PlayAudioClip( audioSelect );
	}
	
	void LevelUp()
	{
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(m_iCharacterID);
		GameCharacter gameChar = GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame, m_iCharacterID);

		// Clicks on characters that are not owned do nothing, and owned ones below MaxLevel open
		// the upgrade popup, while others get a max-level message.
		if( null != gameChar )
		{
			if( characterInfo.MaxLevel > GetCharacterLevel(m_iCharacterID) )
			{
				contentsSelectCharacter.PlayPopupUpgrade(m_iCharacterID);
			}
			else
			{
				MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Error_eErrorCode_Failed_AlreadyMaxLev"));	
			}
		}
	}

	int GetCharacterLevel( int characterId )
	{
		// A trial card takes its level from ExperienceInfo, an owned character from its own
		// record, and anything else counts as level 1.
		if( freePlay.activeSelf )
		{
			ExperienceInfo.ExperienceChar experienceChar = ExperienceInfo.Instance.GetExperienceChar(characterId);

			return experienceChar.characterLevel;
		}
		else
		{
			GameCharacter gameCharacter = GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame, characterId);

			if (null != gameCharacter)
			{
				return gameCharacter.Level;
			}
		}

		return 1;
	}

	void PlayExperience()
	{
		// Opens the trial popup only while the card is a trial card.
		if( freePlay.activeSelf )
		{
			contentsSelectCharacter.PlayPopupFreePlay(m_iCharacterID);
		}
	}
	
	void OnClicked( GameObject go )
	{
		if( go == obj_Button )
		{
			switch( currentButtonType )
			{
			case ButtonType.Coin:
				{
					GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( m_iCharacterID );
					
					// The message key ends with the currency name from GetCostType, so the text
					// names the currency that will actually be charged. Buy runs only on OK, and
					// cancel does nothing.
					var content = GalleTec.Localization.GetString(
						"Original", "MessageBox_BuyCharacter_" + GetCostType().ToString(), GetCost(), GalleTec.Localization.GetString("CharName", characterInfo.Name));
					
					MessageBoxManager.Instance.PlayOkCancelPopup( MessageBoxManager.HeadType.BuyCharacter, content, Buy, null);
				}
				break;
	        
			case ButtonType.Gem:
				{
					GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( m_iCharacterID );
					
					var content = GalleTec.Localization.GetString(
						"Original", "MessageBox_BuyCharacter_" + GetCostType().ToString(), GetCost(), GalleTec.Localization.GetString("CharName", characterInfo.Name));
					
					MessageBoxManager.Instance.PlayOkCancelPopup( MessageBoxManager.HeadType.BuyCharacter, content, Buy, null);   
				}
				break;
	        
			case ButtonType.Select:
				Select();
				break;

			case ButtonType.Free:
				PlayExperience();
				break;
			}
		}
		else if( go == level_Button )
		{
				 // Any click on the level button goes to LevelUp, which does its own ownership and
				 // max-level checks.
				 LevelUp();
		}
	}
}
