/*
 * Shows the remaining time, rewriting the labels only when the value changes and replaying the
 * warning animation on each new value at or below timeAnimationPlayTime, e.g. from 10 down.
 */
using UnityEngine;
using GalleTec;

public class BasketBallUITime : MonoBehaviour
{
	public UILabel[] timeLabels;
    private int m_curTime;

    public int timeAnimationPlayTime = 10;

    public void Play(int time)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (m_curTime != time)
        {
            string temp = time.ToString();
            foreach (var label in timeLabels)
            {
                label.text = temp;
            }

            if (time <= timeAnimationPlayTime)
            {
                GetComponent<Animation>().Stop();
                GetComponent<Animation>().Play();
            }

            m_curTime = time;
        }
    }
}
