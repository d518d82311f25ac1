using UnityEngine;
using System.Collections;

public class AFootballMainGame : SportMainGame
{
    public AFootball aFootball;
    public Transform ballMat;
    public AFootballCamera aFootballCamera;
    public AFootballBackGroundManager aFootballBackGroundManager;
    public AFootballItemBox aFootballItemBox;

    // A ball is on the mat and not yet kicked.
    bool m_isReady = false;
    // The current press started below kickStartLine.
    bool m_isKickTouch = false;
    float m_fNextRoundTime = 0f;

    // Use this for initialization
    void Start ()
    {
        InitGame();

        AFootballGameSystem.Instance.Init(this);
        SetGameSystemBase(AFootballGameSystem.Instance);
    }

    protected override void UpdatePlay()
    {
        UpdateKick();

        // A goal or a miss ends the round; the next ball is placed nextRoundTime later.
        if (m_fNextRoundTime == 0f && (AFootballGameSystem.Instance.IsGoal || AFootballGameSystem.Instance.IsMiss))
        {
            m_fNextRoundTime = CurrentTime + AFootballDefine.nextRoundTime;
        }

        if (m_fNextRoundTime > 0f && m_fNextRoundTime <= CurrentTime)
        {
            StartCoroutine(NextRound());
        }

        UpdateItems();
        UpdateItemBox(aFootballItemBox);
    }

    IEnumerator NextRound()
    {
        m_fNextRoundTime = 0f;
        m_isReady = false;
        AFootballGameSystem.Instance.IsGoal = false;
        AFootballGameSystem.Instance.IsMiss = false;

        aFootballCamera.StopObject();
        aFootballBackGroundManager.StartObject(AFootballGameSystem.Instance.IsMaxFever);

        yield return StartCoroutine(aFootball.StartObject(ballMat));

        aFootballCamera.StartObject(aFootball);
        m_isReady = true;
    }

    // A swipe that starts below kickStartLine (share of the screen height) and ends going up kicks the ball.
    void UpdateKick()
    {
        if (InputHelper.IsPressed)
        {
            m_isKickTouch = InputHelper.TouchPos01.y <= AFootballDefine.kickStartLine;
        }

        if (AFootballDragHelper.IsDraged && m_isReady && m_isKickTouch)
        {
            m_isKickTouch = false;

            Vector3 drag = AFootballDragHelper.LastDragVector01;
            if (drag.y > 0f)
            {
                Kick(drag, AFootballDragHelper.LastDragTime);
            }
        }
    }

    void Kick(Vector3 drag, float dragTime)
    {
        float horizontal = drag.x * AFootballDefine.kickHorizontalScale;
        float vertical = drag.y;
        // A swipe within kickDragLimitTime kicks the full distance to the goal post; a slower one proportionally shorter.
        float distance = AFootballDefine.distanceToGoalPost * Mathf.Clamp01(AFootballDefine.kickDragLimitTime / dragTime);
        // A swipe more sideways than upward strikes the ball off centre.
        bool mistake = Mathf.Abs(drag.x) > drag.y;
        bool fever = AFootballGameSystem.Instance.IsMaxFever;

        Vector3 force = aFootball.BaseRotation * new Vector3(horizontal, vertical, 1f);

        m_isReady = false;
        aFootball.Shot(force, horizontal, vertical, distance, mistake, fever);
        // In max fever the camera stays still rather than following the ball.
        aFootballCamera.PlayObject(!fever);
    }

    protected override void OnPlayGame()
    {
        base.OnPlayGame();

        StartCoroutine(NextRound());
    }
}
