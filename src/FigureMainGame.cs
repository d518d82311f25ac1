/*
 * Drives one figure round. In the Play state, each frame it ends the game on game over, applies a
 * finished item and schedules the next, and shows the item box when an item is due. It also ticks
 * the coin bonus and item box timers. Start registers the game system with this object before
 * InitGame runs, and the UI is initialised last.
 */
using UnityEngine;

public class FigureMainGame : GameBase
{
	public FigureUI figureUI;
	public FigureItemBox figureItemBox;
	public FigureIngameItemCoins ingameItemCoins;

	private bool m_isTimeOver = false;			// 제한 시간 오버

	private bool m_bIngameCoinPlaying;

#region Initializeation
	void Start()
	{
		FigureGameSystem.Instance.Init(this);
		SetGameSystemBase(FigureGameSystem.Instance);
		
		InitGame();

		figureUI.Init();
	}
#endregion

#region GameState Change
	void Update()
	{
	    if (CurrentGameState == GameState.Ready)
		{
		    UpdateReady();
		}

		if (CurrentGameState == GameState.Play)
		{
		    UpdatePlay();
		}
	}

	void UpdateReady()
	{
		if (UIPopupPanelManager.IsProcessed) return;
	}

	void UpdatePlay()
	{
		if (!m_isTimeOver && IsGameOver)
		{
			m_isTimeOver = true;
		}

		if (IsEndPlay())
		{
			EndGame();
		}

		// A finished item is applied first, then the next one is scheduled from the current time
		// before ItemDone is called.
		if (itemManager.IsDoItem)
		{
			DoItem(itemManager.DoItemType);
			itemManager.NextItem(CurrentTime);
			itemManager.ItemDone();
		}

		if (itemManager.IsItemTime(CurrentTime))
		{
			figureItemBox.Play(CurrentTime);
			itemManager.NextItem(CurrentTime);
		}

		ingameItemCoins.UpdateTime(CurrentTime);
		figureItemBox.UpdateTime(CurrentTime);

		// Only a change from playing to stopped hides the coin display. OnPlayGame reseeds the
		// flag so that no change is seen at round start.
		if (m_bIngameCoinPlaying != ingameItemCoins.is_play())
		{
			m_bIngameCoinPlaying = ingameItemCoins.is_play();
			if (false == m_bIngameCoinPlaying)
			{
				FigureGameSystem.Instance.IngameCoinHide();
			}
		}
	}
#endregion

#region Ending Condition
	private bool IsEndPlay()
	{
		return IsGameOver;
	}

#endregion
	private void DoItem(CommonDefine.ItemType itemType)
	{
		if (itemType == CommonDefine.ItemType.Coin)
		{
			PlayCoin();
		}

		FigureGameSystem.Instance.DoItem(itemType);

		if (figureUI != null)
		{
			figureUI.PlayItem(itemType);
		}
	}
	
#region Overrides
	protected override void OnReadyGame()
	{
		PlayReadyPopupPanel();
		FigureGameSystem.Instance.OnReadyGame();
	}

	protected override void OnPlayGame()
	{
		itemManager.NextItem(0f);

		FigureGameSystem.Instance.OnPlayGame();

		m_bIngameCoinPlaying = ingameItemCoins.is_play();
	}

	protected override void OnPauseGame()
	{
	}

	protected override void OnResumeGame()
	{
		m_isTimeOver = false;
	}

	protected override void OnEndGame()
	{
		FigureGameSystem.Instance.OnEndGame();
	}

	protected override void OnExitGame()
	{
	}

	protected override void OnPlayFinalFever()
	{
		FigureGameSystem.Instance.AddRecycleNotes();

		FigureNoteManager.Instance.OnFever();
	}

	public override void PlayCoin()
	{
		// For example, a bonus started at time 42 stops on the first UpdateTime after 52, unless
		// its hits run out first.
		ingameItemCoins.Play(CurrentTime + 10.0f);
		FigureGameSystem.Instance.PlayCoin();
	}

	protected override void OnChangeState(GameState state)
	{
		switch (state)
		{
		    case GameState.Result:
				PlayFinishPopupPanel();
				break;
		}
	}
	
#endregion

	public void ItemBoxDoItem()
	{
		if (figureItemBox.is_play())
		{
			figureItemBox.Hit();
		}
	}
}
