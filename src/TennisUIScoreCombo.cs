/*
 * Shows the score popup: score text, combo text, an animation picked by fever level, and an
 * optional lucky badge with its sound. The two Play overloads share this flow. The shorter one
 * clears the combo labels instead of writing a count. Activating the object first makes sure the
 * labels and animation run even if the popup was hidden.
 */
using UnityEngine;

public class TennisUIScoreCombo : MonoBehaviour
{
    /// <summary>
    /// スコア用のテキスト
    /// </summary>
    public UILabel[] scoreLabels;
    /// <summary>
    /// コンボ用のテキスト
    /// </summary>
    public UILabel[] comboLabels;
    /// <summary>
    /// Feverラベルのアニメーション。index 0は通常時のアニメーション。
    /// </summary>
    public string[] feverAnimations;

    public GameObject LuckyObj;
    public UISprite spriteLucky;

    public AudioClip audioLucky1;
    public AudioClip audioLucky2;

    /// <summary>
    /// Writes the same text to every label in each array, then restarts the animation for the given
    /// fever level and updates the lucky badge.
    /// </summary>
    public void Play(int score, int combo, int fever, LuckySystem.LuckyType luckyType)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        
        // ラベルの更新
        string score_str = score.ToString();
        foreach (UILabel label in scoreLabels)
            label.text = score_str;
        string combo_str = this.ComboText(combo);
        foreach (UILabel label in comboLabels)
            label.text = combo_str;
        
        // アニメーションの再生
        this.PlayAnimation(fever);


        //ラッキー追加
        this.PlayLucky(luckyType);
    }

    public void Play(int score, int fever, LuckySystem.LuckyType luckyType)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        // ラベルの更新
        string score_str = score.ToString();
        foreach (UILabel label in scoreLabels)
            label.text = score_str;

        // The combo labels are set to an empty string here, so leftover text from an earlier combo
        // popup is cleared.
        string combo_str = string.Empty;
        foreach (UILabel label in comboLabels)
            label.text = combo_str;

        // アニメーションの再生
        this.PlayAnimation(fever);


        //ラッキー追加
        this.PlayLucky(luckyType);
    }

    /// <summary>
    /// The fever value is an index into feverAnimations. Stopping first makes a repeated score
    /// restart the clip from its beginning.
    /// </summary>
    private void PlayAnimation(int fever)
    {
        this.GetComponent<Animation>().Stop();
        this.GetComponent<Animation>().Play(feverAnimations[fever]);
    }

    private string ComboText(int combo)
    {
        // For example, a combo of 12 gives "12 Combo".
        return combo.ToString() + " Combo";
    }

    /// <summary>
    /// ラッキーの表示
    /// </summary>
    /// <param name="luckyType"></param>
    private void PlayLucky(LuckySystem.LuckyType luckyType)
    {
        // The badge shows for any type other than None. Its sprite and sound change only for TypeA
        // and TypeB, so any other type keeps the previous sprite and plays no sound.
        LuckyObj.SetActive(LuckySystem.LuckyType.None != luckyType);

        if (luckyType == LuckySystem.LuckyType.TypeA)
        {
            spriteLucky.spriteName = "Ingame_LuckyBonus1";
            AudioManager.Instance.PlayAudioClip(this.audioLucky1);
        }
        else if (luckyType == LuckySystem.LuckyType.TypeB)
        {
            spriteLucky.spriteName = "Ingame_LuckyBonus2";
            AudioManager.Instance.PlayAudioClip(this.audioLucky2);
        }
    }
}
