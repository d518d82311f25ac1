using UnityEngine;

/// <summary>
/// 트랙 위의 허들: 자리에 세워지고, 부딪치면 넘어지는 애니메이션
/// </summary>
public class HurdleHurdle : MonoBehaviourObject
{
	public HurdleDefine.HurdleType hurdleType = HurdleDefine.HurdleType.Default;

	public Animation hitAnimation;
	public string hitAnimationName;
	public string idleAnimationName;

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
	/// 트랙 기준 pos 에 세운다 (처음 자리에서의 오프셋)
	/// </summary>
	public void Play(Vector3 pos)
	{
		if (!m_isAwake)
		{
			Awake();
		}

		_localPosition = pos + m_awakePosition;
		SetActive(true);

		if (hitAnimation != null && !string.IsNullOrEmpty(idleAnimationName))
		{
			hitAnimation.Stop();
			hitAnimation.Play(idleAnimationName);
		}
	}

	public void Stop()
	{
		SetActive(false);
	}

	// 부딪쳤을 때
	public void Hit()
	{
		if (hitAnimation != null && !string.IsNullOrEmpty(hitAnimationName))
		{
			hitAnimation.Stop();
			hitAnimation.Play(hitAnimationName);
		}
	}
}
