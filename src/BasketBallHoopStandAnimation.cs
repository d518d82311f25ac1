using UnityEngine;

public class BasketBallHoopStandAnimation : MonoBehaviour
{
	public Vector3[] animationPositionKeys;
	public Vector3[] animationScaleKeys;
	public float animationTime = 1f;

	private bool m_isPlaying;
	private float m_fStartTime;

	public void PlayAnimation()
	{
		m_fStartTime = BasketBallGameSystem.Instance.CurrentTime;
		m_isPlaying = true;
	}

	public Vector3 CurrentPosition
	{
		get { return GetCurrentValue(animationPositionKeys, Vector3.zero); }
	}

	public Vector3 CurrentScale
	{
		get { return GetCurrentValue(animationScaleKeys, Vector3.one); }
	}

	// get ani value
	private Vector3 GetCurrentValue(Vector3[] keys, Vector3 defaultValue)
	{
		if (!m_isPlaying)
			return defaultValue;

		if (keys == null)
			return defaultValue;

		// 키개수보다 하나가 작아야 "keys.Length - 1"이 keyCount //
		int keyCount = keys.Length - 1;

		if (keyCount < 0)
			return defaultValue;

		// With a single key or a zero duration the value is constant, which also avoids dividing
		// by zero below.
		if (keyCount == 0 || animationTime == 0f)
			return keys[0];

		// 한바퀴 도는 간격
		float currentRotateTime = BasketBallGameSystem.Instance.DurationTime(m_fStartTime) % animationTime;

		// 한바퀴 중에 몇 % 진행되었나가 currentTimePercent
		float currentTimePercent = currentRotateTime / animationTime;

		// animationKey의 몇 번째 부터 percent했는가
		int percentKeyIndex = (int)(keyCount * currentTimePercent);

		// 칸 하나당 값이 어느정도 인지가 timePercentKey
		float timePercentKey = 1f / keyCount;

		// 현재 칸 안에서의 진행도 (0~1)
		float relativeTime = (currentTimePercent - percentKeyIndex * timePercentKey) / timePercentKey;

		// 현재 칸의 두 키 사이를 선형 보간
		return (keys[percentKeyIndex + 1] - keys[percentKeyIndex]) * relativeTime + keys[percentKeyIndex];
	}
}
