/*
 * Launches pitches from a fixed pool of child BaseballBall objects. NextRound first rolls a lucky
 * type when the game system allows it. It then takes the next ball in turn and picks pitch
 * settings from elapsed time shifted by difficulty, or from maxFeverBallPitchInfo during max
 * fever. It chooses a random end point inside the strike zone, pitches, and schedules the next
 * ball time. IsNextBallTime compares that schedule with the game system's clock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

public class BaseballBallManager : MonoBehaviour {

    [System.Serializable]
    public class BallPitchInfo
    {
        public float time;
        public float curveDistance;
        public float zoneDistance;
        public float twoCurvePercent;
        public float flyTime;
    }

    public Transform startPosition;
    public Transform endPositionLT;
    public Transform endPositionRB;

    public float firstBallTime = 0.6f;
    /// <summary>
    /// Must be sorted by ascending time, because GetBallPitchInfo scans from the end and takes the
    /// first match.
    /// </summary>
    public BallPitchInfo[] ballPitchInfos;
    public BallPitchInfo maxFeverBallPitchInfo;

    float m_fNextBallTime;

    Queue<BaseballBall> m_qBaseballBalls;

    BaseballBall m_currentBall;



    // Use this for initialization
    void Start () {
        // The pool follows child order, and every ball is hidden until it is pitched.
        BaseballBall[] balls = GetComponentsInChildren<BaseballBall>();
        m_qBaseballBalls = new Queue<BaseballBall>(balls);

        foreach (BaseballBall ball in m_qBaseballBalls)
        {
            ball.SetActive(false);
        }

        m_fNextBallTime = firstBallTime;
    }

    public void NextRound()
    {
        LuckySystem.LuckyType luckyType = LuckySystem.LuckyType.None;

        if(BaseballGameSystem.Instance.IsMakeLucky())
        {
            luckyType = BaseballGameSystem.Instance.MakeLuckyType();
        }

        m_currentBall = GetNextBall();

        BallPitchInfo ballInfo = GetBallPitchInfo();

        float pointDistanceFromCenter;
        Vector3 endPosition = MakeEndPosition(ballInfo.zoneDistance, out pointDistanceFromCenter);

        m_currentBall.Pitch(MakeStartPosition(), endPosition, pointDistanceFromCenter, ballInfo.curveDistance, ballInfo.flyTime, IsTwoCurve(ballInfo.twoCurvePercent), luckyType);

        m_fNextBallTime = GetNextBallTime();

        BaseballGameSystem.Instance.UpdateLuckyCount();
    }

    Vector3 MakeStartPosition()
    {
        return startPosition.position;
    }

    /// <summary>
    /// The zone is the rectangle between the LT and RB markers, and distance scales its half size.
    /// With LT x = -1, RB x = 1 and distance 0.5, x lands within ±0.5 of the centre. The out value
    /// is the signed x offset.
    /// </summary>
    Vector3 MakeEndPosition(float distance, out float distanceFromCenter)
    {
        Vector3 result;
        Vector2 margin = new Vector2((endPositionRB.position.x - endPositionLT.position.x) * 0.5f * distance,
                                    (endPositionLT.position.y - endPositionRB.position.y) * 0.5f * distance);

        var tcenter = (endPositionRB.position - endPositionLT.position) * 0.5f + endPositionLT.position;

        result.x = UnityEngine.Random.Range(-margin.x, margin.x) + tcenter.x;
        result.y = UnityEngine.Random.Range(-margin.y, margin.y) + tcenter.y;
        result.z = tcenter.z;

        distanceFromCenter = result.x - tcenter.x;

        return result;
    }

    bool IsTwoCurve(float twoCurvePercent)
    {
        // The chance of a two-curve pitch follows twoCurvePercent; for example, 0.25 gives about
        // one pitch in four.
        float r = UnityEngine.Random.Range(0.0f, 1.0f);

        if(r < twoCurvePercent)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the latest step whose shifted time has passed, or null if none has. Max fever
    /// overrides the time table.
    /// </summary>
    BallPitchInfo GetBallPitchInfo()
    {
        if(BaseballGameSystem.Instance.IsMaxFever)
        {
            return maxFeverBallPitchInfo;
        }

        float time = BaseballGameSystem.Instance.CurrentTime;

        int count = ballPitchInfos.Length;
        for (int i = count - 1; i >= 0; --i)
        {
            float t = GetDifficultyEventTime(ballPitchInfos[i].time);
            if (t <= time)
            {
                return ballPitchInfos[i];
            }
        }

        return null;
    }

    /// <summary>
    /// During max fever the delay is 0.6 s, but only while more than 0.6 s of fever remains;
    /// otherwise it is 2 s.
    /// </summary>
    float GetNextBallTime()
    {
        if(BaseballGameSystem.Instance.IsMaxFever && BaseballGameSystem.Instance.FeverRemainTime > BaseballDefine.maxFeverBallDelay)
        {
            return BaseballGameSystem.Instance.CurrentTime + BaseballDefine.maxFeverBallDelay;
        }

        return BaseballGameSystem.Instance.CurrentTime + BaseballDefine.defaultBallDelay;
    }

    /// <summary>
    /// Moves the front ball to the back, so balls are reused in turn and never leave the queue.
    /// </summary>
    BaseballBall GetNextBall()
    {
        BaseballBall ball = m_qBaseballBalls.Dequeue();
        m_qBaseballBalls.Enqueue(ball);

        return ball;
    }

    /// <summary>
    /// Difficulty moves every step earlier, with a floor of zero; step time 30 with difficulty 10
    /// starts at 20.
    /// </summary>
    float GetDifficultyEventTime(float time)
    {
        float difficulty = GameSportManager.Instance.GetDifficulty(GameData.Instance.CurrentGame, GameData.Instance.CurrentSportLeague);

        return Mathf.Max(time - difficulty, 0);
    }

    public bool IsNextBallTime
    {
        get { return BaseballGameSystem.Instance.CurrentTime >= m_fNextBallTime; }
    }

    public float NextBallTime
    {
        get { return m_fNextBallTime; }
    }

    public BaseballBall CurrentBall
    {
        get { return m_currentBall; }
    }
}
