/*
 * Shows the remaining time on every label. When the value changes and is at or below
 * timeAnimationPlayTime, the component's animation restarts.
 */
using UnityEngine;

public class ClayUITime : MonoBehaviour
{
    public UILabel[] timeLabels;
    public int timeAnimationPlayTime = 10;

    private int m_curTime = 0;

    public void Play(int time)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Labels and the animation are touched only when the value changes, so repeated calls
        // within the same second do nothing.
        if (m_curTime != time)
        {
            string timeString = time.ToString();
            foreach (UILabel timeLabel in timeLabels)
            {
                timeLabel.text = timeString;
            }
            // With the default of 10 the animation restarts at 10, 9, … down to 0, once per
            // change.
            if (time <= timeAnimationPlayTime)
            {
                GetComponent<Animation>().Stop();
                GetComponent<Animation>().Play();
            }

            m_curTime = time;
        }
    }

}
