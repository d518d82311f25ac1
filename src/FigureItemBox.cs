/*
 * Item box that, when a ball-tagged collider enters, applies its item, hides itself and plays its
 * burst effect.
 */
using UnityEngine;

public class FigureItemBox : ItemBoxBase
{
	public ParticleSystem itemBoxEffect;
	
	public void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("ball"))
		{
			Hit();
		}
	}

	public void Hit()
	{
		DoItem();
		Stop();
		itemBoxEffect.Play();
	}

	protected override void OnPlay()
	{
		_gameObject.SetActive(true);
	}

	protected override void OnStop()
	{
		_gameObject.SetActive(false);
	}
}
