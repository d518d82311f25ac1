/*
 * Shows the bullet count on every label in timeLabels and rewrites the text only when the count
 * differs from the last one shown.
 */
using UnityEngine;

public class ClayUIBullet : MonoBehaviour
{
    public UILabel[] timeLabels;

    /// <summary>
    /// Set to -1 so the first Play always writes the labels.
    /// </summary>
    private int m_curBullet = -1;

    public void Play(int bullet)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (m_curBullet != bullet)
        {
            string bulletString = bullet.ToString();
            foreach (UILabel timeLabel in timeLabels)
            {
                timeLabel.text = bulletString;
            }
            m_curBullet = bullet;
        }
    }
}
