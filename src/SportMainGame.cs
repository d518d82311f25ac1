using UnityEngine;

/// <summary>
/// What the sport main games American football, bowling, curling and soccer share, after TempMainGame:
/// the play frame, which ends the game once time is up; items and coins; the ready and finish pop-ups; and pause, resume,
/// end and exit, which do nothing more.
/// </summary>
public abstract class SportMainGame : GameBase
{
    public IngameItemCoins ingameItemCoins;

    private void Update()
    {
        if (CurrentGameState == GameState.Play)
        {
            if (IsGameOver)
            {
                EndGame();
            }

            UpdatePlay();
        }
    }

    protected abstract void UpdatePlay();

    // An item taken is applied and the next one drawn; the coins move on.
    protected void UpdateItems()
    {
        if (itemManager.IsDoItem)
        {
            DoItem(itemManager.DoItemType);
            itemManager.ItemDone();
            itemManager.NextItem(CurrentTime);
        }

        ingameItemCoins.UpdateTime(CurrentTime);
    }

    // The next item's box is shown at its time.
    protected void UpdateItemBox(ItemBoxBase itemBox)
    {
        if (itemManager.IsItemTime(CurrentTime))
        {
            itemBox.Play(CurrentTime);
            itemManager.NextItem(CurrentTime);
        }

        itemBox.UpdateTime(CurrentTime);
    }

    protected virtual void DoItem(CommonDefine.ItemType itemType)
    {
        if (itemType == CommonDefine.ItemType.Coin)
        {
            PlayCoin();
        }

        m_gameSystemBase.DoItem(itemType);
    }

    #region Inherited
    protected override void OnReadyGame()
    {
        PlayReadyPopupPanel();
    }
    protected override void OnPlayGame()
    {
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
    #endregion

    public override void PlayCoin()
    {
        ingameItemCoins.Play(CurrentTime + 10f);
    }
}
