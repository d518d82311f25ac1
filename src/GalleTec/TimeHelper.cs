using UnityEngine;

/// <summary>
/// The game clock: time stands still between Pause and Resume (the pause pop-up); realtimeSinceStartup is the engine's real clock.
/// </summary>
public static class TimeHelper
{
	static bool m_IsPaused;
	static float m_PauseStartTime;
	static float m_PausedTime;

	public static float realtimeSinceStartup
	{
		get { return Time.realtimeSinceStartup; }
	}

	/// <summary>
	/// Game time in seconds, less the time spent paused.
	/// </summary>
	public static float time
	{
		get { return (m_IsPaused ? m_PauseStartTime : Time.time) - m_PausedTime; }
	}

	/// <summary>
	/// Game seconds since startTime (a value of time).
	/// </summary>
	public static float DurationTime(float startTime)
	{
		return time - startTime;
	}

	public static void Pause()
	{
		if (m_IsPaused)
			return;
		m_IsPaused = true;
		m_PauseStartTime = Time.time;
	}

	public static void Resume()
	{
		if (!m_IsPaused)
			return;
		m_IsPaused = false;
		m_PausedTime += Time.time - m_PauseStartTime;
	}

	/// <summary>
	/// Ends any pause, so the next round never starts paused.
	/// </summary>
	public static void Reset()
	{
		Resume();
	}
}
