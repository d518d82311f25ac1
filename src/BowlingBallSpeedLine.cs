/*
 * Shows speed lines while the ball is in process. Awake gathers and hides the child objects. When
 * a throw starts, a number of them set by speed is enabled. Each frame drops lines from the live
 * queue when the speed calls for fewer. When the throw ends, all of them are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class BowlingBallSpeedLine : MonoBehaviourObject
{
    public BowlingBall bowlingBall;

    private List<GameObject> m_lines = new List<GameObject>();

    private Queue<GameObject> m_qLiveLines = new Queue<GameObject>();

    private bool m_isLastBallInProcess = false;

    public float updateDelay = 0.2f;

    public float minSpeed = 5.0f;
    public float maxSpeed = 15.0f;

	void Awake()
	{
        int count = _transform.childCount;
        for (int i = 0; i < count; ++i)
        {
            m_lines.Add(_transform.GetChild(i).gameObject);
            _transform.GetChild(i).gameObject.SetActive(false);
        }

		// Starting from the current state keeps the first Update from seeing a false transition.
		m_isLastBallInProcess = bowlingBall.IsInProcess;
    }

	void Update()
	{
        if(m_isLastBallInProcess != bowlingBall.IsInProcess)
        {
            if(bowlingBall.IsInProcess)
            {
                StartLine();
            }
            else
            {
                StopLine();
            }
        }

        if(bowlingBall.IsInProcess)
        {
            UpdateLine();
        }

        m_isLastBallInProcess = bowlingBall.IsInProcess;
    }

    void UpdateLine()
    {
        int liveLineCount = m_qLiveLines.Count;
        int targetLineCount = GetLineCount(bowlingBall.Speed);
        if (liveLineCount > targetLineCount)
        {
            // The bound uses counts taken before dequeuing, so exactly the surplus is removed,
            // oldest first.
            for (int i = 0; i < liveLineCount - targetLineCount; ++i)
            {
                GameObject line = m_qLiveLines.Dequeue();
                line.SetActive(false);
            }
        }
    }

    int GetLineCount(float speed)
    {
        // With 5 and 15 and ten children, speed 12 gives 0.7 and 7 lines; 5 or less gives none, 15
        // or more all ten.
        float percent = Mathf.Clamp01((speed - minSpeed) / (maxSpeed - minSpeed));
        return (int)(m_lines.Count * percent);
    }
    void StartLine()
    {
        int lineCount = GetLineCount(bowlingBall.Speed);

        for(int i = 0; i < lineCount; ++i)
        {
            m_lines[i].SetActive(true);

            m_qLiveLines.Enqueue(m_lines[i]);
        }
    }

    void StopLine()
    {
        foreach(var line in m_qLiveLines)
        {
            line.SetActive(false);
        }

        m_qLiveLines.Clear();
    }
}
