using UnityEngine;
using System.Collections.Generic;

// Archery Item Class
public class ArcheryItemBox : ItemBoxBase
{
	// 아이템 박스가 맞춰졌을 때 효과
	public ParticleSystem itemBoxEffect = null;
	// 아이템 박스 위치
	public Transform boxPosition = null;

	// 타겟 위치 List
	private List<Vector3> m_points = new List<Vector3>();

	// 화살
	public void OnTriggerEnter( Collider other )
	{
		// Only colliders tagged "ball" count as a hit on the box.
		if (other.CompareTag ("ball"))
		{
			Hit ();
		}
	}

	/// <summary>
	/// 상자가 화살에 의해 맞춰짐
	/// </summary>
	public void Hit()
	{
		// 아이템 효과
		DoItem ();
		// 식판 대기 상태
		Stop ();

		// 상자의 위치
		itemBoxEffect.transform.position = boxPosition.position;
		// 아이템 박스 풀림
		itemBoxEffect.Play ();
	}

	/// <summary>
	/// 식판 작동 상태로 전환
	/// </summary>
	protected override void OnPlay()
	{
		// 식판 on
		_gameObject.SetActive (true);
		// 식판의 위치를 타겟에서 2.5f 만큼 앞에 위치시킴
		_position = m_points[Random.Range(0, m_points.Count)] - Vector3.forward * 2.5f;
	}

	/// <summary>
	/// 식판 대기 상태로 전환
	/// </summary>
	protected override void OnStop()
	{
		// 식판 off
		_gameObject.SetActive (false);
	}

	/// <summary>
	/// 상자 포인트 지정
	/// </summary>
	/// <param name="points">타겟 포인트 위치 배열</param>
	public void SetUp( Vector3[] points )
	{
		// Appends without clearing, so calling SetUp again duplicates the points and weights them
		// more in the random pick.
		for(int i=0; i<points.Length; i++)
		{
			// m_points List 에 points 추가
			m_points.Add(points[i]);
		}
	}
}
