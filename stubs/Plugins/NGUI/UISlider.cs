// Stand-in for NGUI's UISlider (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Keeps a value from 0 to 1 and shows it as the fill of its foreground sprite or texture.
public class UISlider : MonoBehaviour
{
	public UIWidget foregroundWidget;

	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			ForceUpdate();
		}
	}

	/// The older name of value.
	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}

	public void ForceUpdate()
	{
		UISprite sprite = foregroundWidget as UISprite;
		if (sprite != null) sprite.fillAmount = mValue;
		UITexture tex = foregroundWidget as UITexture;
		if (tex != null) tex.fillAmount = mValue;
	}
}
