/*
 * Shows a score popup. It writes the score into every score label and the combo text, or a blank,
 * into every combo label. It then restarts the fever animation chosen by index and shows the lucky
 * badge, with a sprite and sound for lucky types A and B.
 */
using UnityEngine;

public class GolfUIScoreCombo : MonoBehaviour
{
    #region Object
    public UILabel[] scoreLabels;

    public UILabel[] comboLabels;

    public string[] feverAnimations;
    
    public GameObject LuckyObj;
    public UISprite spriteLucky;
    public AudioClip audioLucky1;
    public AudioClip audioLucky2;
    #endregion

    public void Play(int score, int combo, int fever, LuckySystem.LuckyType luckyType)
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }

        string scoreText = score.ToString();
        foreach (var one in scoreLabels)
        {
            one.text = scoreText;    
        }

        string comboText = ComboText(combo);
        foreach (var one in comboLabels)
        {
            one.text = comboText;    
        }

        PlayAnimation(fever);

        PlayLucky(luckyType);
    }

    /// <summary>
    /// Used when there is no combo: the combo labels are cleared instead of filled.
    /// </summary>
    public void Play(int score, int fever, LuckySystem.LuckyType luckyType)
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }

        string scoreText = score.ToString();
        foreach (var one in scoreLabels)
        {
            one.text = scoreText;
        }

        string comboText = string.Empty;
        foreach (var one in comboLabels)
        {
            one.text = comboText;
        }

        PlayAnimation(fever);

        PlayLucky(luckyType);
    }

	/// <summary>
	/// The animation is stopped first so that replaying the same clip starts over. fever indexes
	/// feverAnimations, so it must lie within that array.
	/// </summary>
	void PlayAnimation (int fever)
	{
		GetComponent<Animation> ().Stop ();
		GetComponent<Animation> ().Play (feverAnimations [fever]);
	}

    string ComboText(int combo)
    {
        return combo.ToString() + " Combo";
    }

    /// <summary>
    /// The badge is visible for any type other than None. Only TypeA and TypeB set its sprite and
    /// play a sound.
    /// </summary>
    void PlayLucky(LuckySystem.LuckyType luckyType)
    {
        LuckyObj.SetActive(LuckySystem.LuckyType.None != luckyType);
        if (luckyType == LuckySystem.LuckyType.TypeA)
        {
            spriteLucky.spriteName = "Ingame_LuckyBonus1";
            AudioManager.Instance.PlayAudioClip(audioLucky1);
        }
        else if (luckyType == LuckySystem.LuckyType.TypeB)
        {
            spriteLucky.spriteName = "Ingame_LuckyBonus2";
            AudioManager.Instance.PlayAudioClip(audioLucky2);
        }
    }
}
