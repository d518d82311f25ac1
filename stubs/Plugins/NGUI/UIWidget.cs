// Stand-in for NGUI's UIWidget (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Base of the drawn elements: keeps colour, alpha, size, depth and pivot; nothing is drawn.
public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public virtual int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(2, value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	/// Where the pivot sits inside the widget: (0,0) bottom-left to (1,1) top-right.
	internal Vector2 pivotOffset
	{
		get
		{
			switch (mPivot)
			{
				case Pivot.TopLeft: return new Vector2(0f, 1f);
				case Pivot.Top: return new Vector2(0.5f, 1f);
				case Pivot.TopRight: return new Vector2(1f, 1f);
				case Pivot.Left: return new Vector2(0f, 0.5f);
				case Pivot.Right: return new Vector2(1f, 0.5f);
				case Pivot.BottomLeft: return new Vector2(0f, 0f);
				case Pivot.Bottom: return new Vector2(0.5f, 0f);
				case Pivot.BottomRight: return new Vector2(1f, 0f);
				default: return new Vector2(0.5f, 0.5f);
			}
		}
	}

	/// The widget's rectangle around its pivot, in its own transform's space: x, y of the
	/// bottom-left corner, then width and height.
	internal Rect localRect
	{
		get
		{
			Vector2 po = pivotOffset;
			return new Rect(-po.x * width, -po.y * height, width, height);
		}
	}

	/// Nothing is drawn, so a widget only needs to refresh what it works out from its values.
	public virtual void MarkAsChanged()
	{
	}

	public void SetDirty()
	{
		MarkAsChanged();
	}

	/// Puts the widget on whole units with an unscaled transform.
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(scale.x), Mathf.Sign(scale.y), 1f);
	}

	/// Sets the size and moves the widget so its bottom-left corner lands on (x, y) in the parent.
	public void SetRect(float x, float y, float width, float height)
	{
		this.width = Mathf.RoundToInt(width);
		this.height = Mathf.RoundToInt(height);
		Vector2 po = pivotOffset;
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(x + po.x * this.width, y + po.y * this.height, pos.z);
	}
}
