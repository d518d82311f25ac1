using UnityEngine;

/// <summary>
/// 스키점프 드래그 입력 (DragHelper) 과 카메라, 플레이어 이동에 쓰는 보간 함수
/// </summary>
public class SkiJumpDragHelper : DragHelper
{
	/// <summary>
	/// 2차 베지어: start 에서 control 쪽으로 휘어 end 에 닿는다 (t 0..1)
	/// </summary>
	public static Vector3 Bezier3(Vector3 start, Vector3 control, Vector3 end, float t)
	{
		return AFootballHelper.Bezier3(start, control, end, t);
	}

	public static float easeInQuint(float start, float end, float value)
	{
		end -= start;

		return end * value * value * value * value * value + start;
	}

	public static float easeOutCubic(float start, float end, float value)
	{
		value--;
		end -= start;

		return end * (value * value * value + 1.0f) + start;
	}

	public static float easeInOutCubic(float start, float end, float value)
	{
		value /= 0.5f;
		end -= start;

		if (value < 1.0f)
			return end * 0.5f * value * value * value + start;

		value -= 2.0f;

		return end * 0.5f * (value * value * value + 2.0f) + start;
	}
}
