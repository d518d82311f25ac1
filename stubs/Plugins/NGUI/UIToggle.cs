// Stand-in for NGUI's UIToggle (replacement of the NGUI plug-in, written from the game's callers).
using System.Collections.Generic;
using UnityEngine;

/// A check box: a click flips it; toggles sharing a group number other than 0 act as one
/// choice, so checking one unchecks the rest and a checked one stays checked when clicked.
public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> s_list = new List<UIToggle>();

	public int group = 0;

	[SerializeField] bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set { Set(value); }
	}

	/// The older name of value.
	public bool isChecked
	{
		get { return value; }
		set { this.value = value; }
	}

	void OnEnable()
	{
		s_list.Add(this);
	}

	void OnDisable()
	{
		s_list.Remove(this);
	}

	public void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && mIsActive) return;
		value = !value;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
		{
			foreach (UIToggle other in s_list.ToArray())
				if (other != this && other.group == group) other.Set(false);
		}
		mIsActive = state;
	}
}
