/*
 * Drives animation clips from a clock the caller supplies: callers register time windows with
 * AddAnimationEvent and feed the current time through UpdateTime. When no window is active, the
 * first registered window that contains the time is cross-faded in and the start delegate fires.
 * Once the time reaches that window's end, the end delegate fires and the default clip is
 * cross-faded back in. Pausing sets the active clip's speed to zero and makes UpdateTime ignore
 * the time until the timeline is resumed.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationTimeLine : MonoBehaviour
{
	/// <summary>
	/// Delegates receive the event's clip name and the start and end of its window.
	/// </summary>
	public delegate void AnimationDelegate(string animationName, float startTime, float endTime);
	
	class AnimationEvent
	{
		public string	animaionName;
		public float	fStartTime;
		public float	fEndTime;
	};
	
	public		Animation	animationObject;
	public		string		defaultAnimationName;

	public AnimationDelegate animationStartDelegate;
	public AnimationDelegate animationEndDelegate;

	/// <summary>
	/// Windows are kept in the order they were added and are never removed, so when windows overlap
	/// the earliest-added match wins.
	/// </summary>
	List<AnimationEvent>	m_vAnimationEvents = new List<AnimationEvent>();
	
	/// <summary>
	/// Non-null while a window is playing; UpdateTime uses it to choose between checking for the
	/// window's end and searching for a new window.
	/// </summary>
	AnimationEvent			m_currentAnimationEvent = null;
	
	public float blendTime = 0.2f;

	bool			m_isPause;
	
	void Awake()
	{
		if( null == animationObject ) animationObject = GetComponent<Animation>();
	}

	public void SetAnimationStartDelegate(AnimationDelegate _animationStartDelegate)
	{
		animationStartDelegate = _animationStartDelegate;
	}

	public void SetAnimationEndDelegate(AnimationDelegate _animationEndDelegate)
	{
		animationEndDelegate = _animationEndDelegate;
	}

	public void PauseAnimationTimeLine()
	{
		m_isPause = true;

		PauseAnimation();
	}

	public void ResumeAnimationTimeLine()
	{
		m_isPause = false;

		ResumeAnimation();
	}
	
	public void UpdateTime( float currentTime )
	{
		// Time is ignored while paused, so a window whose end passes during the pause ends on the
		// first update after resume.
		if( m_isPause == true ) return;

		if( null != m_currentAnimationEvent )
		{
			UpdateCurrentAnimation( currentTime );
		}
	
		// This is checked again after UpdateCurrentAnimation, so a window that ends on this call
		// can be followed by the next matching window in the same call.
		if( null == m_currentAnimationEvent )
		{
			UpdateAnimationEvent( currentTime );
		}
	}
	
	public void AddAnimationEvent( string animationName, float startTime, float endTime )
	{
		AnimationEvent evt = new AnimationEvent();
		evt.animaionName = animationName;
		evt.fStartTime = startTime;
		evt.fEndTime = endTime;
		
		m_vAnimationEvents.Add(evt);
	}
	
	void UpdateCurrentAnimation( float currentTime )
	{
		if( m_currentAnimationEvent.fEndTime <= currentTime )
		{
			// The end delegate fires before the default clip is cross-faded in, and the current
			// event is cleared so that a new window can be searched for.
			CallAnimationDelegate(animationEndDelegate, m_currentAnimationEvent);

			m_currentAnimationEvent = null;
			
			PlayAnimation(defaultAnimationName);
		}
	}

	void UpdateAnimationEvent( float currentTime )
	{
		if( null != m_currentAnimationEvent ) return;
		
		foreach( AnimationEvent evt in m_vAnimationEvents )
		{
			// Windows are half-open: start 2 and end 5 match times from 2 up to, but not
			// including, 5, which fits the end check in UpdateCurrentAnimation.
			if( evt.fStartTime <= currentTime && currentTime < evt.fEndTime )
			{
				m_currentAnimationEvent = evt;

				CallAnimationDelegate(animationStartDelegate, m_currentAnimationEvent);
				
				PlayAnimation( m_currentAnimationEvent.animaionName );
				
				break;
			}
		}
	}
	
	void PlayAnimation( string animationName )
	{
		if( null != animationObject && false == string.IsNullOrEmpty( animationName ) )
		{
			// CrossFade blends from whatever clip is playing over blendTime seconds; an empty clip
			// name, such as an unset default, is skipped.
			animationObject.CrossFade(animationName, blendTime);
		}
	}

	void PauseAnimation()
	{
		if( null != m_currentAnimationEvent && null != animationObject )
		{
			// Only the current event's clip is frozen, so pausing when no window is active leaves
			// the default clip running.
			AnimationState animation = animationObject[m_currentAnimationEvent.animaionName];

			if( null != animation )
			{
				animation.speed = 0f;
			}
		}
	}

	void ResumeAnimation()
	{
		if( null != m_currentAnimationEvent && null != animationObject )
		{
			AnimationState animation = animationObject[m_currentAnimationEvent.animaionName];
			
			if (null != animation)
			{
				animation.speed = 1f;
			}
		}
	}

	void CallAnimationDelegate(AnimationDelegate animDelegate, AnimationEvent evt)
	{
		if (null != animDelegate)
		{
			animDelegate(evt.animaionName, evt.fStartTime, evt.fEndTime);
		}
	}
}
