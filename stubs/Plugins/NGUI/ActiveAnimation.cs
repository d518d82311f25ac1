// Stand-in for NGUI's ActiveAnimation (replacement of the NGUI plug-in, written from the game's callers).
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

/// Plays an Animation's clip forward or backward in unscaled time (so it also runs while the
/// game is paused), stopping when the clip reaches its end or its start.
public class ActiveAnimation : MonoBehaviour
{
	Animation mAnim;
	Direction mLastDirection = Direction.Toggle;
	readonly Dictionary<AnimationState, float> mTimes = new Dictionary<AnimationState, float>();
	readonly List<AnimationState> mPlaying = new List<AnimationState>();

	public bool isPlaying
	{
		get
		{
			foreach (AnimationState state in mPlaying)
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
		if (aa.mAnim != anim) aa.mTimes.Clear();
		aa.mAnim = anim;
		aa.Play(clipName, playDirection);
		return aa;
	}

	/// Plays the named clip, or with no name what the Animation plays by default, from where it
	/// was left; a clip already at the end it runs toward starts over from the other end.
	void Play(string clipName, Direction playDirection)
	{
		if (playDirection == Direction.Toggle)
			playDirection = mLastDirection != Direction.Forward ? Direction.Forward : Direction.Reverse;
		bool named = !string.IsNullOrEmpty(clipName);
		if (named) mAnim.Play(clipName);
		else if (!mAnim.isPlaying) mAnim.Play();

		mPlaying.Clear();
		foreach (AnimationState state in mAnim)
		{
			if (named ? state.name != clipName : !state.enabled) continue;
			float t;
			if (!mTimes.TryGetValue(state, out t)) t = 0f;
			state.speed = Mathf.Abs(state.speed) * (int)playDirection;
			if (playDirection == Direction.Reverse && t <= 0f) t = state.length;
			else if (playDirection == Direction.Forward && t >= state.length) t = 0f;
			state.enabled = true;
			state.time = t;
			mTimes[state] = t;
			mPlaying.Add(state);
		}
		mLastDirection = playDirection;
		enabled = true;
	}

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		if (mAnim == null || delta == 0f) return;

		foreach (AnimationState state in mPlaying)
		{
			float t = Mathf.Clamp(mTimes[state] + state.speed * delta, 0f, state.length);
			mTimes[state] = t;
			state.enabled = true;
			state.time = t;
		}
		if (isPlaying) return;

		enabled = false;
	}
}
