using UnityEngine;

public class CurlingMainGame : GameBase
{
    public IngameItemCoins ingameItemCoins;

    private void Start()
    {
        CurlingGameSystem.Instance.Init(this);
        SetGameSystemBase(CurlingGameSystem.Instance);

        InitGame();
    }

    private void Update()
    {
        if (CurrentGameState == GameState.Play)
        {
            UpdatePlay();
        }
    }

    private void UpdatePlay()
    {
        if (IsGameOver)
        {
            EndGame();
        }

        // Curling_stone shows the item boxes; a box the stone hits is applied here.
        if (itemManager.IsDoItem)
        {
            DoItem(itemManager.DoItemType);
            itemManager.ItemDone();
            itemManager.NextItem(CurrentTime);
        }

        ingameItemCoins.UpdateTime(CurrentTime);
    }

    private void DoItem(CommonDefine.ItemType itemType)
    {
        if (itemType == CommonDefine.ItemType.Coin)
        {
            PlayCoin();
        }

        CurlingGameSystem.Instance.DoItem(itemType);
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
