using UnityEngine;

public class SoccerMainGame : GameBase
{
    public SoccerUI soccerUI;
    public ItemBoxBase soccerItemBox;
    public IngameItemCoins ingameItemCoins;

    private void Start()
    {
        SoccerGameSystem.Instance.Init(this);
        SetGameSystemBase(SoccerGameSystem.Instance);

        InitGame();

        soccerUI.Init();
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

        if (itemManager.IsDoItem)
        {
            DoItem(itemManager.DoItemType);
            itemManager.ItemDone();
            itemManager.NextItem(CurrentTime);
        }

        if (itemManager.IsItemTime(CurrentTime))
        {
            soccerItemBox.Play(CurrentTime);
            itemManager.NextItem(CurrentTime);
        }

        ingameItemCoins.UpdateTime(CurrentTime);
        soccerItemBox.UpdateTime(CurrentTime);
    }

    private void DoItem(CommonDefine.ItemType itemType)
    {
        if (itemType == CommonDefine.ItemType.Coin)
        {
            PlayCoin();
        }

        SoccerGameSystem.Instance.DoItem(itemType);
        soccerUI.PlayItem(itemType);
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
