/*
 * Declares a coordinate-space choice and the three points of a cubic Bezier move.
 */
using UnityEngine;


public enum CCCoordinate
{
	Local = 0,
	World,
	Transform,
}

public struct ccBezierConfig
{
	public Vector3 endPoint;
	public Vector3 controlPoint_1;
	public Vector3 controlPoint_2;
}
