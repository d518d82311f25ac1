/*
 * Shows a score, formatted through the localization table's Number entry, on every score label,
 * activating the object if needed.
 */
using UnityEngine;

public class ClayUIScore : MonoBehaviour
{
    public UILabel[] scoreLabels;

    public void Play(int score)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        string scoreString = GalleTec.Localization.GetString("Original", "Number", score);

        foreach (UILabel scoreLabel in scoreLabels)
        {
            scoreLabel.text = scoreString;
        }
    }
}
