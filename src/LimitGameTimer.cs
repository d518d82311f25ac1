using UnityEngine;

/// <summary>
/// Round clock of a game with a time limit. The time counts only between Play (or Resume) and
/// Pause (or Stop); AddLimitTime lengthens the round. A limit of 0 means no time limit.
/// </summary>
public class LimitGameTimer
{
	private float	m_fLimitTime;
	private float	m_fElapsedTime;
	private float	m_fStartTime;
	private bool	m_isRunning;

	public void SetLimitTime(float limitTime)
	{
		m_fLimitTime = limitTime;
	}

	public void AddLimitTime(float time)
	{
		m_fLimitTime += time;
	}

	public void Play()
	{
		m_fElapsedTime	= 0f;
		m_fStartTime	= Time.time;
		m_isRunning		= true;
	}

	public void Pause()
	{
		if (!m_isRunning)
			return;

		m_fElapsedTime	+= Time.time - m_fStartTime;
		m_isRunning		= false;
	}

	public void Resume()
	{
		if (m_isRunning)
			return;

		m_fStartTime	= Time.time;
		m_isRunning		= true;
	}

	public void Stop()
	{
		Pause();
	}

	public float LimitTime
	{
		get { return m_fLimitTime; }
	}

	public float CurrentTime
	{
		get { return m_isRunning ? m_fElapsedTime + (Time.time - m_fStartTime) : m_fElapsedTime; }
	}

	public float RemainTime
	{
		get { return Mathf.Max(0f, m_fLimitTime - CurrentTime); }
	}
}
