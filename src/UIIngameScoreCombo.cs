/*
 * Pops up a score on every score label, plays the clip for the fever level and updates the lucky
 * badge. The four-argument Play also writes "N Combo" text and plays the combo sound when one is
 * set. The three-argument Play blanks the combo labels so an earlier combo text does not linger.
 */
using UnityEngine;

public class UIIngameScoreCombo : MonoBehaviour
{
	public UILabel[] scoreLabels;

	public UILabel[] comboLabels;

	public UILabel[] goalinLabels;

	public AudioClip comboAudioClip;

	public string[] feverAnimations;

    public GameObject LuckyObj;
    public UISprite spriteLucky;
    public AudioClip audioLucky1;
    public AudioClip audioLucky2;

	public void Play(int score, int combo, int fever, LuckySystem.LuckyType luckyType)
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		string text = score.ToString();
		foreach (UILabel uILabel in this.scoreLabels)
		{
			uILabel.text = text;
		}
		string text2 = this.ComboText(combo);
		foreach (UILabel uILabel2 in this.comboLabels)
		{
			uILabel2.text = text2;
		}
		this.PlayAnimation(fever);
        PlayLucky(luckyType);
		if (this.comboAudioClip != null)
		{
			AudioManager.Instance.PlayAudioClip(this.comboAudioClip);
		}
	}

	public void Play(int score, int fever, LuckySystem.LuckyType luckyType)
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		string text = score.ToString();
		foreach (UILabel uILabel in this.scoreLabels)
		{
			uILabel.text = text;
		}
		string text2 = string.Empty;
		foreach (UILabel uILabel2 in this.comboLabels)
		{
			uILabel2.text = text2;
		}
		this.PlayAnimation(fever);
        PlayLucky(luckyType);
	}

	private void PlayAnimation(int fever)
	{
		base.GetComponent<Animation>().Stop();
		// The clip is picked directly by fever; stopping first makes a repeated clip restart from
		// its first frame.
		base.GetComponent<Animation>().Play(this.feverAnimations[fever]);
	}

	private string ComboText(int combo)
	{
		return combo.ToString() + " Combo";
	}

    private void PlayLucky(LuckySystem.LuckyType luckyType)
	{
        // None hides the badge. TypeA and TypeB each pick their own sprite and sound, and any
        // other value shows the badge unchanged.
        LuckyObj.SetActive(!(LuckySystem.LuckyType.None == luckyType));

        if (LuckySystem.LuckyType.TypeA == luckyType)
        {
            spriteLucky.spriteName = "Ingame_LuckyBonus1";
            AudioManager.Instance.PlayAudioClip(audioLucky1);
        }
        else if (LuckySystem.LuckyType.TypeB == luckyType)
        {
            spriteLucky.spriteName = "Ingame_LuckyBonus2";
            AudioManager.Instance.PlayAudioClip(audioLucky2);
        }
	}
}
