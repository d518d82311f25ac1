/*
 * Play shows the group and re-enables every child hurdle found on wake, while Stop hides only the
 * group and leaves each child's state as it was.
 */
using UnityEngine;

public class BaseballHurdles : MonoBehaviourObject {

	BaseballHurdle[] m_hurdles;

	void Awake() {
		m_hurdles = GetComponentsInChildren<BaseballHurdle>();
	}

	public void Play() {
		SetActive(true);
		foreach(BaseballHurdle hurdle in m_hurdles) {
			hurdle.SetActive(true);
		}
	}

	public void Stop() {
		SetActive(false);
	}
}
