using UnityEngine;

/// <summary>
/// Plays its clip whenever it is enabled, so a screen turns the sound on by enabling it.
/// </summary>
public class PanelActiveAudio : MonoBehaviour
{
	public AudioClip audioClip;

	void OnEnable()
	{
		if (audioClip != null)
		{
			AudioManager.Instance.PlayAudioClip(audioClip);
		}
	}
}
