// Stand-in for NGUI's UIAnchor (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Keeps its object on one side or corner of the UI camera's view.
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera = null;
	public Side side = Side.Center;

	void Update()
	{
		if (uiCamera == null) uiCamera = NGUITools.FindInParents<Camera>(gameObject);
		if (uiCamera == null) return;

		Vector3 world = uiCamera.ViewportToWorldPoint(new Vector3(ViewportX, ViewportY, 0f));
		Transform parent = transform.parent;
		Vector3 local = parent != null ? parent.InverseTransformPoint(world) : world;
		Vector3 pos = transform.localPosition;
		if (pos.x != local.x || pos.y != local.y) transform.localPosition = new Vector3(local.x, local.y, pos.z);
	}

	float ViewportX
	{
		get
		{
			if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) return 0f;
			if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) return 1f;
			return 0.5f;
		}
	}

	float ViewportY
	{
		get
		{
			if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) return 0f;
			if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) return 1f;
			return 0.5f;
		}
	}
}
