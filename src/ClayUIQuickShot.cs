/*
 * Shows the quick-shot popup, writing the localized bonus text to every label and restarting the
 * animation.
 */
using UnityEngine;

public class ClayUIQuickShot : MonoBehaviourObject
{
    public UILabel[] bonusLabels;

    public void Play(int level, float bonus)
    {
        if (!_gameObject.activeSelf)
        {
            SetActive(true);
        }

        // The bonus is passed as the format argument of the localized string found by the GamePlay
        // table and Clay_QuickShot_Score key.
        string bonusText = GetBonusText(bonus);
        foreach (UILabel bonusLabel in bonusLabels)
        {
            bonusLabel.text = bonusText;
        }

        switch (level)
        { 
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            default:
                break;
        }


        // Stopping first makes the clip restart from the beginning on repeated shots.
        _animation.Stop();
        _animation.Play();

    }

    private string GetBonusText(float bonus)
    {
        return GalleTec.Localization.GetString("GamePlay", "Clay_QuickShot_Score", bonus);
    }
}
