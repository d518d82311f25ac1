/*
 * Floor piece: Play places and shows it, and Stop hides it.
 */
using UnityEngine;

public class HurdleTrackBottom : MonoBehaviourObject
{
	public void Play(Vector3 pos)
	{
		this._localPosition = pos;
		this.SetActive(true);
	}

	public void Stop()
	{
		this.SetActive(false);
	}
}
