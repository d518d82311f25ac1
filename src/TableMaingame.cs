/*
 * Runs a table game session on top of GameBase. Start initialises TableGameSystem with this game,
 * registers it as the game system, then initialises the game and the UI. In the Play state each
 * frame ends the game once IsGameOver holds and applies any pending item before scheduling the
 * next. It also spawns the item box when the item manager says it is time and advances coins and
 * the box with the current game time.
 */
using UnityEngine;

public class TableMaingame : GameBase
{
    public TableBallManager tableBallManager;
    public UIPopupPanel[] uiPopupPanelTutorials;
    public TableItemBox tableItemBox;
    public IngameItemCoins ingameItemCoins;
    public TableUI tableUI;

    private void Start()
    {
        TableGameSystem.Instance.Init(this);
        SetGameSystemBase(TableGameSystem.Instance);

        InitGame();

        tableUI.Init();
    }

    private void Update()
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

    private void UpdateReady()
    {
        if (UIPopupPanelManager.IsProcessed)
        {
        }
    }

    private void UpdatePlay()
    {
        if (IsGameOver)
        {
            EndGame();
        }

        // The item is applied, marked done and the next one scheduled, in that order; ADDCOIN
        // items also start the coin run.
        if (itemManager.IsDoItem)
        {
            DoItem(itemManager.DoItemType);
            itemManager.ItemDone();
            itemManager.NextItem(CurrentTime);
        }

        if (itemManager.IsItemTime(CurrentTime))
        {
            tableItemBox.Play(CurrentTime);
            itemManager.NextItem(CurrentTime);
        }

        ingameItemCoins.UpdateTime(CurrentTime);
        tableItemBox.UpdateTime(CurrentTime);
    }

    private void DoItem(CommonDefine.ItemType itemType)
    {
        if (itemType == CommonDefine.ItemType.ADDCOIN)
        {
            PlayCoin();
        }

        TableGameSystem.Instance.DoItem(itemType);
        if (tableUI != null)
        {
            tableUI.PlayItem(itemType);
        }
    }

    #region Inherteded
    protected override void OnReadyGame()
    {
        PlayReadyPopupPanel();
    }
    protected override void OnPlayGame()
    {
        // Schedules the first item counted from time 0.
        itemManager.NextItem(0);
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
        if (state == GameState.Result)
        {
            PlayFinishPopupPanel();
        }
    }
    #endregion Inherteded


    public override void PlayCoin()
    {
        // Passes a time ten seconds after the current game time.
        ingameItemCoins.Play(CurrentTime + 10f);
    }
}
