using UnityEngine;

/// <summary>
/// Round counter of a game with a limited number of rounds (throws, shots...). A limit of 0 means
/// no round limit.
/// </summary>
public class LimitGameCount
{
	private int m_iLimitCount;
	private int m_iCurrentCount;

	public void SetLimitCount(int limitCount)
	{
		m_iLimitCount	= limitCount;
		m_iCurrentCount	= 0;
	}

	public void PlayRound()
	{
		m_iCurrentCount++;
	}

	public int LimitCount
	{
		get { return m_iLimitCount; }
	}

	public int CurrentCount
	{
		get { return m_iCurrentCount; }
	}

	public int RemainCount
	{
		get { return Mathf.Max(0, m_iLimitCount - m_iCurrentCount); }
	}
}
