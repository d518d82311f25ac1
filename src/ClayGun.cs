/*
 * Gun model behavior with two fire-rate gates, one for single fire and one for held fire, sharing
 * one last-fire timestamp. Shot and hit feedback picks the fever or normal animation, sound and
 * particles. ClayFire reads the gates each frame and calls PlayHit and PlayShot after a shot.
 */
using UnityEngine;

public class ClayGun : MonoBehaviourObject
{
	public float pressedDelay;
	public bool isPressGun;
	public float pressDelay = 0.1f;
	public string shotAnimation;
	public string feverShotAnimation;
	public ParticleSystem shotParticle;
	public AudioClip shotAudioClip;
	public AudioClip feverShotAudioClip;
	public AudioClip hitAudioClip;
	public AudioClip feverHitAudioClip;
	
	float m_fLastFireTime;
	
	/// <summary>
	/// Reading this property has a side effect: when it returns true it records the current time.
	/// Read it only when a shot will follow.
	/// </summary>
	public bool Pressed
	{
		get 
		{ 
			bool isPressed = false;
			if(ClayGameSystem.Instance.CurrentTime >= m_fLastFireTime + pressedDelay) 
			{
				isPressed = true;
				m_fLastFireTime = ClayGameSystem.Instance.CurrentTime;
			}
			return isPressed;
		}
	}

	public bool Press
	{
		get 
		{ 
			bool press = false;
			// Example: a pressDelay of 0.1 allows at most about ten held shots a second. A gun
			// with isPressGun false never fires on hold.
			if(isPressGun && ClayGameSystem.Instance.CurrentTime >= m_fLastFireTime + pressDelay) 
			{
				press = true;
				m_fLastFireTime = ClayGameSystem.Instance.CurrentTime;
			}
			return press;
		}
	}
	
	public void PlayShot(bool isFever)
	{
		string anim = isFever ?
			feverShotAnimation : shotAnimation;
		// An empty animation name skips the animation, but sound and particles still play.
		if(!string.IsNullOrEmpty(anim))
		{
			_animation.Play(anim);
		}

		AudioClip audioClip = isFever ?
			feverShotAudioClip : shotAudioClip;
		AudioManager.Instance.PlayAudioClip(audioClip);

		if(shotParticle != null)
		{
			shotParticle.Play();
		}
	}

	public void PlayHit(bool isFever)
	{
		AudioClip audioClip = isFever ?
			feverHitAudioClip : hitAudioClip;
		AudioManager.Instance.PlayAudioClip(audioClip);
	}
}
