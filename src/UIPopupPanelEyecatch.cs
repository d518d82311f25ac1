/*
 * Plays the assigned audio clip each time the popup opens.
 */
using UnityEngine;
using GalleTec;

public class UIPopupPanelEyecatch : UIPopupPanel
{
	public AudioClip inAudioClip;

	protected override void OnIn( bool isFirstCall )
	{
		AudioManager.Instance.PlayAudioClip( inAudioClip );
	}

}
