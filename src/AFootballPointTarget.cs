using UnityEngine;

/// <summary>
/// 골대 안의 점수 과녁: 라운드마다 위치를 바꾸고, 맞으면 높은 점수
/// </summary>
public class AFootballPointTarget : MonoBehaviourObject
{
	public Transform[] positions;		// 과녁이 설 수 있는 자리
	public Transform feverPosition;		// 피버 중의 자리

	public AudioClip hitAudio;

	/// <summary>
	/// 라운드 시작. 피버 상태가 바뀌었으면(isChanged) 피버 자리와 보통 자리 사이를 옮긴다
	/// </summary>
	public void StartObject(bool isChanged, bool isFever)
	{
		SetActive(true);

		if (isFever)
		{
			if (isChanged && feverPosition != null)
			{
				_position = feverPosition.position;
			}
		}
		else if (positions != null && positions.Length > 0)
		{
			_position = positions[Random.Range(0, positions.Length)].position;
		}
	}

	public void StopObject()
	{
		SetActive(false);
	}

	public void Hit(bool isFever, LuckySystem.LuckyType luckyType)
	{
		if (hitAudio != null)
		{
			AudioManager.Instance.PlayAudioClip(hitAudio);
		}

		AFootballGameSystem.Instance.Goal(AFootballDefine.GetScore(AFootballDefine.AreaType.HIGH), true, isFever, luckyType);
	}
}
