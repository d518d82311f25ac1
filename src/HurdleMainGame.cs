/*
 * Runs a hurdle game on top of GameBase. Start links the HurdleGameSystem singleton to this game
 * and sets up the base game, then the pool, then the track, which draws its starting objects from
 * the pool, then the UI. During play, each frame ends the game once IsGameOver is set. It also
 * applies any item the item manager reports as collected and asks the track for an item box when
 * the next item time arrives. State hooks show the ready popup, schedule the first item from time
 * zero, and show the finish popup on the Result state.
 */
using UnityEngine;

public class HurdleMainGame : GameBase
{
    public HurdleUI hurdleUI;
    public HurdleTrack hurdleTrack;
    public HurdlePool hurdlePool;

    private bool m_isTimeOver;

	void Start () 
    {
        HurdleGameSystem.Instance.Init(this);

        this.SetGameSystemBase(HurdleGameSystem.Instance);

        this.InitGame();

        // The pool has to be filled before the track's Init, because the track places its first
        // hurdles, balloons, floor pieces and notice with objects taken from the pool.
        this.hurdlePool.Init();
        this.hurdleTrack.Init();

        this.hurdleUI.Init();
	}
	
	void Update () 
    {
        if (this.CurrentGameState == GameState.Ready)
            this.UpdateReady();

        if (this.CurrentGameState == GameState.Play)
            this.UpdatePlay();
	}

    private void UpdateReady()
    {
        if (UIPopupPanelManager.IsProcessed)
        {
        }
    }

    private void UpdatePlay()
    {
        if (!this.m_isTimeOver && this.IsGameOver)
        {
            this.m_isTimeOver = true;
        }
        
        if (this.IsEndPlay())
        {
            this.EndGame();
        }

        // 아이템 획득
        if (this.itemManager.IsDoItem)
        {
            // A coin item also starts a coin run on the track through PlayCoin before the game
            // system and UI handle the item.
            this.DoItem(this.itemManager.DoItemType);

            this.itemManager.NextItem(this.CurrentTime);
            this.itemManager.ItemDone();
        }

        // 아이템 생성
        if (this.itemManager.IsItemTime(this.CurrentTime))
        {
            // The track does not place the box now; it only sets a flag and puts the box on the
            // next hurdle it lays out.
            this.hurdleTrack.PlayItemBox();
            this.itemManager.NextItem(this.CurrentTime);
        }
    }

    private bool IsEndPlay()
    {
        return this.IsGameOver;
    }

    private void DoItem(CommonDefine.ItemType itemType)
    {
        if (itemType == CommonDefine.ItemType.Coin)
            this.PlayCoin();

        HurdleGameSystem.Instance.DoItem(itemType);

        if (this.hurdleUI != null)
            this.hurdleUI.PlayItem(itemType);
    }

    protected override void OnReadyGame()
    {
        this.PlayReadyPopupPanel();
    }

    protected override void OnPlayGame()
    {
        this.itemManager.NextItem(0);
    }

    protected override void OnPauseGame()
    {
    }

    protected override void OnResumeGame()
    {
        this.m_isTimeOver = false;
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
            this.PlayFinishPopupPanel();
        }
    }

    public override void PlayCoin()
    {
        this.hurdleTrack.PlayItemCoin();
    }
}
