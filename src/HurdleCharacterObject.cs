/*
 * Plays the runner's animations in response to race events. A fever flag swaps in the fever run
 * and jump clips. Every play stops the current clip first, and a missing component or clip name
 * leaves the current animation running.
 */
using UnityEngine;

/// <summary>
/// 허들 주자 모델 (장비 프리팹): 달리기, 점프, 착지, 맞기, 피버 애니메이션
/// </summary>
public class HurdleCharacterObject : MonoBehaviour
{
	public Animation animationObject;

	public string readyAnimation;
	public string runAnimation;
	public string feverRunAnimation;
	public string jumpAnimation;
	public string doubleJumpAnimation;
	public string feverJumpAnimation;
	public string hitAnimation;

	public GameObject feverObject;

	private bool m_isMaxFever;

	void Awake()
	{
		if (animationObject == null)
		{
			// Falls back to the first Animation on this object or its children.
			animationObject = GetComponentInChildren<Animation>();
		}
	}

	public void OnReady()
	{
		SetFeverObject(false);
		Play(readyAnimation);
	}

	public void OnPlay()
	{
		Play(RunAnimation);
	}

	public void OnJump(int jumpCount)
	{
		// Fever overrides the jump count. Outside fever, jumpCount 2 gives the double jump, and 1
		// or less gives the normal jump.
		if (m_isMaxFever)
			Play(feverJumpAnimation);
		else
			Play(jumpCount > 1 ? doubleJumpAnimation : jumpAnimation);
	}

	public void OnLand()
	{
		Play(RunAnimation);
	}

	public void OnHit()
	{
		Play(hitAnimation);
		// The run clip is picked at call time. If fever changes before the hit clip ends, the
		// queued run stays the old variant until the next Play.
		Queue(RunAnimation);
	}

	public void OnStartFever(bool isJumping)
	{
		m_isMaxFever = true;
		SetFeverObject(true);

		// 점프 중이면 착지할 때 달리기가 바뀐다
		if (!isJumping)
			Play(RunAnimation);
	}

	public void OnStopFever(bool isJumping)
	{
		m_isMaxFever = false;
		SetFeverObject(false);

		if (!isJumping)
			Play(RunAnimation);
	}

	private string RunAnimation
	{
		get { return m_isMaxFever ? feverRunAnimation : runAnimation; }
	}

	private void SetFeverObject(bool isActive)
	{
		if (feverObject != null)
			feverObject.SetActive(isActive);
	}

	private void Play(string animationName)
	{
		if (animationObject == null || string.IsNullOrEmpty(animationName))
			return;

		animationObject.Stop();
		animationObject.Play(animationName);
	}

	private void Queue(string animationName)
	{
		if (animationObject == null || string.IsNullOrEmpty(animationName))
			return;

		animationObject.PlayQueued(animationName);
	}
}
