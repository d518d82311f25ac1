/*
 * Runs the ski jump match on top of GameBase. Start initialises the game system singleton with
 * this object, registers it with the base class, then initialises the game and UI, and Update
 * dispatches by state. During Play it sets the time-over flag, ends a pending fever round, and
 * ends the game once the system reports EndInGame. It also drives the item schedule: items that
 * come due open the item box, and chosen items are applied through DoItem. State hooks show the
 * ready and finish popups.
 */
using UnityEngine;

public class SkiJumpMainGame : GameBase
{
    public SkiJumpUI skiJumpUI;

    public SkiJumpItemBox m_ItemBox;


    private void Start()
    {
        SkiJumpGameSystem.Instance.Init(this);
        SetGameSystemBase(SkiJumpGameSystem.Instance);

        InitGame();
        skiJumpUI.Init();

        // 60 FPS
        if (Application.targetFrameRate != 60) Application.targetFrameRate = 60;
    }

    private void Update()
    {
        switch (this.CurrentGameState)
        {
            case GameState.Ready:
                UpdateReady();
                break;
            case GameState.Play:
                UpdatePlay();
                break;
        }
    }

    private void UpdateReady()
    {
        if (UIPopupPanelManager.IsProcessed)
        {
        }
    }


    /// <summary>Play中の処理</summary>
    private void UpdatePlay()
    {
        //time over!!
        if (this.RemainTime <= 0f && IsGameOver)
        {
            // Time-over requires both no remaining time and the base's game-over flag. In the
            // other branch EndInGame is cleared first, so the end check below sees only what
            // EndRound may set.
            SkiJumpGameSystem.Instance.IsTimeOver = true;
        }
        else
        {
            SkiJumpGameSystem.Instance.IsTimeOver = false;
            SkiJumpGameSystem.Instance.EndInGame = false;

            if (SkiJumpGameSystem.Instance.LastFever)
            {
                // The flag is cleared first so that EndRound runs once for each time LastFever is
                // set.
                SkiJumpGameSystem.Instance.LastFever = false;
                SkiJumpGameSystem.Instance.EndRound();
            }
        }

        //ゲーム終了
        if (SkiJumpGameSystem.Instance.EndInGame)
        {
            SkiJumpGameSystem.Instance.Reset();
            EndGame();
        }

        if (itemManager != null)
        {
            // When an item has been picked, it is applied, the next one is scheduled from the
            // current time, and the pending flag is cleared.
            if (itemManager.IsDoItem)
            {
                DoItem(itemManager.DoItemType);
                itemManager.NextItem(CurrentTime);
                itemManager.ItemDone();
            }

            // When an item comes due, the next one is scheduled and the UI is asked to show the
            // item box.
            if (itemManager.IsItemTime(CurrentTime))
            {
                itemManager.NextItem(CurrentTime);
                SkiJumpGameSystem.Instance.ShowItemBox = true;
            }
        }
    }

    private bool IsEndPlay()
    {
        return this.IsGameOver;
    }

    #region ItemFuncs
    private void DoItem(CommonDefine.ItemType itemType)
    {
        if (itemType == CommonDefine.ItemType.COIN)
        {
            // Coins additionally set ShowCoin before the system applies the item.
            PlayCoin();
        }
        SkiJumpGameSystem.Instance.DoItem(itemType);
        if (skiJumpUI != null)
        {
            skiJumpUI.PlayItem(itemType);
        }
    }

    #endregion

    #region "GameBaseのイベント実装"

    /// <summary>Ready時の処理</summary>
    protected override void OnReadyGame()
    {
        PlayReadyPopupPanel();
    }

    /// <summary>Play時の処理</summary>
    protected override void OnPlayGame()
    {
        // Schedules the first item counting from time zero when play begins.
        itemManager.NextItem(0);
    }

    /// <summary>Game中断時の処理</summary>
    protected override void OnPauseGame()
    {
    }

    /// <summary>Game再会時の処理</summary>
    protected override void OnResumeGame()
    {
        // Resuming clears any time-over flag left from before the pause.
        SkiJumpGameSystem.Instance.IsTimeOver = false;
    }

    /// <summary>Gameの終了処理</summary>
    protected override void OnEndGame()
    {
    }

    /// <summary>ゲーム終了時の処理</summary>
    protected override void OnExitGame()
    {
    }

    /// <summary>State変更時の処理</summary>
    protected override void OnChangeState(GameState state)
    {
        switch (state)
        {
            case GameState.Result:
                PlayFinishPopupPanel();
                break;
        }
    }

    public override void PlayCoin()
    {
        SkiJumpGameSystem.Instance.ShowCoin = true;
    }

    #endregion

}
