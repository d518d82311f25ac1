using UnityEngine;

/// <summary>
/// Plays its clip as an effect whenever its panel becomes active, while the component is enabled.
/// </summary>
public class PanelActiveAudio : MonoBehaviour
{
	public AudioClip audioClip;

	void OnEnable()
	{
		AudioManager.Instance.PlayAudioClip(audioClip);
	}
}
