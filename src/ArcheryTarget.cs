using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 과녁판: 화살이 꽂힌 위치로 영역과 점수를 정한다
/// </summary>
public class ArcheryTarget : MonoBehaviourObject
{
	public enum ZoneType
	{
		None = 0,
		PerfectGoldZone = 1,
		GoldZone = 2,
		Normal = 3,
	}

	// 과녁 위의 지점 (상자, 코인 위치)
	public class Point
	{
		public Vector3 pos;

		public Point(Vector3 _pos)
		{
			pos = _pos;
		}
	}

	public Transform centerTransform;		// 과녁 중심
	public Transform[] pointTransforms;		// 과녁 위의 지점들

	private List<Point> m_points;

	public List<Point> Points
	{
		get
		{
			if (m_points == null)
			{
				m_points = new List<Point>();

				if (pointTransforms != null)
				{
					foreach (Transform tr in pointTransforms)
					{
						m_points.Add(new Point(tr.position));
					}
				}
			}

			return m_points;
		}
	}

	protected virtual float ScoreRate
	{
		get { return 1.0f; }
	}

	/// <summary>
	/// 화살이 맞았을 때 영역을 계산하여 점수를 넣는다
	/// </summary>
	public ZoneType Hit(ArcheryArrow arrow)
	{
		Vector3 center = (centerTransform != null) ? centerTransform.position : transform.position;
		int area = ArcheryDefine.GetArea(Vector3.Distance(center, arrow._position));

		if (area < 0)
		{
			ArcheryGameSystem.Instance.IsMiss = true;
			return ZoneType.None;
		}

		float score = ArcheryDefine.targetScore[area] * ScoreRate * ArcheryGameSystem.Instance.SportItemEffect;
		ArcheryGameSystem.Instance.Hit(score, arrow.luckyType);

		if (area == 0)
			return ZoneType.PerfectGoldZone;
		if (area == 1)
			return ZoneType.GoldZone;

		return ZoneType.Normal;
	}
}
