// Stand-in for NGUI's UIScrollView (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Scrolls the widgets under it inside its panel's clipping region: moving the scroll view
/// moves the clip offset the other way, so the region stays where it is and the content slides.
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public Movement movement = Movement.Horizontal;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
		}
	}

	/// Scrolls back so the content's top-left corner meets the clipping region's top-left corner
	/// along the directions the view moves in.
	public void ResetPosition()
	{
		if (panel == null) return;
		Rect content;
		if (!ContentBounds(out content)) return;
		Vector4 clip = panel.finalClipRegion;
		float clipLeft = clip.x - clip.z * 0.5f;
		float clipTop = clip.y + clip.w * 0.5f;
		Vector3 move = Vector3.zero;
		if (canMoveHorizontally) move.x = clipLeft - content.xMin;
		if (canMoveVertically) move.y = clipTop - content.yMax;
		if (move != Vector3.zero) MoveRelative(move);
	}

	/// The rectangle the active widgets under the scroll view cover, in its own space.
	bool ContentBounds(out Rect bounds)
	{
		bool any = false;
		float xMin = 0f, yMin = 0f, xMax = 0f, yMax = 0f;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			Rect r = w.localRect;
			Vector3[] corners = { new Vector3(r.xMin, r.yMin), new Vector3(r.xMax, r.yMax), new Vector3(r.xMin, r.yMax), new Vector3(r.xMax, r.yMin) };
			foreach (Vector3 c in corners)
			{
				Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(c));
				if (!any) { xMin = xMax = p.x; yMin = yMax = p.y; any = true; }
				xMin = Mathf.Min(xMin, p.x);
				xMax = Mathf.Max(xMax, p.x);
				yMin = Mathf.Min(yMin, p.y);
				yMax = Mathf.Max(yMax, p.y);
			}
		}
		bounds = Rect.MinMaxRect(xMin, yMin, xMax, yMax);
		return any;
	}
}
