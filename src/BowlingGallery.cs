using UnityEngine;

/// <summary>
/// 볼링장 관중: 스트라이크 때 환호 애니메이션
/// </summary>
public class BowlingGallery : MonoBehaviour
{
	public string idleAnimation;
	public string strikeAnimation;

	public void PlayStrike()
	{
		Animation anim = GetComponent<Animation>();

		if (anim == null)
			return;

		anim.Stop();
		anim.Play(strikeAnimation);

		// 환호가 끝나면 다시 대기 동작
		if (!string.IsNullOrEmpty(idleAnimation))
			anim.PlayQueued(idleAnimation);
	}
}
