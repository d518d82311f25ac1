/*
 * Shows one equipment card for an equipment id and a level: name, description lines, image, score
 * bonus, level with a max marker, and durability. Play runs four setters, and each looks the
 * static info up again by id. The level passed in can differ from the owned level, which lets the
 * same slot preview a higher level. Durability alone comes from the owned copy in the current
 * game, and falls back to full when there is none.
 */
using UnityEngine;

public class ContentsSelectUpgradeEquipSlot : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public Var
	//
	////////////////////////////////////////////////////////////////////////////////////



	public GameObject	levelMaxObj;


	/// <summary> 장비 텍스쳐 Image </summary>
	public UITexture	texEquipment;

	/// <summary> 장비명 Image </summary>
	public UILabel		labelName;
	public	UILabel		labelDurability;
	public UILabel		level_Label;
	public	UILabel		labelInfo;
	public	UILabel		Progress_Label;
	public	UILabel		labelExtraBonus;
	public	UILabel		labelNumExtraBonus;
	public UILabel		des_1_Label;			// 강화 시 설명 1번째 줄 -
	public UILabel		des_2_Label;			// - 강화 시 설명 2번째 줄

	public GameObject		des_1_Obj;				// 강화 시 설명 1번째 줄 오브젝트
	public GameObject		des_2_Obj;				// 강화 시 설명 2번째 줄 오브젝트

	public	UISprite		spriteBroken;


	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Local Var
	//
	////////////////////////////////////////////////////////////////////////////////////
	private		Vector2		m_textureRatio;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	public void				Play(int equipmentId, int level)
	{
		SetEquipmentInfo(equipmentId);
		SetBonusInfo(equipmentId, level);
		SetLevelInfo(equipmentId, level);
		SetDurabilityInfo(equipmentId);
	}

	private void SetEquipmentInfo(int equipmentId)
	{
		EquipmentInfo einfo		= EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentId);

			// An unknown id leaves the labels from the previous Play in place.
			if(null != einfo)
			{
				// Both extra rows are hidden first, so a shorter description does not leave rows
				// from the previous equipment showing.
				des_1_Obj.SetActive(false);
				des_2_Obj.SetActive(false);

				labelName.text			= GalleTec.Localization.GetString(Localization.Key.EquipName, einfo.Name);
				string infotext			= GalleTec.Localization.GetString(Localization.Key.EquipDesc, einfo.Description);

				string[] infoArray = infotext.Split('\n');
				labelInfo.text			= infoArray[0];				// 처음 쥴 배열에 넣기

				if(1 < infoArray.Length)
				{
					des_1_Label.text	= infoArray[1];
					des_1_Obj.SetActive(true);
				}

				if(2 < infoArray.Length)
				{
					des_2_Label.text	= infoArray[2];
					des_2_Obj.SetActive(true);
				}

				Progress_Label.text		= GalleTec.Localization.GetString(Localization.Key.ContentShop, "enchant_progress");
				ChangeTexture(EquipmentResources.Instance.GetImageTexture(einfo.AssetID));
			}
		}

	private void SetBonusInfo(int equipmentId, int level)
	{
		EquipmentInfo einfo		= EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentId);

		// The per-type bonus fraction for the given level is shown as a percent, so 0.2 shows as
		// 20%. The info is used without a null check here.
		float equipmentScore	= EquipmentInfoManager.Instance.GetScoreBonus01(einfo.EquipType, level) * 100f;

		labelExtraBonus.text	= GalleTec.Localization.GetString(Localization.Key.Original, "EquipExtraBonusName");
		labelNumExtraBonus.text	= equipmentScore.ToString() + "%" ; 
	}

	private void SetLevelInfo(int equipmentId, int level)
	{
		EquipmentInfo einfo		= EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentId);

		// The max marker follows the level passed in, not the owned level.
		bool isMaxLevel			= EquipmentInfoManager.Instance.IsMaxLevel(einfo.EquipType, level);

		if(isMaxLevel)
		{
			levelMaxObj.SetActive(true);
		}
		else
		{
			levelMaxObj.SetActive(false);
		}

		level_Label.text = level.ToString ();
	}

	private void SetDurabilityInfo(int equipmentId)
	{
		Equipment equipment		= EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, equipmentId);

		int maxDurability		= CommonDefine.ContentsDefine.i32EquipDurabilityMax;
		// Equipment that is not owned shows full durability, max out of max.
		int curDurability		= equipment != null ? equipment.Durability : maxDurability;

		labelDurability.text	= GalleTec.Localization.GetString(Localization.Key.Original, "EquipDurability", curDurability, maxDurability);

		// The broken sprite appears only when durability is exactly zero.
		spriteBroken.gameObject.SetActive(0 == curDurability);
	}

	void ChangeTexture(Texture2D tex)
	{
		// A null texture is logged and the previous image is kept. No pixel-perfect resize happens
		// here.
		if (null == tex)
		{
			GalleTec.Utilities.DebugLog("texture null");

			return;
		}

		texEquipment.mainTexture = tex;
	}

}
