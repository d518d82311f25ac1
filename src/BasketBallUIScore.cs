/*
 * Writes the score to every label as text formatted by Localization's "Number" entry, activating
 * the object first if needed.
 */
using UnityEngine;
using GalleTec;

public class BasketBallUIScore : MonoBehaviour
{
    public UILabel[] scoreLabels;

    public void Play(int score)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        string text = Localization.GetString("Original", "Number", new object[] { score });

        foreach (var label in scoreLabels)
        {
            label.text = text;
        }
    }
}
