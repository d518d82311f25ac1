using UnityEngine;

/// <summary>
/// 허들 위의 코인: 주자가 닿으면 코인
/// </summary>
public class HurdleItemCoin : HurdleTrackObject
{
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			Hit();
		}
	}

	private void Hit()
	{
		HurdleGameSystem.Instance.AddCoin();
		Stop();
	}
}
