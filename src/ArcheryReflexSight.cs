using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 아처리 조준 처리
/// </summary>
public class ArcheryReflexSight : MonoBehaviour
{
	/// <summary>
	/// Static, so points from every instance are shared and drawn by each instance's line.
	/// </summary>
	private static List<Vector3> m_points = new List<Vector3>(); // 화살이 쏘여질 위치

	/// <summary>
	/// Must be assigned in the inspector; Awake uses it straight away.
	/// </summary>
	public LineRenderer m_line; // 선 렌더러
	
	/// <summary>
	/// 초기화
	/// </summary>
	void Awake()
	{
		// 선 너비
		m_line.SetWidth(0.01f, 0.01f);
		// 선 색상
		m_line.SetColors(Color.red * 0.75f, Color.red * 0.75f);
		// 점 갯수
		m_line.SetVertexCount(2);
		// 컬러
		m_line.GetComponent<Renderer>().material.SetColor("_Color", Color.red * 0.75f);
	}
	
	/// <summary>
	/// 예측 궤도 포인트 대입
	/// </summary>
	/// <param name="point">예측 궤도 위치</param>
	public void AddPoint(Vector3 point)
	{
		// 예측 경로 추가
		m_points.Add(point);
	}

	/// <summary>
	/// m_line 을 그림
	/// </summary>
	void LateUpdate()
	{
		// 점 제한
		m_line.SetVertexCount( m_points.Count );
		
		// 점들을 설정해줌
		for(int i=0; i<m_points.Count; ++i)
		{
			// Points added during the frame are drawn in the order added.
			m_line.SetPosition(i, m_points[i]);
		}

		// Cleared after drawing, so callers must add the full path again every frame or the line
		// shows nothing.
		m_points.Clear();
	}
}
