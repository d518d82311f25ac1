// Stand-in for NGUI's UIFont (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// A font labels use; a dynamic one is backed by an engine Font.
public class UIFont : MonoBehaviour
{
	[SerializeField] Font mDynamicFont;

	public Font dynamicFont
	{
		get { return mDynamicFont; }
		set { mDynamicFont = value; }
	}

	public bool isDynamic
	{
		get { return mDynamicFont != null; }
	}
}
