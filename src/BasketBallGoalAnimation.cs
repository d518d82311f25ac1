using UnityEngine;

public class BasketBallGoalAnimation : MonoBehaviourObject
{
	public string defaultAnimation;
	public string goalAnimation;

	// 최근 Combo의 카운트를 기억
	private int m_lastCombo;

	// Use this for initialization
	void Awake()
	{
		m_lastCombo = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Restarts the goal animation each time the combo grows, then queues the default one.
		if (BasketBallGameSystem.Instance.Combo > m_lastCombo)
		{
			_animation.Stop();
			_animation.Play(goalAnimation);
			_animation.PlayQueued(defaultAnimation);
		}

		m_lastCombo = BasketBallGameSystem.Instance.Combo;
	}
}
