/*
 * Shows the popup for one score gain. Both Play overloads set the score labels, restart the
 * animation that matches the fever level, and show or hide the lucky badge. The three-argument
 * overload clears the combo labels, and the four-argument one writes the combo count.
 */
using UnityEngine;

public class ClayUIScoreCombo : MonoBehaviour
{
    public UILabel[] scoreLabels;
    public UILabel[] comboLabels;
    /// <summary>
    /// Clip names indexed by fever level.
    /// </summary>
    public string[] feverAnimations;

    public GameObject LuckyObj;
    public UISprite spriteLucky;

    public AudioClip audioLucky1;
    public AudioClip audioLucky2;

    public void Play(int score, int combo, int fever, LuckySystem.LuckyType luckyType)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        string scoreString = score.ToString();
        foreach (UILabel scoreLabel in scoreLabels)
        {
            scoreLabel.text = scoreString;
        }

        string comboString = ComboText(combo);
        foreach (UILabel comboLabel in comboLabels)
        {
            comboLabel.text = comboString;
        }

        PlayAnimation(fever);
        PlayLucky(luckyType);
    }

    public void Play(int score, int fever, LuckySystem.LuckyType luckyType)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        string scoreString = score.ToString();
        foreach (UILabel scoreLabel in scoreLabels)
        {
            scoreLabel.text = scoreString;
        }

        // Blank combo text hides any combo left from the previous popup.
        string comboString = string.Empty;
        foreach (UILabel comboLabel in comboLabels)
        {
            comboLabel.text = comboString;
        }

        PlayAnimation(fever);
        PlayLucky(luckyType);
    }

    private void PlayAnimation(int fever)
    {
        // Stop then Play restarts the clip even while it is still running.
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play(feverAnimations[fever]);
    }

    private string ComboText(int combo)
    {
        // For example, 5 gives "5 Combo".
        return combo.ToString() + " Combo";
    }

    private void PlayLucky(LuckySystem.LuckyType luckyType)
    {
        // The badge shows for any type other than None. Only TypeA and TypeB change the sprite and
        // play a sound, so other types keep the last sprite.
        LuckyObj.SetActive(!(LuckySystem.LuckyType.None == luckyType));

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
