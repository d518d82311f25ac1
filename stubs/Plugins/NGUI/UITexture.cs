// Stand-in for NGUI's UITexture (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Keeps the texture it shows, its shader and how much of it is filled.
public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;
	[SerializeField] float mFillAmount = 1f;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Shader shader
	{
		get { return mShader; }
		set { mShader = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	/// Takes on the texture's own size.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture == null) return;
		width = mTexture.width;
		height = mTexture.height;
	}
}
