// Stand-in for NGUI's UIInput (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Keeps the text typed in and shows it on its label.
public class UIInput : MonoBehaviour
{
	public UILabel label;

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}
}
