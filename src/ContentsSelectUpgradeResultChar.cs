/*
 * Shows a character's level-up result. Play activates the object, starts its animation and fills
 * the character slot from the current owned level. It then plays a level-up sound, and one second
 * later, through Invoke, a voice clip for that character. Reset clears the slot's pooled level
 * sprites and should run before another Play, so the row is not drawn twice.
 */
using UnityEngine;

public class ContentsSelectUpgradeResultChar : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	/// <summary> 캐릭터 정보 슬롯 </summary>
	public ContentsSelectUpgradeCharSlot upgradeCharInfo;

	public AudioClip audioLevelUp;
	public Animation	self_Anim;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Private
	//
	////////////////////////////////////////////////////////////////////////////////////
	private		int						m_iCharacterID;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	public void						Play(int characterId)
	{
		SetActive(true);

		self_Anim.Play();
		m_iCharacterID		= characterId;

		Refresh();

		AudioManager.Instance.PlayAudioClip(audioLevelUp);
		// Invoke finds the method by its string name, so renaming PlayVoiceSound stops the voice
		// without any compile error.
		Invoke("PlayVoiceSound", 1f);
	}

	public	void					Reset()
	{
		upgradeCharInfo.Reset();
	}

	public void						Refresh()
	{
		GameCharacter character		= GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame, m_iCharacterID);

		// The owned character must exist, and its live level is what gets shown.
		upgradeCharInfo.Play(m_iCharacterID, character.Level);
	}

	private void						PlayVoiceSound()
	{
		GameCharacterInfo cInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(m_iCharacterID);

		AudioClip levelUp_Sound = GameCharacterResources.Instance.GetLevelUpAudioClip(cInfo.LevelUpSoundIndex);
		AudioManager.Instance.PlayAudioClip(levelUp_Sound);

		// Cancels any calls still queued. Two Plays within the same second therefore produce only
		// one voice.
		CancelInvoke("PlayVoiceSound");
	}
}
