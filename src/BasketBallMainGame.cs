using UnityEngine;

public class BasketBallMainGame : GameBase
{
	public BasketBallManager basketBallManager;
	public BasketBallPicker basketBallPicker;
	public BasketBallGameEffect basketBallGameEffect;
	public BasketBallHoopStand basketBallHoopStand;
	public BasketBallUI basketBallUI;
	public BasketBallItemBox basketBallItemBox;
	public IngameItemCoins ingameItemCoins;

	// time over가 되었는지 여부
	private bool m_isTimeOver;
	// 지난 프레임의 피버 남은 시간
	private float m_fFeverRemainTime;

	// 강제로 게임을 끝내야하는 시간
	private float m_forceEndGameTime;
	
	// Use this for initialization
	void Start()
	{
		SetGameSystemBase(BasketBallGameSystem.Instance);
		InitGame();

		BasketBallGameSystem.Instance.Init(this);
		basketBallPicker.SetActive(false);
		
		m_isTimeOver = false;

		basketBallUI.Init();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (basketBallPicker.IsThrew)
		{
			basketBallManager.NextBall();
		}

		if (CurrentGameState == GameState.Ready)
		{
			UpdateReady();
		}
		
		if (CurrentGameState == GameState.Play)
		{
			UpdatePlay();
		}
	}

	// Ready State 일 때 Update
	private void UpdateReady()
	{
		if (UIPopupPanelManager.IsProcessed)
		{
		}
	}

	// Play State 일 때 Update
	private void UpdatePlay()
	{
		// The picker is turned off only once when time runs out; OnResumeGame clears the flag
		// again.
		if (!m_isTimeOver && IsGameOver)
		{
			m_isTimeOver = true;
			basketBallPicker.UnPick();
			basketBallPicker.SetActive(false);
		}

		// 강제로 게임을 끝내는 경우라면
		if (m_forceEndGameTime == 0f && IsGameOver)
			m_forceEndGameTime = TimeHelper.realtimeSinceStartup + 5f;
		else if (m_forceEndGameTime > 0f && !IsGameOver)
			m_forceEndGameTime = 0f;
		
		// 게임이 끝났나 체크
		if (IsEndPlay())
			EndGame();

		//	아이템 처리		//
		if (itemManager.IsDoItem)
		{
			DoItem(itemManager.DoItemType);

			// 기존 아이템 처리가 끝났으면 다음 코인 생성 체크
			itemManager.NextItem(CurrentTime);
			// The next item is scheduled before the current one is marked done.
			itemManager.ItemDone();
		}
		

		if (itemManager.IsItemTime(CurrentTime))
		{
			basketBallItemBox.Play(CurrentTime);
			
			// 다음 코인 생성 체크
			itemManager.NextItem(CurrentTime);
		}

		// fever mode 발동시 이벤트 처리
		if (BasketBallGameSystem.Instance.IsMaxFever && m_fFeverRemainTime > BasketBallGameSystem.Instance.FeverRemainTime)
			basketBallHoopStand.StartFeverEvent();

		m_fFeverRemainTime = BasketBallGameSystem.Instance.FeverRemainTime;

		// update
		ingameItemCoins.UpdateTime(CurrentTime);
		basketBallItemBox.UpdateTime(CurrentTime);
	}

	// 게임이 끝났나 검사
	private bool IsEndPlay()
	{
		return IsGameOver
			&& (basketBallManager.IsAllProcessed
				|| (m_forceEndGameTime > 0f && m_forceEndGameTime <= TimeHelper.realtimeSinceStartup));
	}

	// 아이템 처리
	private void DoItem(CommonDefine.ItemType itemType)
	{
		if (itemType == CommonDefine.ItemType.COIN)
			PlayCoin();

		BasketBallGameSystem.Instance.DoItem(itemType);
	}

	// 레디 상태로 갈 때 호출됨.
	protected override void OnReadyGame()
	{
		PlayReadyPopupPanel();
	}

	// 플레이 상태로 갈 때 호출됨
	protected override void OnPlayGame()
	{
		itemManager.NextItem(0f);

		basketBallPicker.SetActive(true);
	}

	// 일시정지 될 때 호출됨
	protected override void OnPauseGame()
	{
	}

	// 일시정지 끝났을 때 호출됨
	protected override void OnResumeGame()
	{
		// 드로그 피킹 트고
		basketBallPicker.SetActive(true);
		m_isTimeOver = false;
	}

	// 게임 종료될 때 호출됨
	protected override void OnEndGame()
	{
		
	}

	// 게임 끝나고 나갈 때 호출됨.
	protected override void OnExitGame()
	{
		
	}

	protected override void OnChangeState(GameState state)
	{
		if (state == GameState.Result)
		{
			PlayFinishPopupPanel();
		}
	}

	public override void PlayCoin()
	{
		// Coins are played with a time of 10 seconds from now.
		ingameItemCoins.Play(CurrentTime + 10f);
	}
}
