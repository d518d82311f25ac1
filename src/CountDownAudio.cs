/*
 * Plays countdown ticks, at most once for each distinct time value passed in.
 */
using UnityEngine;

public class CountDownAudio : MonoBehaviour {

	[System.Serializable]
	public class TimeAudioInfo{
		public AudioClip oneSecondClip;
		public int minimumPlayTime;
	}

	public int minimumPlayTime = 10;

	public AudioClip oneSecondClip;

	public TimeAudioInfo[] timeAudioInfos;

	private	int m_curTime;

	public void UpdateTime(int time){
		if(m_curTime != time){
			// The base clip sounds at or below minimumPlayTime. After it, the first entry in array
			// order whose threshold covers the time adds its own clip. With time 5 and thresholds
			// 3 then 10, the clip at 10 plays.
			if(time <= minimumPlayTime){
				AudioManager.Instance.PlayAudioClip(oneSecondClip);
			}
			
			foreach(TimeAudioInfo timeAudioInfo in timeAudioInfos){
				if(time <= timeAudioInfo.minimumPlayTime){
					AudioManager.Instance.PlayAudioClip(timeAudioInfo.oneSecondClip);
					break;
				}
			}
			
			m_curTime = time;
		}
	}
}
