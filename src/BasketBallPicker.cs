using UnityEngine;

public class BasketBallPicker : MonoBehaviourObject
{
	public BasketBallManager basketBallManager;
	public Camera gameCamera;
	public Camera uiCamera;

	private BasketBall m_ball;
	private float m_ballDistance;
	private bool m_isThrew;			// 던져졌는지 여부

	// 드래그 판단 최소 길이
	private float minDragDistance = 0.05f;
	// 잡은 공이 올라갈 수 있는 최대 높이
	private float ball_max_height = 10f;

	// min max force / drag속도에 민감한 부분
	private Vector3 minForce = new Vector3(	2000f,	750f, -280f);
	private Vector3 maxForce = new Vector3(	-2000f,	950f, -330f);

	// Use this for initialization
	void Awake()
	{
		if (gameCamera == null)
			gameCamera = Camera.main;
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		if (BasketBallGameSystem.Instance.IsPlaying)
		{
			// Reset every frame, so IsThrew is true only in the frame of the throw.
			m_isThrew = false;

			// press
			if (InputHelper.IsPressed)
				StartPick(InputHelper.TouchPos);

			UpdatePickObject();
		}
		else
		{	// pause 등의 이유로 게임이 멈췄을 경우
			UnPick();
		}
	}
	
	// 공을 잡는다
	private void StartPick(Vector3 pos)
	{
		if (IsPicking)
			return;

		// 화면 아래쪽 절반에서만 잡을 수 있음
		float y_point = pos.y / Screen.height;
		if (y_point > 0.5f)
			return;

		//	캔버스 위에서 나가는 ray인 지 판단	//
		if (Physics.Raycast(uiCamera.ScreenPointToRay(pos), 10000f,  1 << LayerMask.NameToLayer("GUI")))
			return;

		BasketBall ball = basketBallManager.NextBasketBall;
		if (ball != null)
		{
			m_ball = ball;
			m_ball.CatchBall();
			// This viewport-space length is then used as the screen z depth when the held ball is
			// placed.
			m_ballDistance = Vector3.Distance(Vector3.zero, gameCamera.WorldToViewportPoint(m_ball._position));
		}
	}

	// 공을 던진다.
	private void StopPick()
	{
		// dragLength를 z축 방향으로 정, 다른 축으로도 linear하게 길어 지도록
		Vector3 lastDrag = DragHelper.LastDragVector01;

		// 최소 길이보다 작으면 안됨
		if (Vector3.Distance(lastDrag, Vector3.zero) < minDragDistance) {
			m_ball.UnCatchBall();
			m_ball = null;
			return;
		}

		Vector3 dragForce;
		dragForce = new Vector3();

		// dragForce의 Z는 공에 어느 축으로 가속도를 줄것인지 정하는 파라미터. DragVector01의 X를 받아 계산
		dragForce.z = maxForce.z + lastDrag.x * maxForce.z;

		// Drag y blends the vertical force linearly from 750 at 0 to 950 at 1.
		dragForce.y = (maxForce.y - minForce.y) * lastDrag.y + minForce.y;

		// 비정상적인 드래그 방지
		lastDrag.x = lastDrag.x > 0 ? lastDrag.x * lastDrag.x : -(lastDrag.x * lastDrag.x);
		// 드래그 거리에 따른 X축 계산
		dragForce.x = (maxForce.x - minForce.x) * (lastDrag.x + 0.5f) + minForce.x;

		// drag된 시점부터 공이 날라간다
		m_ball.ThrowBall(dragForce);

		m_ball = null;

		// 던졌음
		m_isThrew = true;
	}

	// 공 잡고 모양 set
	private void UpdatePickObject()
	{
		if (!IsPicking)
			return;

		if (!InputHelper.IsPress)
		{
			StopPick();
			return;
		}

		// 잡은 공 조정
		if (InputHelper.IsPress)
		{
			Vector3 inputPos = InputHelper.TouchPos;
			// 원하는 위치에 object 냅다 세워버림~~!
			Vector3 upPos = new Vector3(inputPos.x, inputPos.y, m_ballDistance);
			upPos = gameCamera.ScreenToWorldPoint(upPos);
			// 잡은 공은 일정 높이 이상 올라가지 않음
			upPos.y = Mathf.Min(upPos.y, ball_max_height);

			m_ball._position = upPos;
		}
	}

	// 잡혀 있는 공 강제로 놔줌
	public void UnPick()
	{
		m_ball = null;
	}

	// 공을 잡고 있는지 여부
	public bool IsPicking
	{
		get {return m_ball != null;}
	}

	// 눌러진 이번 프레임에 공이 날아갔는지 여부
	public bool IsThrew
	{
		get {return m_isThrew;}
	}
}
