// Stand-in for NGUI's UIPlaySound (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Plays its clip as a one-shot on the audio source of the listener (or of the main camera).
public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;

	public void Play()
	{
		if (audioClip == null || volume <= 0.01f) return;
		GameObject host = null;
		AudioListener listener = FindObjectOfType<AudioListener>();
		if (listener != null) host = listener.gameObject;
		else if (Camera.main != null) host = Camera.main.gameObject;
		else host = gameObject;

		AudioSource source = host.GetComponent<AudioSource>();
		if (source == null) source = host.AddComponent<AudioSource>();
		source.PlayOneShot(audioClip, volume);
	}
}
