/*
 * Fills one character panel of the upgrade screen from the character's static info and a given
 * level. Play runs four steps in order: name, grade sprite and full-size portrait; a row of pooled
 * level sprites; the active-skill text and score bonus; and the passive-skill labels, their layout
 * and the max-level effect. Each step looks the character info up again by id. Level sprites taken
 * from the pool are kept in a list until Reset returns them, so Reset should run before Play is
 * called again on the same slot, or the earlier sprites stay on screen beside the new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentsSelectUpgradeCharSlot : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	private List<GameObject>		m_listLevelObj = new List<GameObject>();
	private		Vector2				m_textureRatio;

	/// <summary> 레벨 표시 게임 오브젝트 </summary>
	public		GameObject			level_Obj;

	/// <summary> 스킬 오브젝트 </summary>
	public		GameObject			skillObject;
	/// <summary>
	/// Containers for the regular passive skill and the skill tied to max level.
	/// SetPassiveSkillInfo shows each one only when the character has that skill, and their active
	/// state then decides which labels are written and how they are laid out.
	/// </summary>
	public		GameObject			skillPassive1;
	public		GameObject			skillPassive2;

	/// <summary> 레벨 라벨 </summary>
	public		UILabel				level_Label;

	/// <summary> 캐릭터 이름 라벨 </summary>
	public		UILabel				labelName;

	/// <summary> 액티브 스킬 정보 라벨 </summary>
	public		UILabel				labelSkillActive;
	public		UILabel				labelSkillInfo;
	public		UILabel				labelExtraBonus;
	public		UILabel				labelExtraBonusNum;		// 액티브 스킬 레벨에 따른 보너스 수치.
	public		UILabel				labelPassiveSkillInfo1;
	public		UILabel				labelPassiveSkillInfo2;

	/// <summary> 캐릭터 등급 스프라이트 </summary>
	public		UISprite			spriteGrade;
	public		UISprite			spriteSkillActiveIcon;

	/// <summary> 캐릭터 텍스쳐 </summary>
	public		UITexture			texCharacter;
	/// <summary>
	/// Optional. When it is unassigned, the max-level effect step is skipped.
	/// </summary>
	public		UIPanel				panelFullLevelEffect;

	/// <summary>
	/// Shown, with a localized notice, only when neither passive container is active.
	/// </summary>
	public		GameObject Nopassive_obj;
	public		UILabel				labelNoPassive;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	public void						Play(int characterID, int level)
	{
		SetCharacterInfo(characterID);

		// SetLevel only adds sprites, so sprites from an earlier Play must already have gone back
		// to the pool through Reset.
		SetLevel(characterID, level);
		SetActiveSkillInfo(characterID, level);
		SetPassiveSkillInfo(characterID, level);
	}

	public void						Reset()
	{
		// Each sprite goes back under the same prefab key it was spawned with. The list is then
		// cleared, so a second Reset does not despawn the same objects twice.
		foreach(GameObject cur in m_listLevelObj)
		{
			PoolManager.Instance.Despawn(Define.Prefab.UpgradeCharacterLevel, cur);
		}
		m_listLevelObj.Clear();
	}

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	void							SetCharacterInfo(int characterId)
	{
		GameCharacterInfo cInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);

		// An unknown id leaves the name, grade and portrait from the previous Play in place.
		if (null != cInfo)
		{
			labelName.text = GalleTec.Localization.GetString(Localization.Key.CharName, cInfo.Name);

			spriteGrade.spriteName = SpriteNames.GetCharacterGrade(cInfo.Grade);
			// ChangeTexture ignores a null texture, so a missing asset keeps the old portrait.
			ChangeTexture(GameCharacterResources.Instance.GetFullSizeTexture(cInfo.AssetID));
		}
	}
	void							SetLevel(int characterId, int level)
	{
		GameCharacterInfo cInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);

		// Horizontal spacing in local units between level sprites. Sprite i sits at x = 18 * i, so
		// level 3 places sprites at 0, 18 and 36.
		int iPosX = 18;

		// Levels above 10 draw no sprites and leave the level label unchanged. Level 0 or below
		// spawns nothing but still sets the label.
		if (10 >= level)
		{
			for (int i = 0; i < level; i++)
			{
				GameObject go = PoolManager.Instance.Spawn(Define.Prefab.UpgradeCharacterLevel, level_Obj);
				// Each sprite is moved under the template's parent and copies its scale and
				// rotation, so the row shares the template's space.
				go.transform.parent			= level_Obj.transform.parent;
				go.transform.localPosition	= new Vector3(iPosX * i, 0f, 0f);
				go.transform.localScale		= level_Obj.transform.localScale;
				go.transform.rotation		= level_Obj.transform.rotation;
				// Objects are named by their 1-based position in the row.
				go.name						= (i+1).ToString();

				UISprite sptiteStar			= go.GetComponent<UISprite>();
				// The number is padded to two digits: position 1 gives the suffix Lv01 and
				// position 10 gives Lv10.
				string star_Name			= (i+1 < 10) ? "Character-store-Lv0" + (i+1).ToString() : "Character-store-Lv" + (i+1).ToString();
				sptiteStar.spriteName		= star_Name;

				go.SetActive(true);
				m_listLevelObj.Add(go);
			}

			level_Label.text = GalleTec.Localization.GetString(Localization.Key.Original, "CharacterLevel", level);
		}
	}
	void							SetActiveSkillInfo(int characterId, int level)
	{
		GameCharacterInfo cInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);

		// The grade and level table gives a fraction that is scaled to a percent, so 0.15 shows as
		// 15%. The info is used here without a null check, so the id must resolve.
		float scoreBonus			= GameCharacterInfoManager.Instance.GetScoreBonus(cInfo.Grade, level) * 100f;

		skillObject.SetActive(true);

		if ( skillObject.activeSelf )
		{
			if ( cInfo.ActiveSkill != GameCharacterInfo.ActiveSkillType.None)
			{
				// The localization key is built from the enum name. For example, the Score skill
				// gives the key SkillDesc_Score.
				string skillName			= string.Format("SkillDesc_{0}", cInfo.ActiveSkill.ToString());

				// Only the Score skill passes a level-dependent value into its text as a format
				// argument.
				if (cInfo.ActiveSkill == GameCharacterInfo.ActiveSkillType.Score)
					skillName				= GalleTec.Localization.GetString(Localization.Key.Original, skillName, cInfo.GetActiveSkillEffectValueView(level));
				else
					skillName				= GalleTec.Localization.GetString(Localization.Key.Original, skillName);

				labelSkillActive.text = GalleTec.Localization.GetString(Localization.Key.Original, "SkillActive");
				labelSkillInfo.text			= skillName;
			}
			else
			{
				// A character with no active skill gets blank skill labels, but the extra bonus
				// below is still filled.
				labelSkillActive.text = string.Empty;
				labelSkillInfo.text			= string.Empty;
			}

			labelExtraBonus.text		= GalleTec.Localization.GetString(Localization.Key.Original, "ExtraBonus");
			labelExtraBonusNum.text		= scoreBonus.ToString() + "%";

			Debug.Log(cInfo.ActiveSkill != GameCharacterInfo.ActiveSkillType.None);
			// The skill icon is shown only when the character has an active skill.
			spriteSkillActiveIcon.gameObject.SetActive(cInfo.ActiveSkill != GameCharacterInfo.ActiveSkillType.None);


		}
	}

	void							SetPassiveSkillInfo(int characterId, int level)
	{
		GameCharacterInfo cInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);

		// Both containers are switched first, because every branch below reads activeSelf rather
		// than the skill types.
		skillPassive2.SetActive(cInfo.MaxLevelSkill != GameCharacterInfo.SkillType.None);
		skillPassive1.SetActive(cInfo.Skill != GameCharacterInfo.SkillType.None);

		// Stays empty when the character has no regular passive skill.
		string skillName			= string.Empty;

		if (cInfo.Skill != GameCharacterInfo.SkillType.None)
		{
				skillName = string.Format("SkillDesc_{0}", cInfo.Skill.ToString());


			// ScoreX, FeverGaugeUp and TimeUp put the level's effect value into their text. Any
			// other skill uses its text unformatted.
			if (cInfo.Skill == GameCharacterInfo.SkillType.ScoreX)
				skillName				= GalleTec.Localization.GetString(Localization.Key.Original, skillName, cInfo.GetSkillEffectValueView(level));
			else if (cInfo.Skill == GameCharacterInfo.SkillType.FeverGaugeUp)
				skillName				= GalleTec.Localization.GetString(Localization.Key.Original, skillName, cInfo.GetSkillEffectValueView(level));
			else if (cInfo.Skill == GameCharacterInfo.SkillType.TimeUp)
					skillName				= GalleTec.Localization.GetString(Localization.Key.Original, skillName, cInfo.GetSkillEffectValueView(level));
			else
				skillName				= GalleTec.Localization.GetString(Localization.Key.Original, skillName);
		}

		// When the max-level skill exists, both labels are written. Label 1 can then be empty if
		// the character has no regular skill.
		if (skillPassive2.activeSelf)
		{
			string maxSkillName			= string.Format("SkillDesc_{0}", cInfo.MaxLevelSkill.ToString());
			maxSkillName				= GalleTec.Localization.GetString(Localization.Key.Original, maxSkillName);
			// Below max level, the max-level skill text gets a grey NGUI colour tag. At max level
			// it gets a white tag.
			if (false == cInfo.IsMaxLevel(level))
				maxSkillName				= string.Format("[bebebe]{0}", maxSkillName);
			else
				maxSkillName				= string.Format("[ffffff]{0}", maxSkillName);

			labelPassiveSkillInfo1.text = skillName;
			labelPassiveSkillInfo2.text = maxSkillName;
		}
		else if (skillPassive1.activeSelf)
		{
			// Only the regular skill exists, so label 2 is left untouched.
			labelPassiveSkillInfo1.text = skillName;
		}

		if (!skillPassive1.activeSelf && !skillPassive2.activeSelf)
		{
			Nopassive_obj.SetActive(true);
			labelNoPassive.text = GalleTec.Localization.GetString(Localization.Key.ContentShop, "char_not_passiveskill");
		}
		else
			Nopassive_obj.SetActive(false);

		// With only the regular skill, label 1 is centred at y = -22 as the sole line. In every
		// other case, including when both containers are hidden, it is top-pivoted at y = 10.
		if( skillPassive1.activeSelf && false == skillPassive2.activeSelf)
		{
			labelPassiveSkillInfo1.GetComponent<UIWidget>().pivot	= UIWidget.Pivot.Center;
			labelPassiveSkillInfo1.transform.localPosition			= new Vector3(0f, -22f, 0f);
		}
		else
		{
			labelPassiveSkillInfo1.GetComponent<UIWidget>().pivot	= UIWidget.Pivot.Top;
			labelPassiveSkillInfo1.transform.localPosition			= new Vector3(0f, 10f, 0f);
		}


		// Unity object truthiness: the step is skipped when the panel is unassigned or destroyed.
		// The effect is shown only for a character that has a max-level skill and is at max level.
		if (panelFullLevelEffect)
		{
			if (cInfo.MaxLevelSkill == GameCharacterInfo.SkillType.None)
				panelFullLevelEffect.gameObject.SetActive(false);
			else
				panelFullLevelEffect.gameObject.SetActive(cInfo.IsMaxLevel(level));
		}
	}

	


	/// <summary>
	/// A null texture keeps the previous portrait. Otherwise the widget is resized to the texture's
	/// native pixel size.
	/// </summary>
	void ChangeTexture(Texture2D tex)
	{
		if (tex == null) return;

		texCharacter.mainTexture = tex;
		texCharacter.MakePixelPerfect();
	}
}
