using UnityEngine;

public class BasketBallLight : MonoBehaviourObject
{
	public string[] animations;
	public float animationBlendTime = 0.5f;

	// 마지막 피버 모드
	private int m_currentFever;

	// Use this for initialization
	void Awake()
	{
		m_currentFever = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
		int currentFever = BasketBallGameSystem.Instance.CurrentFever;
		if (m_currentFever != currentFever)
			PlayFever(currentFever);

		m_currentFever = currentFever;
	}

	private void PlayFever(int currentFever)
	{
		// The current fever level is used as an index into animations, so the array needs an entry
		// for every level, 0 included.
		_animation.CrossFade(animations[currentFever], animationBlendTime);
	}
}
