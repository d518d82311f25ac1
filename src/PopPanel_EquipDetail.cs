/*
 * Shows one equipment item in a popup. SetEquipData fills the labels, sprites, lock icon, equipped
 * indicator and up to two skill rows from a CSApi.Equipment, and In then sets localized titles and
 * clears the item's new flag in the cached list. The lock and equip buttons call CSApi, and local
 * state changes only in their success callbacks. Closing goes through GamePanelManager, either by
 * button or by Escape, and the button path also refreshes the owning equipment panel's slots.
 */
using UnityEngine;
using CSProtocol;

public class PopPanel_EquipDetail : GamePanel {

	/// <summary>
	/// Its NowSportType selects which cached list In marks as seen, and its slots are refreshed
	/// when the popup closes by button.
	/// </summary>
	public LeftPanel_Equipment mEquipmentPanel;

	public GameObject Close_Btn;

	//Detail
	public UILabel TopTitle_Label;
	public UILabel ItemName_Label;
	public UISprite ItemBg_Sprite;
	public UISprite ItemKind_Sprite;
	public UITexture ItemIcon_Texture;
	public UILabel ATK_Label;

	public GameObject Lock_btn;
	public UISprite  Lock_Sprite;

	public UILabel InfoTitle_Label;

	public UILabel SkillTitle_Label;
	/// <summary>
	/// SetEquipData shows one row for each entry in skills, so it expects at most two skills.
	/// </summary>
	public GameObject[] Skill_obj = new GameObject[2];
	public UISprite[] SkillIcon_Sprite = new UISprite[2];
	public UILabel[] Skill_Label = new UILabel[2];

	public UILabel ItemAtkTitle_Label;
	public UILabel ItemAtk_Label;

	public UILabel ItemPointTitle_Label;
	public UILabel ItemPoint_Label;

    public UISprite ItemGradeBg_Sprite;
	public UILabel ItemGradeTitle_Label;
	public UILabel ItemGrade_Label;

	public UILabel Descript_Label;

	public GameObject Equip_btn;
	public GameObject OnEquip_obj;
	public UILabel OnEquip_Label;
	public GameObject UnEquip_obj;
	public UILabel UnEquip_Label;
	
	public bool isLock = false;
	public bool isUsed = false;

	/// <summary>
	/// In and the button handlers read this item, so SetEquipData must run before the popup opens.
	/// </summary>
	private CSApi.Equipment mEquipinfo;

	void Start () {
        UIEventListener.Get(Close_Btn).onClick += OnClickFunction;

		UIEventListener.Get(Lock_btn).onClick += OnClickFunction;
		UIEventListener.Get(Equip_btn).onClick += OnClickFunction;
	}

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
		InitialText();

		// Clears isNew on each cached entry with the same uid in the owning panel's current sport
		// list; this is skipped when that list is absent.
		if (mEquipinfo.isNew && CSApi.Instance.GetEquipmentInfo().equipments.ContainsKey(mEquipmentPanel.NowSportType))
		{
			for (int i = 0; i < CSApi.Instance.GetEquipmentInfo().equipments[mEquipmentPanel.NowSportType].Count; i++)
			{
				if (CSApi.Instance.GetEquipmentInfo().equipments[mEquipmentPanel.NowSportType][i].uid == mEquipinfo.uid)
				{
					CSApi.Instance.GetEquipmentInfo().equipments[mEquipmentPanel.NowSportType][i].isNew = false;
				}
			}
		}
        
