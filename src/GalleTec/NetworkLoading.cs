using UnityEngine;

/// <summary>
/// The loading pop-up shown while the game waits for the server. Play gives up after timeout seconds;
/// PlayIgnoreTimeout waits until Stop (store purchases).
/// </summary>
public class NetworkLoading : MonoBehaviour
{
	public PopPanel_NetworkLoading loadingPanel;
	public float timeout = 30f;

	private bool m_IsPlaying;
	private float m_EndTime = -1f;

	#region Singleton
	private static NetworkLoading m_Instance;

	static NetworkLoading Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(NetworkLoading)) as NetworkLoading;
				if (m_Instance == null)
				{
					GameObject container = new GameObject("_NetworkLoading");
					m_Instance = container.AddComponent<NetworkLoading>();
				}
			}
			return m_Instance;
		}
	}

	void Awake()
	{
		if (m_Instance == null)
			m_Instance = this;
	}
	#endregion

	void Update()
	{
		if (m_IsPlaying && m_EndTime >= 0f && Time.realtimeSinceStartup >= m_EndTime)
			StopLoading();
	}

	public static void Play()
	{
		Instance.PlayLoading(Time.realtimeSinceStartup + Instance.timeout);
	}

	public static void PlayIgnoreTimeout()
	{
		Instance.PlayLoading(-1f);
	}

	public static void Stop()
	{
		Instance.StopLoading();
	}

	void PlayLoading(float endTime)
	{
		// An ignore-timeout wait already running is not shortened by a later Play.
		if (!m_IsPlaying || m_EndTime >= 0f)
			m_EndTime = endTime;
		if (m_IsPlaying)
			return;

		m_IsPlaying = true;
		if (loadingPanel != null)
			GamePanelManager.Instance.PlayPopup(loadingPanel);
	}

	void StopLoading()
	{
		if (!m_IsPlaying)
			return;

		m_IsPlaying = false;
		m_EndTime = -1f;
		if (loadingPanel != null)
			GamePanelManager.Instance.ClosePopup(loadingPanel);
	}
}
