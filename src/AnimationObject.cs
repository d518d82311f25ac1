/*
 * Plays an Animation on request, switching the object on first, and can switch the object off once
 * playback ends; on the first PlayAnimation call the clip reference falls back to the inherited
 * _animation.
 */
using UnityEngine;

public class AnimationObject : MonoBehaviourObject
{
	public bool		deactiveWhenAnimationEnd;
	
	public Animation animationObject;
	
	bool			m_isInitAnimation;
	
	void Update()
	{
		if( deactiveWhenAnimationEnd && null != animationObject &&
		    animationObject.isPlaying == false )
		{
			SetActive( false );
		}
	}
	
	public void PlayAnimation()
	{
		if( m_isInitAnimation == false )
		{
			InitAnimation();
		}
		
		if( null != animationObject )
		{
			if( _activeSelf == false )
			{
				SetActive( true );
			}
			
			// Stop rewinds the clip before Play, so each call starts it from the beginning.
			animationObject.Stop();
			animationObject.Play();
		}
	}
	
	void InitAnimation()
	{
		if( null == animationObject )
		{
			animationObject = _animation;
		}

		m_isInitAnimation = true;
	}
}
