using UnityEngine;

public class BowlingMainGame : GameBase
{
    public BowlingBall bowlingBall;
    public BowlingCamera bowlingCamera;
    public BowlingBackground bowlingBackground;
    public Transform[] pins;
    public ItemBoxBase bowlingItemBox;
    public IngameItemCoins ingameItemCoins;

    bool m_isTimeOver = false;

    Vector3[] m_pinPositions;
    Quaternion[] m_pinRotations;

    bool m_isFollowBall = false;
    float m_fNextRoundTime = 0f;

    // Use this for initialization
    void Start ()
    {
        // The pins' standing places, which each round puts them back to.
        m_pinPositions = new Vector3[pins.Length];
        m_pinRotations = new Quaternion[pins.Length];
        for (int i = 0; i < pins.Length; i++)
        {
            m_pinPositions[i] = pins[i].localPosition;
            m_pinRotations[i] = pins[i].localRotation;
        }

        InitGame();

        BowlingGameSystem.Instance.Init(this);
        SetGameSystemBase(BowlingGameSystem.Instance);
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
        if (m_isTimeOver == false && IsGameOver == true)
        {
            m_isTimeOver = true;
        }

        if (IsEndPlay() == true)
            EndGame();

        // BowlingBallCatchArm releases the ball; the camera follows it down the lane.
        if (!m_isFollowBall && bowlingBall.IsStart)
        {
            m_isFollowBall = true;
            bowlingCamera.StartFollowBall();
        }

        // The throw is over: the pins are counted nextRoundTime later, once they have fallen.
        if (m_fNextRoundTime == 0f && bowlingBall.IsProcessed)
        {
            m_fNextRoundTime = CurrentTime + BowlingDefine.nextRoundTime;
            bowlingCamera.StopFollowBall();
        }

        if (m_fNextRoundTime > 0f && m_fNextRoundTime <= CurrentTime)
        {
            BowlingGameSystem.Instance.Roll(CountFallenPins(), bowlingBall.luckyBallType);
            bowlingBackground.NextRound();
            NextRound();
        }

        if (itemManager.IsDoItem == true)
        {
            DoItem(itemManager.DoItemType);

            itemManager.NextItem(CurrentTime);
            itemManager.ItemDone();
        }

        if (itemManager.IsItemTime(CurrentTime) == true)
        {
            bowlingItemBox.Play(CurrentTime);

            itemManager.NextItem(CurrentTime);
        }

        ingameItemCoins.UpdateTime(CurrentTime);
        bowlingItemBox.UpdateTime(CurrentTime);
    }

    bool IsEndPlay()
    {
        return IsGameOver;
    }

    int CountFallenPins()
    {
        int count = 0;
        foreach (Transform pin in pins)
        {
            if (Vector3.Angle(pin.up, Vector3.up) > BowlingDefine.pinFallAngle)
                count++;
        }
        return count;
    }

    void NextRound()
    {
        m_fNextRoundTime = 0f;
        m_isFollowBall = false;

        for (int i = 0; i < pins.Length; i++)
        {
            pins[i].localPosition = m_pinPositions[i];
            pins[i].localRotation = m_pinRotations[i];
        }

        bowlingCamera.Reset();
        StartCoroutine(bowlingBall.Reset());
    }

    void DoItem(CommonDefine.ItemType itemType)
    {
        // Item Coin 
        if(CommonDefine.ItemType.Coin == itemType)
        {
            PlayCoin();
        }

        // Game System Buff
        BowlingGameSystem.Instance.DoItem(itemType);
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
        ingameItemCoins.Play(CurrentTime + 10);
    }
}
