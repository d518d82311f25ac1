/*
 * Shows the miss object, restarts its animation from the beginning (the named clip, or the default
 * clip when no name is set) and plays the miss sound if one is assigned.
 */
using UnityEngine;

/// <summary>
/// 야구 미스 표시: 보이게 하고 애니메이션을 처음부터 재생한다
/// </summary>
public class BaseballMiss : MonoBehaviour
{
	public string missAnimation;
	public AudioClip missAudioClip;

	public void startAnima()
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		Animation anim = GetComponent<Animation>();

		if (anim != null)
		{
			anim.Stop();

			if (string.IsNullOrEmpty(missAnimation))
				anim.Play();
			else
				anim.Play(missAnimation);
		}

		if (missAudioClip != null)
		{
			AudioManager.Instance.PlayAudioClip(missAudioClip);
		}
	}
}
