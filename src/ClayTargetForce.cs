/*
 * Computes launch data for targets. GetForce picks one configured launch setup and places the
 * start on a line between paired left and right points. It aims toward a point near the middle of
 * a paired end line, scaled by a random force. ClayTargetManager passes the result to
 * ClayTarget.Play.
 */
using UnityEngine;
using System;

public class ClayTargetForce : MonoBehaviour 
{
	// 정규화된 시작좌표, 도착좌표 구하기

	[Serializable] // 직렬화
	public class Info
	{
		/// <summary>
		/// Left and right arrays are paired by index, so each right array needs at least as many
		/// entries as its left one.
		/// </summary>
		public Transform[] startPositionsLeft;
		public Transform[] startPositionsRight;
		public Transform[] endPositionsLeft;
		public Transform[] endPositionsRight;
		
		public float targetMinForce = 900.0f; // 타겟이 목표지점에 도착하기 위한 최소 힘
		public float targetMaxForce = 1400.0f; // 타겟이 목표지점에 도착하기 위한 최대 힘
	}
	
	public Info[] infos;
	
	public void GetForce(float endPositionSize01, out Vector3 startPosition, out Vector3 force)
	{
		int idx = UnityEngine.Random.Range(0, infos.Length);
        startPosition = MakeStartPosition(idx);
		force = MakeForce(endPositionSize01, idx, startPosition);
	}
	
	Vector3 MakeStartPosition(int idx)
	{
		float start = UnityEngine.Random.Range(0.0f, 1.0f);
		int startPoint = UnityEngine.Random.Range(0, infos[idx].startPositionsLeft.Length);
        
		// This is a linear blend: start 0 is the left point, 1 the right point and 0.5 the
		// midpoint.
		Vector3 start3D = (infos[idx].startPositionsRight[startPoint].position - infos[idx].startPositionsLeft[startPoint].position) * start + infos[idx].startPositionsLeft[startPoint].position;
		return start3D;
	}
	
	Vector3 MakeForce(float endPositionSize01, int idx, Vector3 startPosition)
	{
		// Example: a size of 0.4 gives a fraction between 0.3 and 0.7 around the middle, while a
		// size of 1 covers the whole end line.
		float end = UnityEngine.Random.Range(-endPositionSize01 / 2.0f, endPositionSize01 / 2.0f) + 0.5f;
		
		int endPoint = UnityEngine.Random.Range(0, infos[idx].endPositionsLeft.Length);
        
		Vector3 end3D = (infos[idx].endPositionsRight[endPoint].position - infos[idx].endPositionsLeft[endPoint].position) * end + infos[idx].endPositionsLeft[endPoint].position;
        
		Vector3 force3D = end3D - startPosition;
		// Normalizing makes the magnitude come only from the random force, not from the distance.
		force3D = force3D.normalized;
        
		float force = UnityEngine.Random.Range(infos[idx].targetMinForce, infos[idx].targetMaxForce);
		force3D *= force;
        
		return force3D;
	}
}
