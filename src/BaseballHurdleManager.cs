/*
 * Hides every child hurdle group on wake, then, whenever the game clock passes the scheduled time,
 * swaps the shown group for a randomly chosen one.
 */
using UnityEngine;

public class BaseballHurdleManager : MonoBehaviour {

	public BaseballHurdles m_currentHurdle = null;
	public BaseballHurdles[] m_hurdles = null;
	public float delayTime = 5.0f;

	private float m_fNextBallTime = 0.0f;

	void Awake () {
		m_hurdles = GetComponentsInChildren<BaseballHurdles>();
		foreach(BaseballHurdles hurdle in m_hurdles) {
			hurdle.Stop();
		}
	}

	void Update () {
		if(BaseballGameSystem.Instance.CurrentTime > m_fNextBallTime) {
			PlayHurdle();
		}
	}

	void PlayHurdle() {
		if( m_currentHurdle != null ) {
			m_currentHurdle.Stop();
		}
		m_currentHurdle = m_hurdles[Random.Range(0, m_hurdles.Length)];
		m_currentHurdle.Play();

		// Advances from the previous schedule, not from CurrentTime, so after a long gap it swaps
		// once per frame until the schedule catches up.
		m_fNextBallTime += delayTime;
	}
}
