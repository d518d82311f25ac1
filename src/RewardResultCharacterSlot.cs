/*
 * Fills a character reward card. Play runs three steps, and each step looks the character up
 * again. The first shows the name, grade, sport icon and full-size picture. The second shows the
 * active skill and score bonus. The third shows zero, one or two passive skills. The passive
 * labels and their layout are chosen by which passive objects end up active, so
 * SetPassiveSkillInfo reads activeSelf right after setting those objects.
 */
using UnityEngine;

public class RewardResultCharacterSlot : MonoBehaviourObject {
	public GameObject	skillObject;
	public GameObject	skillPassive1;
	public GameObject	skillPassive2;

	public UILabel		labelName;
	public UILabel		labelExtraBonus;
	public UILabel		labelExtraBonusNum;
	public UILabel		labelSkillActive;
	public UILabel		labelAcitveSkillInfo;
	public UILabel		labelPassiveSkillInfo1;
	public UILabel		labelPassiveSkillInfo2;
	public UILabel		labelSkilltitle;

	public UISprite		spriteGrade;
	public GameObject	Nopassive_obj;
	public UILabel		labelNoPassive;

	public UITexture sportTexture;
	public UITexture texCharacter;

	public void Play(CommonDefine.Game gameType, int characterId, int lev) {
		SetCharacterInfo(characterId,gameType);
		SetActiveSkillInfo(characterId,lev);
		SetPassiveSkillInfo(characterId,lev);
	}

	void SetCharacterInfo(int characterId,CommonDefine.Game gameType) {
		// Only a known character activates the card and fills in its name, grade and images.
		GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo( characterId );
		if( info != null) {
			labelName.text		= GalleTec.Localization.GetString("CharName", info.Name);
			labelSkilltitle.text = GalleTec.Localization.GetString("ContentShop", "skill");
		
			spriteGrade.spriteName = SpriteNames.GetCharacterGrade(info.Grade);
			gameObject.SetActive(true);
		
			// The sport icon is keyed by the game type's numeric value as a string.
			StartCoroutine( AssetBundleManager.Instance.LoadSportIcon(sportTexture, ((int)gameType).ToString() ) );
		
			ChangeTexture ( GameCharacterResources.Instance.GetFullSizeTexture(info.AssetID) );
		}
	}

	/// <summary>
	/// 액티브 스킬
	/// </summary>
	/// <param name="characterId">Character identifier.</param>
	/// <param name="level">Level.</param>

	void SetActiveSkillInfo(int characterId, int level) {
		GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo( characterId );
		// Turns the fractional score bonus into a percentage. For example, 0.5 becomes 50 and is
		// shown as "50%".
		float bonus = GameCharacterInfoManager.Instance.GetScoreBonus(info.Grade, level) * 100f;
		
		skillObject.SetActive(true);
		if(skillObject.activeSelf) {
			if(info.ActiveSkill != GameCharacterInfo.ActiveSkillType.None) {
				string actvieSkillFormatString = string.Format("SkillDesc_{0}", info.ActiveSkill.ToString());
				
				// Only the Score active skill passes an effect value into its description format.
				// Other skills use the plain localized text.
				if(info.ActiveSkill==GameCharacterInfo.ActiveSkillType.Score) {
					actvieSkillFormatString = GalleTec.Localization.GetString("Original", actvieSkillFormatString, info.GetActiveSkillEffectValueView(level) );
				}
				else {
					actvieSkillFormatString = GalleTec.Localization.GetString("Original", actvieSkillFormatString );
				}
				
				labelAcitveSkillInfo.text = actvieSkillFormatString;
				
			}
			else {
				labelAcitveSkillInfo.text = string.Empty;
			}
			
			labelExtraBonus.text = GalleTec.Localization.GetString("Original", "ExtraBonus");
			labelExtraBonusNum.text = bonus.ToString() + "%";

			if(labelSkillActive) {
				// The active skill caption is hidden when the character has no active skill. The
				// check on the label lets the card work without this label assigned.
				labelSkillActive.gameObject.SetActive(!(GameCharacterInfo.ActiveSkillType.None == info.ActiveSkill));
			}

		}
	}

