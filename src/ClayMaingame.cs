/*
 * Game flow for the clay mode. Start links and initializes the game system, and Update runs play
 * logic only in the Play state, where rounds of targets launch on a random timer and pending items
 * are applied. OnPlayGame starts the first round and the item timer. PlayCoin queues coin targets
 * for later spawns.
 */
using UnityEngine;

public class ClayMaingame : GameBase
{
	public ClayTargetManager clayTargetManager;

	float m_fNextRoundTime;

	void Start()
	{
		// 게임 시스템과 연결
		SetGameSystemBase(ClayGameSystem.Instance);
		
		// 게임 초기화
		InitGame();
		
		// 게임 시스템 초기화
		ClayGameSystem.Instance.Init(this);
	}

	void Update()
	{
		if(CurrentGameState == GameState.Ready)
		{
			UpdateReady();
		}
		if(CurrentGameState == GameState.Play)
		{
			UpdatePlay();
		}
	}

	void UpdateReady()
	{
		if(UIPopupPanelManager.IsProcessed)
		{
		}
	}

	void UpdatePlay()
	{
		// m_fNextRoundTime stays 0 until OnPlayGame calls NextRound, so no round launches earlier.
		if(m_fNextRoundTime > 0.0f && m_fNextRoundTime < ClayGameSystem.Instance.CurrentTime)
		{
			NextRound();
		}
		
		// 아이템 처리
		if(itemManager.IsDoItem)
		{
			// Each item is applied and marked done, then the next one is scheduled from the
			// current time.
			DoItem(itemManager.DoItemType);
			itemManager.ItemDone();
			
			itemManager.NextItem(CurrentTime);
		}
		
		if(IsGameOver)
		{
			this.EndGame();
		}
	}
	
	void NextRound()
	{
		clayTargetManager.Play();
		// The next round is scheduled from now plus a delay rolled for the current difficulty. It
		// does not wait for this round's targets to land.
		m_fNextRoundTime = ClayGameSystem.Instance.CurrentTime + ClayGameSystem.Instance.NextRoundDelay;
	}
	
	void DoItem(CommonDefine.ItemType itemType)
	{
		if(itemType == CommonDefine.ItemType.Coin)
		{
			PlayCoin();
		}
		ClayGameSystem.Instance.DoItem(itemType);
	}
	
	protected override void OnReadyGame()
	{
		PlayReadyPopupPanel();
	}
	
	protected override void OnPlayGame()
	{
		itemManager.NextItem(0.0f);
		NextRound();
	}
	
	protected override void OnPauseGame()
	{
	}
	
	protected override void OnResumeGame()
	{
	}
	
	protected override void OnEndGame()
	{
	}
	
	protected override void OnExitGame()
	{
	}

	protected override void OnChangeState(GameState state)
	{
		if(state == GameState.Result)
		{
			PlayFinishPopupPanel();
		}
	}

	public override void PlayCoin()
	{
		// Nine coin targets are spread over later spawns, one per PlayTarget call in
		// ClayTargetManager.
		clayTargetManager.PlayCoin(9);
	}
}
