using UnityEngine;

/// <summary>
/// 트랙 위에 놓이는 것 (허들, 코인): 처음 자리에서의 오프셋으로 놓이고 켜진다
/// </summary>
public class HurdleTrackObject : MonoBehaviourObject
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

	/// <summary>
	/// 트랙 기준 pos 에 놓는다 (처음 자리에서의 오프셋)
	/// </summary>
	public virtual void Play(Vector3 pos)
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
}
