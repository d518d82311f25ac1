/*
 * Plays a start sound once when the basketball game first reports playing, and a goal sound on
 * each frame the combo rises, with a cheer added when the new combo is a multiple of
 * comboEffectGap.
 */
using UnityEngine;

public class BasketBallAudio : MonoBehaviour {
	public int comboEffectGap = 5;
	
	public AudioClip goalAudioClip;
	public AudioClip cheerAudioClip;
	public AudioClip startGameAudioClip;

	private bool m_isStartGame = false;
	private int m_curCombo = 0;
	// Use this for initialization
	void Awake () {
		m_curCombo = 0;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateStartGameAudio();
		UpdateComboAudio();
	}

	void UpdateComboAudio() {
		if(m_curCombo < BasketBallGameSystem.Instance.Combo) {
			AudioManager.Instance.PlayAudioClip(goalAudioClip);
			// Example with a gap of 5: combos 5, 10 and 15 cheer. A drop in combo only updates the
			// stored value and plays no sound.
			if(BasketBallGameSystem.Instance.Combo % comboEffectGap == 0) {
				AudioManager.Instance.PlayAudioClip(cheerAudioClip);
			}
		}
		m_curCombo = BasketBallGameSystem.Instance.Combo;
	}

	void UpdateStartGameAudio() {
		if(!m_isStartGame && BasketBallGameSystem.Instance.IsPlaying) {
			AudioManager.Instance.PlayAudioClip(startGameAudioClip);
			m_isStartGame = true;
		}
	}

}
