/*
 * Runs one bowling round per throw inside the play update. Start records where each pin stands.
 * The camera follows the ball once it is released. When the ball is processed, a count is
 * scheduled nextRoundTime later. At that time the pins tilted past pinFallAngle are reported to
 * the game system, and pins, camera and ball are reset.
 */
using UnityEngine;

public class BowlingMainGame : SportMainGame
{
    public BowlingBall bowlingBall;
    public BowlingCamera bowlingCamera;
    public BowlingBackground bowlingBackground;
    public Transform[] pins;
    public ItemBoxBase bowlingItemBox;

    Vector3[] m_pinPositions;
    Quaternion[] m_pinRotations;

    bool m_isFollowBall = false;
    /// <summary>
    /// Zero means no count is pending; a positive value is the CurrentTime at which the fallen pins
    /// will be counted.
    /// </summary>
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

    protected override void UpdatePlay()
    {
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

        // For example, a ball processed at CurrentTime 10 with nextRoundTime 3 is counted once
        // CurrentTime reaches 13. This gives the pins time to topple.
        if (m_fNextRoundTime > 0f && m_fNextRoundTime <= CurrentTime)
        {
            BowlingGameSystem.Instance.Roll(CountFallenPins(), bowlingBall.luckyBallType);
            bowlingBackground.NextRound();
            NextRound();
        }

        UpdateItems();
        UpdateItemBox(bowlingItemBox);
    }

    int CountFallenPins()
    {
        int count = 0;
        foreach (Transform pin in pins)
        {
            // A pin counts as fallen once its up axis leans more than pinFallAngle degrees from
            // world up. With an angle of 45, a pin leaning 50 degrees counts even if it has not
            // hit the floor.
            if (Vector3.Angle(pin.up, Vector3.up) > BowlingDefine.pinFallAngle)
                count++;
        }
        return count;
    }

    void NextRound()
    {
        // Clearing both flags lets the next throw schedule its own count and start its own camera
        // follow.
        m_fNextRoundTime = 0f;
        m_isFollowBall = false;

        for (int i = 0; i < pins.Length; i++)
        {
            pins[i].localPosition = m_pinPositions[i];
            pins[i].localRotation = m_pinRotations[i];
        }

        bowlingCamera.Reset();
        // Reset is a coroutine, so the ball may finish resetting over later frames rather than
        // within this call.
        StartCoroutine(bowlingBall.Reset());
    }

    protected override void OnPlayGame()
    {
        base.OnPlayGame();

        // Every new game starts from a fresh round, with pins, camera and ball put back.
        NextRound();
    }
}
