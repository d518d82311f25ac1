/*
 * Shows the repair step after an upgrade result. Refresh reads the owned equipment and, when its
 * durability is zero or below, shows only the repair button. Otherwise it shows OK and the
 * repair-complete marker. The price label shows a fixed constant. Clicking repair asks the result
 * popup to repair the equipment and plays the repair sound. This class does not redraw by itself
 * afterwards.
 */
using UnityEngine;

public class ContentsSelectUpgradeResultEquipRepair : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	/// <summary> 장비창 부모 </summary>
	public	UIPopupPanelContentsUpgradeResult	uiPopupPanelUpgradeResult;

	public	ContentsSelectUpgradeEquipSlot		upgradeEquipInfo;
	public	GameObject							btnRepair;
	public	GameObject							btnOk;

	public	GameObject							repairCompleteObj;
	public	UILabel								labelRepairComplete;
	public	UILabel								labelRepairPrice;
	public	AudioClip							audioRepair;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Private
	//
	////////////////////////////////////////////////////////////////////////////////////
	private		int								m_iEquipmentID;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	private void							Awake()
	{
		// The single handler only reacts to the repair button.
		UIEventListener.Get(btnRepair).onClick += OnClick;
	}
	
	private void							Destroy()
	{
		UIEventListener.Get(btnRepair).onClick -= OnClick;
	}
	
	public void								Play(int equipmentID)
	{
		SetActive(true);

		m_iEquipmentID	= equipmentID;

		Refresh();
	}


	public void								Refresh()
	{
		Equipment poss_equipment		= EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, m_iEquipmentID);

		labelRepairComplete.text		= GalleTec.Localization.GetString(Localization.Key.Original, "EquipUpgradeResultRepairComplete");
		// The repair price is a fixed game-money constant, not a per-equipment value.
		labelRepairPrice.text			= CommonDefine.ContentsDefine.i32EquipRepairGameMoney.ToString();

		// Zero or negative durability counts as broken. For example, durability 0 hides OK and
		// shows repair.
		bool isNeedRepair				= (0 >= poss_equipment.Durability);

		// OK and the complete marker are always shown together, and the repair button is shown
		// exactly when they are hidden.
		btnOk.SetActive(false == isNeedRepair );
		btnRepair.SetActive(isNeedRepair);
		repairCompleteObj.SetActive(false == isNeedRepair);

		// The equipment is used without a null check, so it must be owned in the current game.
		upgradeEquipInfo.Play(m_iEquipmentID, poss_equipment.Level);
    }

	private void							OnClick(GameObject go)
	{
		if (go == btnRepair)
		{
			Repair();
		}
	}
	

	private void							Repair()
	{
		// The repair sound plays right after the request, without checking a result.
		uiPopupPanelUpgradeResult.RepairEquip(m_iEquipmentID);
		PlaySoundRepair();
	}
	
	private void							PlaySoundRepair()
	{
		AudioManager.Instance.PlayAudioClip(audioRepair);
	}
	
	public void								StopSound()
	{
		AudioManager.Instance.StopAudioClip(audioRepair);
	}
}
