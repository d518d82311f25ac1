/*
 * Runs the dart game loop on top of the shared DartGameSystem. Start initialises the system and
 * the localised labels and keeps the player disabled until OnPlayGame. During play, once the
 * current arrow is flying, a next-round time is scheduled. When that time passes, NextRound
 * advances the player, targets and system, and may offer the item box. Items that itemManager
 * reports are applied through DoItem. The game ends on game over once the arrow has finished
 * processing.
 */
using UnityEngine;

public class DartMaingame : GameBase
{
    public DartPlayer dartPlayer;

    public DartTarget[] dartTargets;

    public DartItemBox dartItemBox;
    public IngameItemCoins ingameItemCoins;

    public DartUI dartUI;

    public UILabel BallonBouns_Label;
    public UILabel TripleScore_Label;
    public UILabel DoubleScore_Lavel;

    private float m_fNextRoundTime;
    /// <summary>
    /// Makes sure the next round is scheduled only once per throw. NextRound clears it.
    /// </summary>
    private bool m_isCurrentDone = false;

    void Start()
    {
        DartGameSystem.Instance.Init(this);
        SetGameSystemBase(DartGameSystem.Instance);

        BallonBouns_Label.text = GalleTec.Localization.GetString("GamePlay", "dart_ballon");
        DoubleScore_Lavel.text = GalleTec.Localization.GetString("GamePlay", "dart_double");
        TripleScore_Label.text = GalleTec.Localization.GetString("GamePlay", "dart_triple");

        dartPlayer.enabled = false;

        InitGame();

        dartUI.Init();
    }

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
        if (UIPopupPanelManager.IsProcessed == true)
        {
        }
    }

    void UpdatePlay()
    {
        if (m_isCurrentDone == false && dartPlayer.CurrentArrow.IsFlying == true)
        {
            // If the arrow starts flying at time 5.0, the next round comes at 6.2, or at 5.1
            // during max fever.
            m_fNextRoundTime = CurrentTime + (DartGameSystem.Instance.IsMaxFever == true ? 0.1f : 1.2f);
            m_isCurrentDone = true;
        }

        // Zero means no round is pending. NextRound sets it back to zero, so it fires only once.
        if (m_fNextRoundTime > 0f && m_fNextRoundTime <= CurrentTime)
        {
            NextRound();
        }

        // Waits for the last arrow to finish processing so its result counts before the game ends.
        if (IsGameOver == true && dartPlayer.CurrentArrow.IsProcess == false)
        {
            EndGame();
        }

        if (itemManager.IsDoItem == true)
        {
            // The item is applied first, then marked done, then the next item time is scheduled
            // from the current time.
            DoItem(itemManager.DoItemType);
            itemManager.ItemDone();

            itemManager.NextItem(CurrentTime);
        }

        ingameItemCoins.UpdateTime(CurrentTime);
        dartItemBox.UpdateTime(CurrentTime);
    }

    void NextRound()
    {
        m_isCurrentDone = false;

        dartPlayer.NextRound();
        foreach (DartTarget target in dartTargets)
        {
            target.NextRound();
        }

        m_fNextRoundTime = 0f;

        DartGameSystem.Instance.NextRound();

        // No item box is offered during max fever.
        if (DartGameSystem.Instance.IsMaxFever == false && itemManager.IsItemTime(CurrentTime) == true)
        {
            dartItemBox.Play(CurrentTime);
        }
    }

    void DoItem(CommonDefine.ItemType itemType)
    {
        if (itemType == CommonDefine.ItemType.Coin)
        {
            PlayCoin();
        }

        DartGameSystem.Instance.DoItem(itemType);

        if (dartUI != null)
        {
            dartUI.PlayItem(itemType);
        }
    }

    protected override void OnReadyGame()
    {
        PlayReadyPopupPanel();

        foreach (DartTarget target in dartTargets)
        {
            target.NextRound();
        }        
    }

    protected override void OnPlayGame()
    {
        dartPlayer.enabled = true;
        // The item schedule starts counting from time zero, and the first round begins right away.
        itemManager.NextItem(0f);

        NextRound();
    }

    protected override void OnPauseGame()
    {
    }

    protected override void OnResumeGame()
    {
        dartPlayer.enabled = true;
    }

    protected override void OnEndGame()
    {
        dartPlayer.enabled = false;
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

    public override void PlayCoin()
    {
        // Passes a time ten seconds after the current time to the coin item.
        ingameItemCoins.Play(CurrentTime + 10f);
    }
}