	/// <summary>
	/// 패시브 스킬은 1개인 경우, 2개인 경우(패시브 최대 레벨 스킬)
	/// </summary>
	/// <param name="characterId">Character identifier.</param>
	/// <param name="level">Level.</param>
	void SetPassiveSkillInfo(int characterId, int level) {
		GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo( characterId );
		// The second passive object shows only when the character has a max-level skill, and the
		// first only when it has a normal passive skill.
		skillPassive2.SetActive(!(GameCharacterInfo.SkillType.None == info.MaxLevelSkill));
		skillPassive1.SetActive(!(GameCharacterInfo.SkillType.None == info.Skill));
		
		string passiveSkillInfo = string.Empty;
		// Score, FeverGaugeUp and TimeUp descriptions take the effect value for this level. Other
		// skills use the plain localized text.
		if(info.Skill!=GameCharacterInfo.SkillType.None) {
			passiveSkillInfo = string.Format("SkillDesc_{0}", info.Skill.ToString());
			
			if(info.Skill== GameCharacterInfo.SkillType.Score) {
				passiveSkillInfo = GalleTec.Localization.GetString("Original", passiveSkillInfo, info.GetSkillEffectValueView(level));
			}
			else if(info.Skill == GameCharacterInfo.SkillType.FeverGaugeUp) {
				passiveSkillInfo = GalleTec.Localization.GetString("Original", passiveSkillInfo, info.GetSkillEffectValueView(level));
			}
			else if(info.Skill == GameCharacterInfo.SkillType.TimeUp) {
				passiveSkillInfo = GalleTec.Localization.GetString("Original", passiveSkillInfo, info.GetSkillEffectValueView(level));
			}
			else {
				passiveSkillInfo = GalleTec.Localization.GetString("Original", passiveSkillInfo);
			}
		}
		
		if(skillPassive2.activeSelf) {
			passiveSkillInfo = string.Format("SkillDesc_{0}", info.Skill.ToString());
			
			if(info.Skill== GameCharacterInfo.SkillType.Score) {
				passiveSkillInfo = GalleTec.Localization.GetString("Original", passiveSkillInfo, info.GetSkillEffectValueView(level));
			}
			else if(info.Skill == GameCharacterInfo.SkillType.FeverGaugeUp) {
				passiveSkillInfo = GalleTec.Localization.GetString("Original", passiveSkillInfo, info.GetSkillEffectValueView(level));
			}
			else if(info.Skill == GameCharacterInfo.SkillType.TimeUp) {
				passiveSkillInfo = GalleTec.Localization.GetString("Original", passiveSkillInfo, info.GetSkillEffectValueView(level));
			}
			else {
				passiveSkillInfo = GalleTec.Localization.GetString("Original", passiveSkillInfo);
			}
			
			string maxLevelSkillInfo = string.Format("SkillDesc_{0}", info.MaxLevelSkill.ToString());
			maxLevelSkillInfo = GalleTec.Localization.GetString("Original", maxLevelSkillInfo );
			
			// The max-level skill text is grey until the level counts as max, then white. The
			// bracketed hex values are NGUI color tags.
			if(false==info.IsMaxLevel(level)) {
				maxLevelSkillInfo = string.Format("[bebebe]{0}", maxLevelSkillInfo );
			}
			else {
				maxLevelSkillInfo = string.Format("[ffffff]{0}", maxLevelSkillInfo );
			}
			
			labelPassiveSkillInfo1.text = passiveSkillInfo;
			labelPassiveSkillInfo2.text = maxLevelSkillInfo;
		}
		else if(skillPassive1.activeSelf) {
			labelPassiveSkillInfo1.text = passiveSkillInfo;
		}
		
		// When neither passive object is active, the "no passive skill" text takes their place.
		if(false == skillPassive1.activeSelf && false == skillPassive2.activeSelf) {
			Nopassive_obj.SetActive(true);
			labelNoPassive.text = GalleTec.Localization.GetString("ContentShop","char_not_passiveskill");
		}
		else {
			Nopassive_obj.SetActive(false);
		}
		//위치 조정
		if(skillPassive1.activeSelf && false == skillPassive2.activeSelf) {
			// A single normal passive is centred at y -22. Otherwise the first label is anchored
			// at its top at y 10, leaving room for the second.
			labelPassiveSkillInfo1.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
			labelPassiveSkillInfo1.transform.localPosition = new Vector3(0, -22, 0);
		}
		else {
			labelPassiveSkillInfo1.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Top;
			labelPassiveSkillInfo1.transform.localPosition = new Vector3(0, 10, 0);
		}
	}

	void ChangeTexture(Texture2D tex) {
		// A missing texture keeps the previous picture.
		if(tex==null)
			return;
		
		texCharacter.mainTexture = tex;
	}
}
