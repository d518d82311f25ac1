/*
 * Shows a successful upgrade. Play activates the object, stores the id, draws the slot at the
 * owned equipment's current level, then plays the success sound and the animation. StopSound stops
 * the same clip.
 */
using UnityEngine;

public class ContentsSelectUpgradeResultEquipSuccess : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	public	ContentsSelectUpgradeEquipSlot	upgradeEquipInfo;
	
	public	AudioClip						audioBuff;
	public	Animation						self_Anim;
	
	
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Private
	//
	////////////////////////////////////////////////////////////////////////////////////
	private		int		m_iEquipmentID; 
		
	
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	public void								Play(int equipmentID)
	{
		SetActive(true);
		
		m_iEquipmentID	= equipmentID;
		
		Refresh();
		PlaySoundSuccess();

		self_Anim.Play();
		
	}
	
	public void								Refresh()
	{
		Equipment Equipment			= EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, m_iEquipmentID);
		// Reads the level live, so the slot shows whatever level the equipment has now.
		upgradeEquipInfo.Play(m_iEquipmentID, Equipment.Level);

	}
	
	private void							PlaySoundSuccess()
	{		
		AudioManager.Instance.PlayAudioClip(audioBuff);
	}
	
	public void								StopSound()
	{
		AudioManager.Instance.StopAudioClip(audioBuff);
	}
}
