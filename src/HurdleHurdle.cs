using UnityEngine;

/// <summary>
/// 트랙 위의 허들: 자리에 세워지고, 부딪치면 넘어지는 애니메이션
/// </summary>
public class HurdleHurdle : HurdleTrackObject
{
	public HurdleDefine.HurdleType hurdleType = HurdleDefine.HurdleType.Default;

	public Animation hitAnimation;
	public string hitAnimationName;
	public string idleAnimationName;

	/// <summary>
	/// 트랙 기준 pos 에 세운다 (처음 자리에서의 오프셋)
	/// </summary>
	public override void Play(Vector3 pos)
	{
		base.Play(pos);

		if (hitAnimation != null && !string.IsNullOrEmpty(idleAnimationName))
		{
			hitAnimation.Stop();
			hitAnimation.Play(idleAnimationName);
		}
	}

	// 부딪쳤을 때
	public void Hit()
	{
		if (hitAnimation != null && !string.IsNullOrEmpty(hitAnimationName))
		{
			hitAnimation.Stop();
			hitAnimation.Play(hitAnimationName);
		}
	}
}
