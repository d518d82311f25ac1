/*
 * Plays fever-level audio. On each level change it stops the last loop, plays the level's one-shot
 * clip, the current character's clip and the level's loop, and in max fever it also plays a random
 * clip.
 */
using UnityEngine;

public class FeverAudio : MonoBehaviour {

	[System.Serializable]
	public class FeverAudioInfo{
		public AudioClip clip;
		public AudioClip loopClip;
	}

	public FeverAudioInfo[] feverAudioInfo;
	public AudioClip[] maxFeverAudioClips;

	AudioClip m_currentLoopAudioClip;
	
	/// <summary>
	/// Starts at -1 so the first UpdateFever call, even with level 0, counts as a change.
	/// </summary>
	private	int m_fever = -1;
	/// <summary>
	/// One clip slot per fever level 0 to 3. Slots stay null when no character is current, and null
	/// slots are skipped.
	/// </summary>
	private AudioClip[] m_characterAssetAudioClip = new AudioClip[4];

	void Start()
	{
		InitCharacterAssetAudioClip();
	}

	public void UpdateFever(int fever, bool isMaxFever){
		if(fever != m_fever){
			if(m_currentLoopAudioClip != null){
				AudioManager.Instance.StopAudioClip(m_currentLoopAudioClip);
			}
			
			// The fever value indexes both feverAudioInfo and the four-slot character array, so it
			// must be valid for both.
			if(feverAudioInfo[fever].clip != null){
				AudioManager.Instance.PlayAudioClip(feverAudioInfo[fever].clip, false, true);
			}
			
			if(m_characterAssetAudioClip[fever] != null){
				AudioManager.Instance.PlayAudioClip(m_characterAssetAudioClip[fever]);
			}
			
			if(feverAudioInfo[fever].loopClip != null){
				AudioManager.Instance.PlayAudioClip(feverAudioInfo[fever].loopClip, true, true);
				
				m_currentLoopAudioClip = feverAudioInfo[fever].loopClip;
			}
			
			if(isMaxFever){
				if(maxFeverAudioClips.Length > 0){
					AudioManager.Instance.PlayAudioClip(maxFeverAudioClips[Random.Range(0, maxFeverAudioClips.Length)]);
				}
			}
			
			m_fever = fever;
		}
	}

	/// <summary>
	/// Stops every configured clip but leaves m_fever alone, so a later UpdateFever with the same
	/// level plays nothing.
	/// </summary>
	public void Stop(){
		foreach(FeverAudioInfo info in feverAudioInfo){
			if(info.clip != null){
				AudioManager.Instance.StopAudioClip(info.clip);
			}
			
			if(info.loopClip != null){
				AudioManager.Instance.StopAudioClip(info.loopClip);
			}
		}
	}
	
	private void InitCharacterAssetAudioClip()
	{
		GameCharacter currentGameCharacter = GameCharacterManager.Instance.GetCurrentGameCharacter();
		if( currentGameCharacter == null )
			return;
			
		for (int i = 0; i < 4; i++)
		{
			m_characterAssetAudioClip[i] = GameCharacterResources.Instance.GetFeverAudioClip(currentGameCharacter.CharacterInfo.AssetID, i);
		}
	}
}
