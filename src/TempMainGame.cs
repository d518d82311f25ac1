/*
 * Runs a simple game loop on GameBase, handling only the Ready and Play states each frame. During
 * play it ends the game on game over, applies a pending item and schedules the next, shows the
 * item box when item time comes, and advances the coin and box timers. Entering the Result state
 * shows the finish popup.
 */
using UnityEngine;

public class TempMainGame : GameBase
{
    public TempUI tempUI;
    public TempItemBox tempItemBox;
    public IngameItemCoins ingameItemCoins;

    bool m_isTimeOver = false;

    // Use this for initialization
    void Start ()
    {
        // InitGame runs before TempGameSystem is initialised and registered as the game system.
        InitGame();

        TempGameSystem.Instance.Init(this);
        SetGameSystemBase(TempGameSystem.Instance);
    }

    // Update is called once per frame
    void Update ()
    {
        if (CurrentGameState == GameState.Ready)
            UpdateReady();

        if (CurrentGameState == GameState.Play)
            UpdatePlay();
    }

    void UpdateReady()
    {
        if (UIPopupPanelManager.IsProcessed == true)
        {
        }
    }

    void UpdatePlay()
    {
        // Records the first game-over frame; OnResumeGame clears it.
        if (m_isTimeOver == false && IsGameOver == true)
        {
            m_isTimeOver = true;
        }

        if (IsEndPlay() == true)
            EndGame();


        // A triggered item is applied first, then the next item is scheduled from the current time
        // and the pending flag is cleared.
        if (itemManager.IsDoItem == true)
        {
            DoItem(itemManager.DoItemType);

            itemManager.NextItem(CurrentTime);
            itemManager.ItemDone();
        }

        if (itemManager.IsItemTime(CurrentTime) == true)
        {            
            tempItemBox.Play(CurrentTime);
          

            itemManager.NextItem(CurrentTime);
        }

        ingameItemCoins.UpdateTime(CurrentTime);
        tempItemBox.UpdateTime(CurrentTime);


    }

    bool IsEndPlay()
    {
        return IsGameOver;
    }

    void DoItem(CommonDefine.ItemType itemType)
    {
        // Item Coin 
        if(CommonDefine.ItemType.Coin == itemType)
        {
            PlayCoin();
        }

        // Game System Buff
        TempGameSystem.Instance.DoItem(itemType);

        // UI Tournament Buff
        if (null != tempUI)
        {
            tempUI.PlayItem(itemType);
        }
    }

    protected override void OnReadyGame()
    {
        PlayReadyPopupPanel();
    }

    protected override void OnPlayGame()
    {
        // Schedules the first item from time 0.
        itemManager.NextItem(0.0f);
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
        
    }

    protected override void OnExitGame()
    {

    }

    protected override void OnChangeState(GameState state)
    {
        if (GameState.Result == state)
        {
            PlayFinishPopupPanel();
        }
    }

    public override void PlayCoin()
    {
        // Coins play at CurrentTime plus 10, in the same units as CurrentTime.
        ingameItemCoins.Play(CurrentTime + 10);
    }
}
