// Stand-in for NGUI's UILabel (replacement of the NGUI plug-in, written from the game's callers).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// Keeps its text, font size, effect and gradient colours, and measures the printed text with
/// a plain font model (half a font size for narrow characters, a full one for wide ones).
public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Outline,
	}

	public enum Overflow
	{
		ShrinkContent,
		ResizeFreely,
		ResizeHeight,
	}

	static readonly Regex s_symbol = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|[0-9a-fA-F]{2}|-|/?[bisuc]|/?sub|/?sup|url=[^\]]*|/url)\]");

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Overflow overflowMethod = Overflow.ShrinkContent;

	Vector2 mPrintedSize;
	bool mChanged = true;

	public string text
	{
		get { return mText; }
		set
		{
			string v = value ?? "";
			if (mText == v) return;
			mText = v;
			MarkAsChanged();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			if (mFontSize == value) return;
			mFontSize = Mathf.Max(1, value);
			MarkAsChanged();
		}
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { mGradientBottom = value; }
	}

	/// Size of the text as printed, without the colour and style symbols.
	public Vector2 printedSize
	{
		get
		{
			if (mChanged) ProcessText();
			return mPrintedSize;
		}
	}

	public override int width
	{
		get { return base.width; }
		set { base.width = value; mChanged = true; }
	}

	public override void MarkAsChanged()
	{
		mChanged = true;
		ProcessText();
	}

	/// Lays the text out in lines: wrapped at the width unless the label grows freely, which,
	/// like growing in height, takes on the printed size.
	void ProcessText()
	{
		mChanged = false;
		bool wrap = overflowMethod != Overflow.ResizeFreely;
		float maxWidth = wrap ? base.width : float.MaxValue;
		float widest = 0f;
		int lines = 0;
		foreach (string paragraph in s_symbol.Replace(mText, "").Split('\n'))
		{
			float lineWidth = 0f;
			lines++;
			foreach (char ch in paragraph)
			{
				float w = CharWidth(ch);
				if (lineWidth > 0f && lineWidth + w > maxWidth)
				{
					widest = Mathf.Max(widest, lineWidth);
					lineWidth = 0f;
					lines++;
				}
				lineWidth += w;
			}
			widest = Mathf.Max(widest, lineWidth);
		}
		if (mText.Length == 0) lines = 0;
		mPrintedSize = new Vector2(widest, lines == 0 ? 0f : lines * mFontSize);

		if (overflowMethod == Overflow.ResizeFreely)
		{
			mWidth = Mathf.Max(2, Mathf.CeilToInt(mPrintedSize.x));
			mHeight = Mathf.Max(2, Mathf.CeilToInt(mPrintedSize.y));
		}
		else if (overflowMethod == Overflow.ResizeHeight)
		{
			mHeight = Mathf.Max(2, Mathf.CeilToInt(mPrintedSize.y));
		}
	}

	float CharWidth(char ch)
	{
		return ch < 0x1100 || (ch >= 0xFF61 && ch <= 0xFFDC) ? mFontSize * 0.5f : mFontSize;
	}
}
