/*
 * Samples frame, late-frame and physics delta time in their own Unity callbacks and stores zero
 * while the archery game system reports a pause. Code reading these values instead of Time sees
 * time stand still during a pause. The singleton is whichever instance woke last, and it is
 * cleared only by itself.
 */
using UnityEngine;

/// <summary>
/// 양궁 게임 시간: 일시정지 중에는 0 을 돌려주는 게임용 델타 타임
/// </summary>
public class ArcheryTimer : MonoBehaviour
{
	private static ArcheryTimer m_instance;
	public static ArcheryTimer Instance { get { return m_instance; } }

	private float m_deltaTime;
	private float m_fixedDeltaTime;
	private float m_lateDeltaTime;

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	void Update()
	{
		m_deltaTime = IsStopped ? 0.0f : Time.deltaTime;
	}

	void LateUpdate()
	{
		m_lateDeltaTime = IsStopped ? 0.0f : Time.deltaTime;
	}

	void FixedUpdate()
	{
		m_fixedDeltaTime = IsStopped ? 0.0f : Time.fixedDeltaTime;
	}

	// 게임이 일시정지 중이면 시간이 흐르지 않는다
	private bool IsStopped
	{
		get { return ArcheryGameSystem.Instance != null && ArcheryGameSystem.Instance.IsPaused; }
	}

	public float DeltaTime { get { return m_deltaTime; } }
	public float FixedDeltaTime { get { return m_fixedDeltaTime; } }
	public float LateDeltaTime { get { return m_lateDeltaTime; } }
}
