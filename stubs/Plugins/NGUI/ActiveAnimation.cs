// Stand-in for NGUI's ActiveAnimation (replacement of the NGUI plug-in, written from the game's callers).
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

/// Plays an Animation's clip forward or backward in unscaled time (so it also runs while the
/// game is paused) and raises onFinished when the clip reaches its end or its start.
public class ActiveAnimation : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	Animation mAnim;
	string mClip;
	Direction mLastDirection = Direction.Toggle;
	readonly Dictionary<AnimationState, float> mTimes = new Dictionary<AnimationState, float>();
	bool mNotify;

	public bool isPlaying
	{
		get
		{
			if (mAnim == null) return false;
			foreach (AnimationState state in Playing())
			{
				float t = mTimes[state];
				if (state.speed < 0f ? t > 0f : t < state.length) return true;
			}
			return false;
		}
	}

	public static ActiveAnimation Play(Animation anim, Direction playDirection)
	{
		return Play(anim, null, playDirection);
	}

	/// Returns null when the animation's object is inactive.
	public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection)
	{
		if (anim == null || !anim.gameObject.activeInHierarchy) return null;
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		aa.onFinished.Clear();
		aa.Play(clipName, playDirection);
		return aa;
	}

	void Play(string clipName, Direction playDirection)
	{
		if (playDirection == Direction.Toggle)
			playDirection = mLastDirection != Direction.Forward ? Direction.Forward : Direction.Reverse;
		if (!string.IsNullOrEmpty(clipName)) mAnim.Play(clipName);
		else mAnim.Play();
		mClip = clipName;
		mTimes.Clear();

		foreach (AnimationState state in mAnim)
		{
			if (!string.IsNullOrEmpty(clipName) && state.name != clipName) continue;
			float t = mLastDirection == Direction.Toggle ? 0f : Mathf.Clamp(state.time, 0f, state.length);
			state.speed = Mathf.Abs(state.speed) * (int)playDirection;
			if (playDirection == Direction.Reverse && t <= 0f) t = state.length;
			else if (playDirection == Direction.Forward && t >= state.length) t = 0f;
			state.enabled = true;
			state.time = t;
			mTimes[state] = t;
		}
		mLastDirection = playDirection;
		mNotify = true;
		enabled = true;
	}

	IEnumerable<AnimationState> Playing()
	{
		foreach (AnimationState state in mAnim)
			if (mTimes.ContainsKey(state)) yield return state;
	}

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		if (mAnim == null || delta == 0f) return;

		foreach (AnimationState state in new List<AnimationState>(Playing()))
		{
			float t = Mathf.Clamp(mTimes[state] + state.speed * delta, 0f, state.length);
			mTimes[state] = t;
			state.enabled = true;
			state.time = t;
		}
		if (isPlaying) return;

		enabled = false;
		if (mNotify)
		{
			mNotify = false;
			EventDelegate.Execute(onFinished);
		}
	}
}
