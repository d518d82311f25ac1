using UnityEngine;

/// <summary>
/// 비행 경로 위의 풍선: 플레이어가 라인 위치를 지나면 터지고 점수
/// </summary>
public class SkiJumpBalloon : MonoBehaviourObject
{
	public AudioClip m_PopSound;									// 터지는 소리.

	private float m_LinePosition;									// 라인 좌표.

	public float LinePosition
	{
		get { return m_LinePosition; }
	}

	/// <summary>
	/// 풍선 설정. 이미 쓰는 중이면 false
	/// </summary>
	public bool Setting(Vector3 _Position, float _LinePosition)
	{
		if (_activeSelf == true)
		{
			return false;
		}

		gameObject.SetActive(true);
		m_LinePosition = _LinePosition;
		_position = _Position;

		return true;
	}

	/// <summary>
	/// 플레이어와 부딪쳤을 때.
	/// </summary>
	public void CollisionEvent()
	{
		if (m_PopSound != null)
		{
			AudioManager.Instance.PlayAudioClip(m_PopSound);
		}

		SkiJumpGameSystem.Instance.AddEventScore(SkiJumpDefine.BALLOON_SCORE);
	}
}
