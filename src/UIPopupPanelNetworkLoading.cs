/*
 * A network loading popup panel that holds references to a loading animation and a loop animation.
 */
using UnityEngine;

public class UIPopupPanelNetworkLoading : UIPopupPanel 
{
	public Animation loadingAnimation;
	public Animation loopAnimation;

	private void Start()
	{

	}

	private void PlayLoadingAnimation()
	{
	}

	private void PlayLoopAnimation()
	{
	}

	private void OnFinishedLoopAnimation(ActiveAnimation anim)
	{
		PlayLoopAnimation();
	}
}