        base.In(action);
    }

	void InitialText()
	{
		TopTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_equip");
		InfoTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_story");
		SkillTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_skill");
		ItemAtkTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_value_atk");
		ItemPointTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_value_scorerate");
		ItemGradeTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_quality");

		OnEquip_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_equip_on");
		UnEquip_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_equip_off");
	}

	public void SetEquipData(CSApi.Equipment mInfo)
	{
		mEquipinfo = mInfo;
		// Any nonzero equipStatus counts as equipped: OnEquip_obj shows and UnEquip_obj hides,
		// while zero shows the reverse.
		if (mInfo.equipStatus != 0)
		{
			isUsed = true;
			UnEquip_obj.SetActive(!isUsed);
			OnEquip_obj.SetActive(isUsed);
		}
		else
		{
			isUsed = false;
			UnEquip_obj.SetActive(!isUsed);
			OnEquip_obj.SetActive(isUsed);
		}

		isLock = mInfo.isLocked;
		if (isLock)
		{
			Lock_Sprite.spriteName = "SE_item_lock";
		}
		else
		{
			Lock_Sprite.spriteName = "SE_item_unlock";
		}

		ItemName_Label.text = GalleTec.Localization.GetString("EquipName", "equipname_" + mInfo.spriteID);
		ItemIcon_Texture.mainTexture = EquipmentResources.Instance.GetImageTexture(mInfo.spriteID);
		ItemKind_Sprite.spriteName = "Icon_s_" + (CommonDefine.Game)mInfo.sportType;

		ItemPoint_Label.text = mInfo.baseScore.ToString() + "%";

		ItemBg_Sprite.spriteName = "SE_frame_" + mInfo.quality;
		ATK_Label.text = mInfo.maxAttack.ToString();
		ItemAtk_Label.text = mInfo.minAttack.ToString() + "~" + mInfo.maxAttack.ToString();
		ItemGradeBg_Sprite.color = SetGradeBg((int)mInfo.quality);
		ItemGrade_Label.text = GalleTec.Localization.GetString("CharRoom", SetGradeString((int)mInfo.quality));

		Descript_Label.text = GalleTec.Localization.GetString("EquipDesc", "equipstory_" + mInfo.spriteID.ToString());
		
		// Both rows are hidden first, so an item with fewer skills does not keep rows left from
		// the previous item.
		Skill_obj[0].SetActive(false);
		Skill_obj[1].SetActive(false);
		for(int i = 0; i < mInfo.skills.Length; i++)
		{
			Skill_obj[i].SetActive(true);
			SkillIcon_Sprite[i].spriteName = "skill_" + mInfo.skills[i].id.ToString();
			Skill_Label[i].text = GalleTec.Localization.GetString("Skill", "skilldesc_" + mInfo.skills[i].id, mInfo.skills[i].effect);
		}
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) &&
            GamePanelManager.Instance.CurrentPopPanel == this)
        {
            GamePanelManager.Instance.ClosePopup(this);
        }
    }

    void OnClickFunction(GameObject btn)
    {
		if(Close_Btn == btn)
		{
            GamePanelManager.Instance.ClosePopup(this);
            // The refresh lets slot visuals pick up lock, equip or new-flag changes made in this
            // popup.
            mEquipmentPanel.UpdateEquipList();
		}
		else if (btn == Lock_btn)
		{
			CSApi.Instance.Equiplock(mEquipinfo.uid,OnEquipLockBack);
		}
		else if (btn == Equip_btn)
		{
			// Equipping is requested only for an item not already in use; no unequip request is
			// made here.
			if (!isUsed)
			{
				CSApi.Instance.ChooseEquipV2(mEquipinfo.uid, OnChooseEquip);
			}
		}
    }

	public void OnChooseEquip(bool isSuccess, object mobj)
	{
		if (isSuccess)
		{
			// On success, the item is marked equipped, and CSApi's cached current and status data
			// for its sport are updated.
			mEquipinfo.equipStatus = 1;
			CSApi.Instance.SetCurrentInfo(mEquipinfo.sportType, mEquipinfo);
			CSApi.Instance.SetEquipStatus(mEquipinfo.uid, mEquipinfo.sportType);
			isUsed = true;
			UnEquip_obj.SetActive(false);
			OnEquip_obj.SetActive(true);
		}
	}

	public void OnEquipLockBack(bool isSuccess, object mobj)
	{
		if (isSuccess)
		{
			// The lock state flips locally only after the server call succeeds.
			isLock = !isLock;
			if (isLock)
			{
				Lock_Sprite.spriteName = "SE_item_lock";
			}
			else
			{
				Lock_Sprite.spriteName = "SE_item_unlock";
			}
		}
	}

	public Color SetGradeBg(int mgrade)
	{
		// Quality 1 to 5 maps to fixed colors; any other value gives black.
		switch (mgrade)
		{
			case 1:
				return new Color(0.9f,0.9f,0.9f);
			case 2:
				return new Color(0.42f,1.0f,0.53f);
			case 3:
				return new Color(0.27f,0.905f,1.0f);
			case 4:
				return new Color(1.0f,0.58f,0.976f);
			case 5:
				return new Color(1.0f,0.945f,0.49f);
			default:
				return new Color(0.0f,0.0f,0.0f);
		}
	}

	public string SetGradeString(int mgrade)
	{
		// Quality 1 to 5 gives the localization key for the grade name.
		switch (mgrade)
		{
			case 1:
				return "white";
			case 2:
				return "green";
			case 3:
				return "blue";
			case 4:
				return "purple";
			case 5:
				return "gold";
			default:
				return string.Empty;
		}
	}
}
