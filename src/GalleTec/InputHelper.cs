using UnityEngine;

/// <summary>
/// One pointer for touch and mouse: where it is, whether it is held or went down this frame, the device tilt and the back button.
/// </summary>
public static class InputHelper
{
	/// <summary>
	/// Screen position of the latest touch, or of the mouse.
	/// </summary>
	public static Vector3 TouchPos
	{
		get
		{
			if (Input.touchCount > 0)
				return Input.GetTouch(Input.touchCount - 1).position;
			return Input.mousePosition;
		}
	}

	/// <summary>
	/// Position of the first touch, or of the mouse, as a share of the screen (0..1).
	/// </summary>
	public static Vector3 TouchPos01
	{
		get
		{
			Vector3 pos = (Input.touchCount > 0) ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
			return new Vector3(pos.x / Screen.width, pos.y / Screen.height, pos.z);
		}
	}

	/// <summary>
	/// The screen is touched or the mouse button held.
	/// </summary>
	public static bool IsPress
	{
		get { return Input.touchCount > 0 || Input.GetMouseButton(0); }
	}

	/// <summary>
	/// A touch or mouse press began this frame.
	/// </summary>
	public static bool IsPressed
	{
		get
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
					return true;
			}
			return Input.GetMouseButtonDown(0);
		}
	}

	public static Vector3 tilt
	{
		get { return Input.acceleration; }
	}

	public static bool IsPressedBackButton
	{
		get { return Input.GetKeyDown(KeyCode.Escape); }
	}
}
