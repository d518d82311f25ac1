/*
 * Shows the score on every label through the localized number format, activating the object first
 * if it is hidden.
 */
using UnityEngine;

public class UIIngameScore : MonoBehaviour
{
	public UILabel[] scoreLabels;

	public void Play(int score)
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		string text = GalleTec.Localization.GetString("Original", "Number", score);
		foreach (UILabel uILabel in this.scoreLabels)
		{
			uILabel.text = text;
		}
	}
}
