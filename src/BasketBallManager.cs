using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BasketBallManager : MonoBehaviour
{
	public BasketBallLucky[] luckyBaksketBalls;

	// ball list
	private Queue<BasketBall> m_qBasketBalls;
	private BasketBall m_nextBall;
	private float m_nextBallTime;
	
	// 공 생성 위치
	private Vector3 defaultPosition = new Vector3( 0f, -5.3f, 6.1f);
	
	// Use this for initialization
	void Awake()
	{
		m_qBasketBalls = new Queue<BasketBall>();
		BasketBall[] basketBalls = GetComponentsInChildren<BasketBall>();
		foreach (BasketBall basketBall in basketBalls)
		{
			m_qBasketBalls.Enqueue(basketBall);
			basketBall.StopObject();
		}

		foreach (BasketBallLucky lucky in luckyBaksketBalls)
		{
			lucky.StopObject();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		UpdateNextBall();
	}

	// 다음 공의 위치 재조정.
	// 다음 공은 계속 대기.
	private void UpdateNextBall()
	{
		// A new ball is spawned only after the current one is thrown and its fever-based delay has
		// passed.
		if (m_nextBall == null && BasketBallGameSystem.Instance.CurrentTime >= m_nextBallTime)
		{
			if (BasketBallGameSystem.Instance.IsMakeLucky())
			{
				UpdateNextLuckyBall();
			}
			else
			{
				// 다음 공
				m_nextBall = m_qBasketBalls.Dequeue();
				// 재정의
				StartCoroutine(m_nextBall.StartObject(defaultPosition));

				// The ball is enqueued again at the back, so normal balls are reused round-robin.
				m_qBasketBalls.Enqueue(m_nextBall);
			}

			// 루키 나온 이후 카운팅 처리
			BasketBallGameSystem.Instance.UpdateLuckyCount();
		}
	}
	
	// 다음 공을 보내줌
	public void NextBall()
	{
		m_nextBall = null;
		// The current fever level indexes nextBallDelayTime, so the array needs an entry for every
		// level.
		m_nextBallTime = BasketBallGameSystem.Instance.CurrentTime + BasketBallDefine.nextBallDelayTime[BasketBallGameSystem.Instance.CurrentFever];
	}

	// 처리 안된 공이 있나 체크
	public bool IsAllProcessed
	{
		get
		{
			// Only the pooled normal balls are checked here; lucky balls are not in the queue.
			foreach (BasketBall basketBall in m_qBasketBalls)
			{
				// 나가고 있는 공이면서 처리 안된 공이면
				if (basketBall.IsThrowing && !basketBall.IsProcessed)
				{
					return false;
				}
			}

			return true;
		}
	}

	// 루키 나왔을 때
	private void UpdateNextLuckyBall()
	{
		bool findLucky = false;

		// 루키 타입
		LuckySystem.LuckyType luckyType = BasketBallGameSystem.Instance.MakeLuckyType();
		// 루키볼 찾기
		foreach (BasketBallLucky lucky in luckyBaksketBalls)
		{
			if (lucky.luckyType == luckyType)
			{
				m_nextBall = lucky;
				StartCoroutine(m_nextBall.StartObject(defaultPosition));

				findLucky = true;
				break;
			}
		}

		// If no lucky ball has the requested type, a normal ball is used so play goes on.
		if (!findLucky)
		{	// 루키볼을 못 찾았으면 그냥 다음 볼꺼
			// 다음 공
			m_nextBall = m_qBasketBalls.Dequeue();
			// 재정의
			StartCoroutine(m_nextBall.StartObject(defaultPosition));
			
			m_qBasketBalls.Enqueue(m_nextBall);
		}
	}

	public BasketBall NextBasketBall
	{
		get {return m_nextBall;}
	}
}
