/*
 * Shows the score and combo popup. Each Play writes the score to every score label and the combo
 * text, or nothing in the overload without a combo, to every combo label. It then restarts the
 * fever-level animation and shows or hides the lucky bonus badge. lastScore carries across calls
 * so that, during max fever, successive gains add up in one figure.
 */
using UnityEngine;

public class SoccerUIScoreCombo : MonoBehaviour
{
    public UILabel[] scoreLabels;
    public UILabel[] comboLabels;
    public AudioClip comboAudioClip = null;
    public string[] feverAnimations = null;

    public GameObject LuckyObj;
    public UISprite spriteLucky;
    public AudioClip audioLucky1, audioLucky2;

    private float lastScore = 0;

    public void Play(int score, int combo, int fever, LuckySystem.LuckyType luckyType)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // During max fever gains are summed; otherwise only the latest gain is shown. Example:
        // gains of 100 then 150 show 100 then 250 in fever, but 100 then 150 outside it.
        if (SoccerGameSystem.Instance.IsMaxFever)
        {
            lastScore += score;
        }
        else
        {
            lastScore = (float)score;
        }

        string scoreString = lastScore.ToString();
        foreach (UILabel item in scoreLabels)
        {
            item.text = scoreString;
        }

        string comboString = ComboText(combo);
        foreach (UILabel item in comboLabels)
        {
            item.text = comboString;
        }

        PlayAnimation(fever);

        PlayLucky(luckyType);

        if (comboAudioClip != null)
        {
            AudioManager.Instance.PlayAudioClip(comboAudioClip);
        }
    }

    public void Play(int score, int fever, LuckySystem.LuckyType luckyType)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (SoccerGameSystem.Instance.IsMaxFever)
        {
            lastScore += score;
        }
        else
        {
            lastScore = (float)score;
        }

        string scoreString = lastScore.ToString();
        foreach (UILabel item in scoreLabels)
        {
            item.text = scoreString;
        }

        // This overload blanks the combo labels and plays no combo sound.
        string comboString = string.Empty;
        foreach (UILabel item in comboLabels)
        {
            item.text = comboString;
        }

        PlayAnimation(fever);

        PlayLucky(luckyType);
    }

    private void PlayAnimation(int fever)
    {
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play(feverAnimations[fever]);
    }


    private string ComboText(int combo)
    {
        return combo.ToString() + " Combo";
    }

    private void PlayLucky(LuckySystem.LuckyType luckyType)
    {
        // The badge shows for any type but None; only TypeA and TypeB set a sprite and play a
        // clip, so any other type keeps the previous sprite.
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
