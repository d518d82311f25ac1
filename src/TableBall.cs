/*
 * Moves one table ball along a scripted two-bounce arc and reports the outcome. Play stores a
 * serve's timing and calls Shot, which splits the flight into two timed MovePointSet segments.
 * Each frame Update places the ball from the game time and sweeps a ray from its previous position
 * to catch item boxes and coins. A ball not returned within TableDefine's out window after its hit
 * time stops and reports a miss. Return reuses Shot to fly the ball back to its launch point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TableBall : MonoBehaviourObject
{
    public AudioClip playAudioClip;
    public AudioClip feverPlayAudioClip;
    public AudioClip returnAudioClip;
    public AudioClip bounceAudioClip;

    public float defaultMaxHeight = 1.5f;
    public float feverScale = 1.5f;
    public LuckySystem.LuckyType luckyType = LuckySystem.LuckyType.None;

    private bool m_isPlay;
    private bool m_isReturn;

    private Vector3 m_startPos;
    private Vector3 m_endPos;
    private Vector3 m_lastPos;
    private float m_fStartTime;
    private float m_fHitTime;
    private float m_fReturnTime;
    private float m_fScoreBonus;

    private float m_fBallStartTime;
    private float m_fBallEndTime;
    private Queue<MovePointSet> m_qMovePointSet = new Queue<MovePointSet>();

    private bool m_isMaxFever;
    private float m_awakeScale;
    private SphereCollider m_sphereCollider;

    private void Awake()
    {
        m_sphereCollider = GetComponent<SphereCollider>();
        // The inspector radius is saved so UpdateFever can restore it when fever ends.
        m_awakeScale = m_sphereCollider.radius;
    }

    private void Update()
    {
        UpdateFever();
        if (m_isPlay)
        {
            UpdatePosition();
        }
    }

    public void Play(Vector3 startPos, Vector3 endPos, float startTime, float hitTime, float returnTime, float scoreBonus)
    {
        SetActive(true);
        m_isPlay = true;
        m_isReturn = false;
        m_fStartTime = startTime;
        m_fHitTime = hitTime;
        m_fReturnTime = returnTime;
        m_fScoreBonus = scoreBonus;

        Shot(startPos, endPos, m_fStartTime, m_fHitTime);
        AudioManager.Instance.PlayAudioClip(playAudioClip);
        if (TableGameSystem.Instance.IsMaxFever)
        {
            AudioManager.Instance.PlayAudioClip(feverPlayAudioClip);
        }
    }

    public void Return()
    {
        m_isReturn = true;
        // Arguments are read before Shot overwrites m_startPos, so the ball flies from where it is
        // back to its original launch point, arriving at the return time.
        Shot(_position, m_startPos, TableGameSystem.Instance.CurrentTime, m_fReturnTime);

        AudioManager.Instance.PlayAudioClip(returnAudioClip);
    }

    public void Stop()
    {
        SetActive(false);
        m_isPlay = false;
    }

    public void Shot(Vector3 startPos, Vector3 endPos, float ballStartTime, float ballEndTime)
    {
        m_lastPos = m_startPos = startPos;
        m_endPos = endPos;
        m_fBallStartTime = ballStartTime;
        m_fBallEndTime = ballEndTime;

        // Both halves take half the flight time. The first covers sin(pi/4), about 0.71 of the
        // distance, and the second covers the rest; each arc peaks at defaultMaxHeight times the
        // flight time. Example: a 1 s flight with height 1.5 gives 0 to 0.5 s covering 0 to 0.71
        // and 0.5 to 1 s covering 0.71 to 1, each 1.5 high.
        float reTime = m_fBallEndTime - m_fBallStartTime;
        float halfTime = reTime * 0.5f;
        m_qMovePointSet.Clear();
        for (int i = 0; i < 2; i++)
        {
            m_qMovePointSet.Enqueue(
                new MovePointSet(
                    m_fBallStartTime + (halfTime * i),
                    m_fBallStartTime + (halfTime * (i + 1)),
                    Mathf.Sin((Mathf.PI * 0.5f) * (i / 2f)),
                    Mathf.Sin((Mathf.PI * 0.5f) * ((i + 1) / 2f)),
                    defaultMaxHeight * (reTime / 1f)
                )
            );
        }
    }

    private void UpdateFever()
    {
        // Acts only when the fever state changes; feverScale is assigned as the radius itself, not
        // as a multiplier.
        if (m_isMaxFever && !TableGameSystem.Instance.IsMaxFever)
        {
            m_sphereCollider.radius = m_awakeScale;
        }
        else if (!m_isMaxFever && TableGameSystem.Instance.IsMaxFever)
        {
            m_sphereCollider.radius = feverScale;
        }
        m_isMaxFever = TableGameSystem.Instance.IsMaxFever;
    }

    /// <summary>
    /// True once Return has been called for the current flight.
    /// </summary>
    public bool IsHit
    {
        get
        {
            return m_isReturn;
        }
    }

    public float HitTime
    {
        get
        {
            return m_fHitTime;
        }
    }

    public float ScoreBonus
    {
        get
        {
            return m_fScoreBonus;
        }
    }

    private void UpdatePosition()
    {
        MovePointSet movePointSet = m_qMovePointSet.Peek();
        // The last segment is never dequeued, so after its end time the ball keeps extending along
        // the same line until a stop check below fires.
        if (m_qMovePointSet.Count > 1
            && movePointSet.IsOverTime(TableGameSystem.Instance.CurrentTime))
        {
            AudioManager.Instance.PlayAudioClip(bounceAudioClip);

            m_qMovePointSet.Dequeue();
            movePointSet = m_qMovePointSet.Peek();
        }

        float position;
        float height;
        movePointSet.GetCurrentInfo(TableGameSystem.Instance.CurrentTime, out position, out height);

        Vector3 newPos = (m_endPos - m_startPos) * position + m_startPos;
        newPos.y += height;
        _position = newPos;

        // Sweeps the whole path moved this frame, so items the ball passes between two frames are
        // still hit.
        float sf = Vector3.Distance(_position, m_lastPos);
        Ray ray = new Ray(m_lastPos, _position - m_lastPos);
        RaycastHit[] hits = Physics.RaycastAll(ray, sf);
        foreach (RaycastHit item in hits)
        {
            if (item.rigidbody != null && item.rigidbody.CompareTag("item"))
            {
                TableItemBox tableItemBox = item.rigidbody.GetComponent<TableItemBox>();
                tableItemBox.Hit();
            }
            else if (item.collider != null && item.collider.CompareTag("item_coin"))
            {
                IngameItemCoin ingameItemCoin = item.collider.GetComponent<IngameItemCoin>();
                ingameItemCoin.Hit();
            }
        }

        // A ball not returned more than ballOutTime after its hit time is a miss. Example: a hit
        // time of 2.0 s stops it at any time past 2.3 s.
        if (!m_isReturn && TableDefine.IsOut(TableGameSystem.Instance.CurrentTime - m_fHitTime))
        {
            Stop();
            TableGameSystem.Instance.Miss();
        }
        else if (m_isReturn && m_fReturnTime <= TableGameSystem.Instance.CurrentTime)
        {
            Stop();
        }

        m_lastPos = _position;
    }

    private class MovePointSet
    {
        private float m_fStartTime;
        private float m_fEndTime;
        private float m_fStartPosition;
        private float m_fEndPosition;
        private float m_fMaxHeight;

        public MovePointSet(float startTime, float endTime, float startPosition, float endPosition, float maxHeight)
        {
            m_fStartTime = startTime;
            m_fEndTime = endTime;
            m_fStartPosition = startPosition;
            m_fEndPosition = endPosition;
            m_fMaxHeight = maxHeight;
        }

        /// <summary>
        /// progress is 0 at the segment start and 1 at its end; height follows half a sine wave, 0
        /// at both ends and maxHeight in the middle.
        /// </summary>
        public void GetCurrentInfo(float time, out float position, out float height)
        {
            float progress = (time - m_fStartTime) / (m_fEndTime - m_fStartTime);
            position = (m_fEndPosition - m_fStartPosition) * progress + m_fStartPosition;
            height = m_fMaxHeight * Mathf.Sin(Mathf.PI * progress);
        }

        public bool IsOverTime(float time)
        {
            return m_fEndTime < time;
        }
    }
}
