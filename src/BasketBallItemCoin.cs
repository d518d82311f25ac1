/*
 * Coin pickup that adds a coin and hides itself when a ball enters its trigger.
 */
using UnityEngine;

public class BasketBallItemCoin : MonoBehaviourObject
{
	public void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("ball"))
		{
			BasketBallGameSystem.Instance.AddCoin();
			Stop();
		}
	}

	public void Play()
	{
		_gameObject.SetActive(true);
	}

	public void Stop()
	{
		_gameObject.SetActive(false);
	}
}
