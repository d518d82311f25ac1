/*
 * Item box that applies its item when a ball enters, then hides and plays a burst effect.
 */
using UnityEngine;

public class BasketBallItemBox : ItemBoxBase
{
	public Transform[] boxPositions;
	public Transform boxObjectPosition;
	public ParticleSystem itemBoxEffect;

	public void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("ball"))
		{
			Hit();
		}
	}

	private void Hit()
	{
		DoItem();
		Stop();

		itemBoxEffect.transform.position = boxObjectPosition.position;
		itemBoxEffect.Play();
	}

	protected override void OnPlay()
	{
		_gameObject.SetActive(true);
		// Random.Range with integers excludes the upper bound, so any of the box positions can be
		// chosen.
		boxObjectPosition.position = boxPositions[Random.Range(0, boxPositions.Length)].position;
	}

	protected override void OnStop()
	{
		_gameObject.SetActive(false);
	}
}
