/*
 * Drives the equipment upgrade screen. Play stores the equipment id, clears the assist selection,
 * fills both slots and the labels through Refresh, and plays a random voice clip. Refresh reads
 * the owned equipment's current level and looks up prices and rates for the next level. It shows
 * the current level in one slot and the next level, or the max once reached, in the other.
 * Clicking the assist button toggles the selection sprite and isUsedAssist, which switches the
 * shown rate between the two rates Refresh cached. Clicking enchant checks max level, then hands
 * the id and the assist choice to the parent popup.
 */
using UnityEngine;

public class ContentsSelectUpgradeEquip : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	/// <summary> 장비창 부모 </summary>
	public		UIPopupPanelContentsUpgrade uiPopupPanelUpgrade;

	public		ContentsSelectUpgradeEquipSlot curEquipmentInfo;
	public		ContentsSelectUpgradeEquipSlot upgradeEquipmentInfo;
	public		GameObject					btnEnchant;
	public		GameObject					btnAssistLevUp;
	public		GameObject					selAssistLevUp;					// 강화지원 클릭.
	public		UILabel						labelUpgradePrice;			// 강화하는데 필요한 비용.
	public		UILabel						labelAssistLevUpPrice;		// 강화지원하는데 필요한 비용.

	public AudioClip[] AudioVoiceBuffItem;		// 강화.

	public GameObject BounsInfo;				// 강화 지원 시 추가 보너스.
	public UILabel BounsInfo_label;
	public UILabel BounsCount_label;

	public bool isUsedAssist;					// 강화 지원 구매 시 bool 값.
	/// <summary>
	/// Both rates are overwritten on every Refresh from the table rows for the next level.
	/// </summary>
	public int AssistUsedRate;					// 강화 지원 선택 시 퍼센트
	public int AssistNoUsedRate;				// 강화 지원 비선택 시 퍼센트

	/// <summary>
	/// Set by Play. Refresh and Enchant both look the equipment up through it, so Play must run
	/// first.
	/// </summary>
	private int m_iEquipmentID;
	/// <summary>
	/// Index of the last voice clip played, kept so StopSound stops that same clip.
	/// </summary>
	private int m_iVoiceSoundIndex;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	private void Awake()
	{
		// One handler serves both buttons and tells them apart by the clicked object.
		UIEventListener.Get(btnEnchant).onClick		+= OnClick;
		UIEventListener.Get(btnAssistLevUp).onClick += OnClick;
	}
	
	/// <summary>
	/// Removes the handlers that Awake added.
	/// </summary>
	private void Destroy()
	{
		UIEventListener.Get(btnEnchant).onClick		-= OnClick;
		UIEventListener.Get(btnAssistLevUp).onClick -= OnClick;
	}

	public void Play(int equipmentID)
	{
		m_iEquipmentID = equipmentID;
		selAssistLevUp.SetActive(false);		// 강화지원 스프라이트 off
		isUsedAssist = false;					// 강화지원 Flag off
		// Refresh runs after the flag is cleared, so the rate label shows the non-assist rate.
		Refresh();

		GalleTec.Utilities.DebugLog("AssistUsedRate" + AssistUsedRate);
		GalleTec.Utilities.DebugLog("AssistNoUsedRate" + AssistNoUsedRate);
		PlaySoundBuffItem();
	}

	private void OnClick(GameObject go)
	{
		if (go == btnEnchant)
		{
			Enchant();
		}
		else if(go == btnAssistLevUp)
		{			
			//강화지원 버튼 클릭시 체크박스 생성 or 삭제
			selAssistLevUp.SetActive(!selAssistLevUp.activeSelf);
			// The flag copies the sprite's state, so the two always agree after a click.
			isUsedAssist = selAssistLevUp.activeSelf;

			// 강화 보너스 %에 추가 보너스User bool 값에 따른 +- % 처리
			if(isUsedAssist)
			{
				// The NGUI colour tag highlights the assist rate, and [-] closes it.
				BounsCount_label.text = "[58FFF1FF]" + AssistUsedRate.ToString() + "%[-]";
			}
			else
			{
				BounsCount_label.text = AssistNoUsedRate.ToString() + "%";
			}
		}
	}

	public void Refresh()
	{
		EquipmentInfo einfo = EquipmentInfoManager.Instance.GetEquipmentInfo(m_iEquipmentID);
		// Both lookups are used without null checks, so the id must exist in the table and be
		// owned in the current game.
		Equipment Equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, m_iEquipmentID);

		bool isMaxLevel			= EquipmentInfoManager.Instance.IsMaxLevel(einfo.EquipType, Equipment.Level);
		int defenceMaxLev		= EquipmentInfoManager.Instance.GetMaxLevel(einfo.EquipType);

		// Prices and rates are all taken for Level + 1, the level being bought. For example,
		// equipment at level 4 reads the level 5 rows.
		int levelUpMoney		= EquipmentInfoManager.Instance.GetLevelUpGameMoney(einfo.EquipType, Equipment.Level + 1);
		int iDefenceLevelDownCash = EquipmentInfoManager.Instance.GetDefenceLevelDownCash(einfo.EquipType, Equipment.Level + 1);
		int assistLevUpCash = EquipmentInfoManager.Instance.GetAssistLevelUpCash(einfo.EquipType, Equipment.Level + 1);
		int assistLevUpRate = EquipmentInfoManager.Instance.GetAssistLevelUpRate(einfo.EquipType, Equipment.Level + 1);
		int iEquipmentRate		= EquipmentInfoManager.Instance.GetLevelUpRate(einfo.EquipType, Equipment.Level + 1) ;

		BounsInfo_label.text = GalleTec.Localization.GetString (Localization.Key.ContentShop, "equipment_rate_upgrade");

		AssistUsedRate = assistLevUpRate;
		BounsCount_label.text	= iEquipmentRate.ToString() + "%";

		AssistNoUsedRate = iEquipmentRate;

		// Keeps the rate label in step with an assist choice that is already ticked, since Refresh
		// can run while the box is on.
		if(isUsedAssist)
		{
			BounsCount_label.text = "[58FFF1FF]" + AssistUsedRate.ToString() + "%[-]";
		}
		else
		{
			BounsCount_label.text = iEquipmentRate.ToString() + "%";
		}

		labelUpgradePrice.text			= levelUpMoney.ToString();
		labelAssistLevUpPrice.text		= assistLevUpCash.ToString();

		// At max level the enchant collider is disabled, so the button gets no clicks.
		btnEnchant.GetComponent<Collider>().enabled = !isMaxLevel;

        curEquipmentInfo.Play(Equipment.EquipmentID, Equipment.Level);
        // The second slot previews the next level, for example 5 for equipment at level 4, and
        // stays at the max level once it is reached.
        upgradeEquipmentInfo.Play(Equipment.EquipmentID, isMaxLevel ? defenceMaxLev : Equipment.Level + 1);
	}
	
	private void Enchant()
	{
		EquipmentInfo einfo		= EquipmentInfoManager.Instance.GetEquipmentInfo(m_iEquipmentID);
		Equipment Equipment		= EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, m_iEquipmentID);

		// Checked again here, and reported with a message box, in addition to the disabled
		// collider.
		bool isMaxLevel		= EquipmentInfoManager.Instance.IsMaxLevel(einfo.EquipType, Equipment.Level);
		if (isMaxLevel)
		{
			MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString(Localization.Key.Original, "MessageBox_Error_eErrorCode_Failed_AlreadyMaxLev"));
			return;
		}

		// The sprite's active state is passed as the assist choice.
		uiPopupPanelUpgrade.LevUpEquip(m_iEquipmentID,selAssistLevUp.activeSelf);
	}

	private void PlaySoundBuffItem()
	{
		// An empty clip array plays nothing and leaves the index unchanged.
		if ( 0 < AudioVoiceBuffItem.Length)
		{
			m_iVoiceSoundIndex = NGUITools.RandomRange(0, (AudioVoiceBuffItem.Length - 1));

			AudioManager.Instance.PlayAudioClip(AudioVoiceBuffItem[m_iVoiceSoundIndex]);
		}
	}

	public void StopSound()
	{
		// The bounds check keeps StopSound within the array.
		if ( m_iVoiceSoundIndex < AudioVoiceBuffItem.Length )
			AudioManager.Instance.StopAudioClip( AudioVoiceBuffItem[ m_iVoiceSoundIndex ] );
	}
}
