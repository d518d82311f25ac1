/*
 * Shows a short in-game notice. It activates the object, restarts its animation and every child
 * particle system, and plays a sound effect and a voice clip.
 */
using UnityEngine;

public class UIIngameSimpleInfo : MonoBehaviourObject
{
	public AudioClip audioClip;

	public AudioClip vcAudioClip;

	private ParticleSystem[] m_effets;

	private bool m_isAwake;

	private void Awake()
	{
		if (!this.m_isAwake)
		{
			this.m_effets = base.GetComponentsInChildren<ParticleSystem>();
			this.m_isAwake = true;
		}
	}

	public void Play()
	{
		if (!_gameObject.activeSelf)
		{
			SetActive(true);
			// Awake is called by hand if activation did not already run it, so m_effets is filled
			// before the loop below; m_isAwake keeps the lookup to a single run.
			if (!this.m_isAwake)
			{
				this.Awake();
			}
		}
		_animation.Stop();
		_animation.Play();
		ParticleSystem[] effets = this.m_effets;
		for (int i = 0; i < effets.Length; i++)
		{
			ParticleSystem particleSystem = effets[i];
			particleSystem.Play();
		}
		AudioManager.Instance.PlayAudioClip(this.audioClip);
		AudioManager.Instance.PlayAudioClip(this.vcAudioClip);
	}
}
