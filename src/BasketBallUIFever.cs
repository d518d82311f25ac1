/*
 * Shows the fever level and its gauge, with one slider per level and only the current one visible.
 * Update polls the game system and compares its level and gauge with cached values. It redraws the
 * level text, the two count animations and the gauge only when a value differs.
 */
using UnityEngine;

public class BasketBallUIFever : MonoBehaviour
{
    public UISlider[] feverSliders;
    public UILabel[] feverTextLabels;
    public string[] feverTexts;

    public Animation feverCountAnimation;
    public string[] feverCountAnimations;

    public Animation feverCountGlowAnimation;
    public string[] feverCountGlowAnimations;

    private float m_fLastFeverGauge;
    private int m_iLastFever;

    void Awake()
    {
        m_fLastFeverGauge = 0.0f;
        m_iLastFever = 0;

        foreach(var fever in feverSliders)
        {
            fever.gameObject.SetActive(false);
            fever.sliderValue = 0.0f;
        }



        // Matches the cached level of 0 set above.
        feverSliders[0].gameObject.SetActive(true);
        UpdateFeverText(0);
    }

    private void Update()
    {
        int curFever = BasketBallGameSystem.Instance.CurrentFever;
        float feverGaugePer = BasketBallGameSystem.Instance.FeverGauge;
        if(curFever != m_iLastFever)
        {
            UpdateFever(curFever);
        }
        if(feverGaugePer != m_fLastFeverGauge)
        {
            UpdateGauge();
        }
    }

    #region Local Methods
    private void UpdateFever(int fever)
    {
        // m_iLastFever still holds the old level here, so the cache is updated only at the end.
        feverSliders[fever].gameObject.SetActive(true);
        feverSliders[m_iLastFever].gameObject.SetActive(false);
        UpdateFeverText(fever);

        m_iLastFever = fever;
    }

    private void UpdateFeverText(int fever)
    {
        foreach (var text in feverTextLabels)
        {
            text.text = feverTexts[fever];
        }

        feverCountAnimation.Stop();
        feverCountAnimation.Play(feverCountAnimations[fever]);

        feverCountGlowAnimation.Stop();
        feverCountGlowAnimation.Play(feverCountGlowAnimations[fever]);
    }

    private void UpdateGauge()
    {
        float percentage = BasketBallGameSystem.Instance.FeverGauge;
        // The gauge goes to the cached level's slider; when level and gauge change in one frame
        // UpdateFever runs first, so the gauge lands on the new level's slider.
        feverSliders[m_iLastFever].sliderValue = percentage;
        m_fLastFeverGauge = percentage;
    }
    #endregion
}
