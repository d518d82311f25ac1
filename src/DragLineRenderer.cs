using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 드래그 궤적 선: 누르고 있는 동안 터치 자취를 LineRenderer 로 그린다 (피겨 피버 중)
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class DragLineRenderer : MonoBehaviour
{
	public Camera lineCamera;				// 터치 좌표를 월드 좌표로 바꿀 카메라
	public float depth = 5.0f;				// 카메라 앞 거리
	public int maxPointCount = 20;			// 자취 점 최대 개수
	public float minPointDistance = 0.05f;	// 이보다 가까운 점은 더하지 않는다

	private LineRenderer m_lineRenderer;
	private List<Vector3> m_points = new List<Vector3>();

	void Awake()
	{
		m_lineRenderer = GetComponent<LineRenderer>();
		m_lineRenderer.useWorldSpace = true;
	}

	void OnDisable()
	{
		m_points.Clear();

		if (m_lineRenderer != null)
		{
			m_lineRenderer.positionCount = 0;
		}
	}

	void Update()
	{
		Camera cam = lineCamera != null ? lineCamera : Camera.main;

		if (!InputHelper.IsPress || cam == null)
		{
			if (m_points.Count > 0)
			{
				m_points.Clear();
				m_lineRenderer.positionCount = 0;
			}
			return;
		}

		Vector3 screen = InputHelper.TouchPos;
		screen.z = depth;
		Vector3 point = cam.ScreenToWorldPoint(screen);

		if (m_points.Count == 0 || Vector3.Distance(m_points[m_points.Count - 1], point) >= minPointDistance)
		{
			m_points.Add(point);

			if (m_points.Count > maxPointCount)
			{
				m_points.RemoveAt(0);
			}

			m_lineRenderer.positionCount = m_points.Count;
			m_lineRenderer.SetPositions(m_points.ToArray());
		}
	}
}
