/*
 * Shows the result of a failed equipment upgrade. Play activates the object, stores the id and
 * previous level, starts the animation and refreshes. Refresh plays the fail sound and redraws the
 * slot at the owned equipment's current level, so the slot shows whatever level the failure left.
 * StopSound stops the same clip.
 */
using UnityEngine;

public class ContentsSelectUpgradeResultEquipFailed : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	public	UIPopupPanelContentsUpgradeResult	uiPopupPanelUpgradeResult;

	public	ContentsSelectUpgradeEquipSlot	upgradeEquipInfo;
	public	GameObject						btnOk;
	
	public	AudioClip						audioNuff;
	public	Animation						self_Anim;
	

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Private
	//
	////////////////////////////////////////////////////////////////////////////////////
	private		int		m_iEquipmentID; 
	private		int		m_iPrevLevel;

	private		float	m_fRestoreTimer			= 15f;
	
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	private void							Awake()
	{		
	}
	
	private void							Destroy()
	{
	}
	
	public void								Play(int equipmentID, int prevLevel)
	{
		SetActive(true);
		
		m_iEquipmentID	= equipmentID;
		m_iPrevLevel	= prevLevel;

		self_Anim.Play();

		Refresh();
	}
	
	public void								Refresh()
	{
		// The fail sound plays on every Refresh, not only on Play.
		PlaySoundFail(true);

		Equipment Equipment		= EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, m_iEquipmentID);
		// The equipment must be owned in the current game, because it is used without a null
		// check.
		upgradeEquipInfo.Play(m_iEquipmentID, Equipment.Level);
	}
	
	/// <summary>
	/// The restore is delegated to the result popup.
	/// </summary>
	private void							Restore()
	{
		uiPopupPanelUpgradeResult.RestoreEquip();
	}



	private void							PlaySoundFail(bool preventLevDown)
	{
		AudioManager.Instance.PlayAudioClip(audioNuff);
	}
	
	public void								StopSound()
	{
		AudioManager.Instance.StopAudioClip(audioNuff);
	}
}
