using UnityEngine;

/// <summary>
/// 컬링 아이템 상자: 시트 위 정해진 자리 중 하나에 나타나고, 스톤이 닿으면 아이템
/// </summary>
public class CurlingItemBox : ItemBoxBase
{
	public Transform[] boxPositions;

	public ParticleSystem itemBoxEffect;

	public Transform boxObjectPosition;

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

		if (itemBoxEffect != null)
		{
			itemBoxEffect.transform.position = boxObjectPosition.position;
			itemBoxEffect.Play();
		}
	}

	protected override void OnPlay()
	{
		_gameObject.SetActive(true);
		boxObjectPosition.position = boxPositions[Random.Range(0, boxPositions.Length)].position;
	}

	protected override void OnStop()
	{
		_gameObject.SetActive(false);
	}
}
