using UnityEngine;

/// <summary>
/// 허들 위의 아이템 상자: 주자가 닿으면 아이템
/// </summary>
public class HurdleItemBox : ClayItemBox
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
			Stop();
			Hit();
		}
	}

	/// <summary>
	/// 트랙 기준 pos 에 놓는다 (처음 자리에서의 오프셋)
	/// </summary>
	public void SetPosition(Vector3 pos)
	{
		if (!m_isAwake)
		{
			Awake();
		}

		_localPosition = pos + m_awakePosition;
	}

	protected override void OnPlay()
	{
		SetActive(true);
	}

	protected override void OnStop()
	{
		SetActive(false);
	}
}
