/*
 * Holds five particle-system arrays set in the inspector and gives each its own play method, so
 * that calling PlayN starts every system in array N.
 */
using UnityEngine;

[AddComponentMenu("GALNEVEX/UTIL/Animation Event Particle")]
public class AnimationEventParticle : MonoBehaviour {
	public ParticleSystem[] particle1;
	public ParticleSystem[] particle2;
	public ParticleSystem[] particle3;
	public ParticleSystem[] particle4;
	public ParticleSystem[] particle5;
	
	public void Play1() {
		// An unassigned array is null, so the early return keeps the loop from throwing; Play2 to
		// Play5 use the same guard.
		if (particle1 == null)
		{
			return;
		}
		foreach(ParticleSystem part in particle1)
		{
			part.Play();
		}
	}

	public void Play2() {
		if (particle2 == null)
		{
			return;
		}
		foreach(ParticleSystem part in particle2)
		{
			part.Play();
		}
	}
	
	public void Play3() {
		if (particle3 == null)
		{
			return;
		}
		foreach(ParticleSystem part in particle3)
		{
			part.Play();
		}
	}
	
	public void Play4() {
		if (particle4 == null)
		{
			return;
		}
		foreach(ParticleSystem part in particle4)
		{
			part.Play();
		}
	}
	
	public void Play5() {
		if (particle5 == null)
		{
			return;
		}
		foreach(ParticleSystem part in particle5)
		{
			part.Play();
		}
	}
}
