// Stand-in for NGUI's TypewriterEffect (replacement of the NGUI plug-in, written from the game's callers).
using System.Text.RegularExpressions;
using UnityEngine;

/// Types its label's text out a character at a time, charsPerSecond in unscaled time; colour
/// and style symbols appear whole.
public class TypewriterEffect : MonoBehaviour
{
	static readonly Regex s_symbol = new Regex(@"\G\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|[0-9a-fA-F]{2}|-|/?[bisuc]|/?sub|/?sup|url=[^\]]*|/url)\]");

	public int charsPerSecond = 20;

	UILabel mLabel;
	string mFullText = "";
	int mOffset = 0;
	float mNextChar = 0f;
	bool mReset = true;
	bool mActive = false;

	/// Starts typing the label's current text again from its first character.
	public void ResetToBeginning()
	{
		mReset = true;
		mActive = true;
		Update();
	}

	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	void Update()
	{
		if (!mActive) return;
		if (mLabel == null) mLabel = GetComponent<UILabel>();
		if (mLabel == null) return;

		if (mReset)
		{
			mReset = false;
			mFullText = mLabel.text;
			mOffset = 0;
			mNextChar = Time.unscaledTime;
		}

		while (mOffset < mFullText.Length && mNextChar <= Time.unscaledTime)
		{
			Match m = s_symbol.Match(mFullText, mOffset);
			if (m.Success) { mOffset += m.Length; continue; }
			mOffset++;
			mNextChar += 1f / Mathf.Max(1, charsPerSecond);
		}
		mLabel.text = mFullText.Substring(0, mOffset);
		if (mOffset >= mFullText.Length) mActive = false;
	}
}
