/*
 * Shows the time as a whole number on every label. Once the time is at or below
 * timeAnimationPlayTime, the animation replays each time the whole-second value changes.
 */
using UnityEngine;

public class UIIngameTime : MonoBehaviour
{
	public UILabel[] timeLabels;

	private float m_fCurTime;

	private int m_iCurTime;

	public int timeAnimationPlayTime = 10;

	public void Play(float time)
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		if (this.m_fCurTime != time)
		{
			UILabel[] labels = this.timeLabels;
			for (int i = 0; i < labels.Length; i++)
			{
				UILabel uILabel = labels[i];
				uILabel.text = this.GetTimeText(time);
			}
			int num = (int)time;
			// With the default of 10, going from 10.2 to 9.9 replays the animation at 9, while
			// going from 15 to 14 does not.
			if (this.m_iCurTime != num && num <= this.timeAnimationPlayTime)
			{
				base.GetComponent<Animation>().Stop();
				base.GetComponent<Animation>().Play();
			}
			this.m_fCurTime = time;
			this.m_iCurTime = num;
		}
	}

	private string GetTimeText(float time)
	{
		return string.Format("{0:0}", (int)time);
	}
}
