// Stand-in for NGUI's UISlider (replacement of the NGUI plug-in, written from the game's callers).
using System.Collections.Generic;
using UnityEngine;

/// Keeps a value from 0 to 1, shows it as the fill of its foreground sprite or texture and
/// raises onChange whenever it changes.
public class UISlider : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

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
			EventDelegate.Execute(onChange);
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
