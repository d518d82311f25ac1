/*
 * Schedules and launches table balls from a precomputed start, hit and return time and score
 * bonus. When the game time reaches the start time, PlayNextBall launches a pooled or lucky ball
 * and at once computes the following one. Outside max fever each ball starts as the previous one
 * returns, and the hit delay shrinks with hits and grows with misses within the current difficulty
 * stage. In max fever balls come every baxFeverBallDelayTime at a fixed delay, sweeping side to
 * side. Shot and miss counts are compared with last frame's snapshots to detect changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableBallManager : MonoBehaviour
{
    public TableBall[] luckyTableBalls;
    public Transform ballStartPosition;
    public Transform ballEndPositionL;
    public Transform ballEndPositionR;
    public float startBitTime = 1f;
    public float firstBallStartTime = 0.5f;
    public float maxFeverLeftRightTime = 1.5f;
    public float maxFeverHitDelayTime = 0.5f;
    public float baxFeverBallDelayTime = 0.1f;
    public BitTimeInfo[] bitTimeInfos;
    public TableTarget tableTarget;

    [Serializable]
    public class BitTimeInfo
    {
        public float time;
        public float oneHitPlusDelay = -0.01f;
        public float oneMissPlusDelay = 0.1f;
        public float minHitDelay = 0.5f;
        public float maxHitDelay = 1.0f;
        public float defaultScoreHitDelay = 1.0f;
    }

    private float m_fNextBallStartTime;
    private float m_fNextBallHitTime;
    private float m_fNextBallReturnTime;
    private float m_fNextBallScoreBonus;
    private float m_fDelayPlusTime;
    private int m_iShotCount;
    private int m_iMissCount;

    private Queue<TableBall> m_qBalls;

    private float m_fFeverStartTime = 0f;
    private bool m_isTargetPlay = false;

    private void Awake()
    {
        // Fills hit and return times counted from zero; the start time is then replaced by
        // firstBallStartTime. Example: a 1 s delay gives start 0.5 s, hit 1 s, return 2 s.
        MakeNextBallTime();
        m_qBalls = new Queue<TableBall>(GetComponentsInChildren<TableBall>());

        foreach (TableBall ball in m_qBalls)
        {
            ball.SetActive(false);
        }

        foreach (TableBall ball in luckyTableBalls)
        {
            ball.SetActive(false);
        }

        m_fNextBallStartTime = firstBallStartTime;
    }

    private void Update()
    {
        UpdateFeverTime();
        UpdateDelayTime();
        UpdateTableTarget();

        if (m_fNextBallStartTime <= TableGameSystem.Instance.CurrentTime)
        {
            PlayNextBall();
        }

        // Snapshots are taken after UpdateDelayTime, so next frame sees only new shots and misses;
        // several in one frame still count as one step.
        m_iShotCount = TableGameSystem.Instance.ShotCount;
        m_iMissCount = TableGameSystem.Instance.MissCount;
    }

    private void PlayNextBall()
    {
        // Copied first because MakeNextBallTime overwrites these fields with the following ball's
        // values.
        float startTime = m_fNextBallStartTime;
        float hitTime = m_fNextBallHitTime;
        float returnTime = m_fNextBallReturnTime;
        float scoreBonus = m_fNextBallScoreBonus;

        MakeNextBallTime();

        Vector3 ballStartPos;
        Vector3 ballEndPos;

        if (TableGameSystem.Instance.IsMaxFever)
        {
            // The end point oscillates once per maxFeverLeftRightTime. Example: 0.375 s into fever
            // with a 1.5 s period gives pos 0.25, and sin(pi/2)/2 + 0.5 = 1 puts it at the right
            // end.
            float pos = (TableGameSystem.Instance.CurrentTime - m_fFeverStartTime) / maxFeverLeftRightTime;
            pos = Mathf.Sin(Mathf.PI * 2 * pos) / 2f + 0.5f;
            GetNextBallPosition(pos, out ballStartPos, out ballEndPos);
        }
        else
        {
            GetNextBallPosition(out ballStartPos, out ballEndPos);
        }

        bool isMakeLucky = TableGameSystem.Instance.IsMakeLucky();
        if (isMakeLucky)
        {
            UpdateNextLuckyBall(ballStartPos, ballEndPos, startTime, hitTime, returnTime, scoreBonus);
        }
        else
        {
            TableBall ball = m_qBalls.Dequeue();
            ball.Play(ballStartPos, ballEndPos, startTime, hitTime, returnTime, scoreBonus);
            m_qBalls.Enqueue(ball);
        }

        // Lets UpdateTableTarget play the target again for the ball just scheduled.
        m_isTargetPlay = false;
        TableGameSystem.Instance.UpdateLuckyCount();
    }

    private void UpdateFeverTime()
    {
        // Zero doubles as the not-in-fever marker.
        if (m_fFeverStartTime > 0 && !TableGameSystem.Instance.IsMaxFever)
        {
            m_fFeverStartTime = 0;
        }
        else if (m_fFeverStartTime == 0 && TableGameSystem.Instance.IsMaxFever)
        {
            m_fFeverStartTime = TableGameSystem.Instance.CurrentTime;
        }
    }

    private void UpdateDelayTime()
    {
        if (!TableGameSystem.Instance.IsMaxFever)
        {
            BitTimeInfo bitTimeInfo = GetCurrentTimeInfo();
            if (m_iShotCount < TableGameSystem.Instance.ShotCount)
            {
                // The offset stays between minHitDelay - maxHitDelay and 0. With the defaults,
                // each hit adds -0.01 and each miss 0.1, within -0.5 to 0.
                m_fDelayPlusTime = Mathf.Clamp(m_fDelayPlusTime + bitTimeInfo.oneHitPlusDelay, bitTimeInfo.minHitDelay - bitTimeInfo.maxHitDelay, 0f);
            }
            if (m_iMissCount < TableGameSystem.Instance.MissCount)
            {
                m_fDelayPlusTime = Mathf.Clamp(m_fDelayPlusTime + bitTimeInfo.oneMissPlusDelay, bitTimeInfo.minHitDelay - bitTimeInfo.maxHitDelay, 0f);
            }
        }
    }

    private void UpdateTableTarget()
    {
        if (!m_isTargetPlay && tableTarget.GetPlayTime(m_fNextBallStartTime) <= TableGameSystem.Instance.CurrentTime)
        {
            tableTarget.Play();
            m_isTargetPlay = true;
        }
    }

    private void MakeNextBallTime()
    {
        BitTimeInfo bitTimeInfo = GetCurrentTimeInfo();

        float hitDelay;
        if (TableGameSystem.Instance.IsMaxFever)
        {
            m_fNextBallStartTime = TableGameSystem.Instance.CurrentTime + baxFeverBallDelayTime;
            hitDelay = maxFeverHitDelayTime;
        }
        else
        {
            // Each ball starts at the previous ball's return time, and its delay is maxHitDelay
            // plus the offset, e.g. 1.0 - 0.2 = 0.8.
            m_fNextBallStartTime = m_fNextBallReturnTime;
            hitDelay = Mathf.Clamp(bitTimeInfo.maxHitDelay + m_fDelayPlusTime, bitTimeInfo.minHitDelay, bitTimeInfo.maxHitDelay);
        }

        m_fNextBallHitTime = m_fNextBallStartTime + hitDelay;
        m_fNextBallReturnTime = m_fNextBallHitTime + hitDelay;
        // Shorter delays score more: with defaultScoreHitDelay 1, a 0.5 s delay gives 1.5 and a 1
        // s delay gives 1.0.
        m_fNextBallScoreBonus = 2f - (hitDelay / bitTimeInfo.defaultScoreHitDelay);
    }

    private void GetNextBallPosition(out Vector3 startPos, out Vector3 endPos)
    {
        float pos = UnityEngine.Random.Range(0f, 1f);
        GetNextBallPosition(pos, out startPos, out endPos);
    }

    private void GetNextBallPosition(float pos, out Vector3 startPos, out Vector3 endPos)
    {
        startPos = ballStartPosition.position;
        endPos = (ballEndPositionR.position - ballEndPositionL.position) * pos + ballEndPositionL.position;
    }

    private BitTimeInfo GetCurrentTimeInfo()
    {
        float currentTime = TableGameSystem.Instance.CurrentTime;
        // Scans from the last entry back and returns the first whose adjusted time has passed, so
        // entries must be in ascending time order; null if none has. Example: times 0, 30, 60 with
        // difficulty 10 become 0, 20, 50, and at 25 s the 30 entry is used.
        for (int index = bitTimeInfos.Length - 1; index >= 0; --index)
        {
            float eventTime = GetDifficultyEventTime(bitTimeInfos[index].time);
            if (eventTime <= currentTime)
            {
                return bitTimeInfos[index];
            }
        }
        return null;
    }

    private void UpdateNextLuckyBall(Vector3 startPos, Vector3 endPos, float startTime, float hitTime, float returnTime, float scoreBonus)
    {
        bool success = false;
        LuckySystem.LuckyType luckyType = TableGameSystem.Instance.MakeLuckyType();
        foreach (TableBall item in luckyTableBalls)
        {
            if (item.luckyType == luckyType)
            {
                item.Play(startPos, endPos, startTime, hitTime, returnTime, scoreBonus);
                success = true;
                break;
            }
        }

        // With no lucky ball of that type, a pooled ball is used instead.
        if (!success)
        {
            TableBall ball = m_qBalls.Dequeue();
            ball.Play(startPos, endPos, startTime, hitTime, returnTime, scoreBonus);
            m_qBalls.Enqueue(ball);
        }
    }

    private float GetDifficultyEventTime(float time)
    {
        float diff = GameSportManager.Instance.GetDifficulty(GameData.Instance.CurrentGame, GameData.Instance.CurrentSportLeague);
        // A larger difficulty value makes every stage start earlier, but never before time 0.
        return Mathf.Max(time - diff, 0);
    }
}
