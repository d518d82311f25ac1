using UnityEngine;

/// <summary>
/// 허들 위의 코인: 주자가 닿으면 코인
/// </summary>
public class HurdleItemCoin : MonoBehaviourObject
{
	private bool m_isAwake = false;
	private Vector3 m_awakePosition;

	void Awake()
	{
		if (!m_isAwake)
		{
			m_awakePosition = _localPosition;
			m_isAwake = true;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			Hit();
		}
	}

	/// <summary>
	/// 트랙 기준 pos 에 놓는다 (처음 자리에서의 오프셋)
	/// </summary>
	public void Play(Vector3 pos)
	{
		if (!m_isAwake)
		{
			Awake();
		}

		_localPosition = pos + m_awakePosition;
		SetActive(true);
	}

	public void Stop()
	{
		SetActive(false);
	}

	private void Hit()
	{
		HurdleGameSystem.Instance.AddCoin();
		Stop();
	}
}
