/*
 * Activates the object if needed, then restarts its animation from the start and plays the
 * attached clip with it.
 */
using UnityEngine;

public class UIAnimation : MonoBehaviourObject
{
	public AudioClip animationAudio;

	public void Play()
	{
		if (!_activeSelf)
		{
			SetActive(true);
		}
		if (_animation != null)
		{
			_animation.Stop();
			_animation.Play();
			AudioManager.Instance.PlayAudioClip(animationAudio);
		}
	}
}
