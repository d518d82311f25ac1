// Stand-in for NGUI's UIPanel (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Keeps its alpha, depth and clipping region: the region's centre and size (baseClipRegion)
/// and how far the content has been scrolled within it (clipOffset).
public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public bool widgetsAreStatic = false;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// The older name of baseClipRegion.
	public Vector4 clipRange
	{
		get { return baseClipRegion; }
		set { baseClipRegion = value; }
	}

	/// The clipping region as it stands now: base region moved by the offset.
	internal Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
	}

	/// Corners of the clipping region in the panel's own space: bottom-left, top-left, top-right,
	/// bottom-right. A panel that does not clip covers the screen.
	public Vector3[] localCorners
	{
		get
		{
			Vector4 clip = finalClipRegion;
			float w = clip.z > 0f ? clip.z : Screen.width;
			float h = clip.w > 0f ? clip.w : Screen.height;
			float x0 = clip.x - w * 0.5f, y0 = clip.y - h * 0.5f, x1 = x0 + w, y1 = y0 + h;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	/// Has each widget under the panel work out again what it derives from its values.
	public void Refresh()
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.MarkAsChanged();
	}
}
