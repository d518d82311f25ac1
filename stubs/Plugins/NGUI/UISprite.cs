// Stand-in for NGUI's UISprite (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Keeps the name of the atlas sprite it shows and how much of it is filled.
public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
