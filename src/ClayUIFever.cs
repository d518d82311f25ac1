/*
 * Drives the fever display, which has one slider per fever level. Only the slider for the current
 * level is shown, and the game system's fever gauge fills it. Update polls the level and the
 * gauge, swaps sliders and restarts the text and glow animations when the level changes. It also
 * pushes the gauge into the active slider.
 */
using UnityEngine;

public class ClayUIFever : MonoBehaviour
{
    public UISlider[] feverSliders;
    public UILabel[] feverTextLabels;
    public string[] feverTexts;
    public Animation feverCountAnimation;
    public string[] feverCountAnimations;
    public Animation feverCountGlowAnimation;
    public string[] feverCountGlowAnimations;

    private float m_fLastFeverGauge = 0.0f;
    private int m_iLastFever = 0;

    void Awake()
    {
        m_fLastFeverGauge = 0.0f;
        m_iLastFever = 0;

        // Every slider is hidden and emptied, then level 0 is shown, so the display starts at
        // level 0 whatever the scene had.
        foreach( UISlider slider in feverSliders )
        {
            slider.gameObject.SetActive( false );
            slider.sliderValue = 0.0f;
        }
        feverSliders[ 0 ].gameObject.SetActive( true );

        UpdateFeverText( 0 );
    }

    void Update()
    {
        int curFever = ClayGameSystem.Instance.CurrentFever;
        float curFeverGauge = ClayGameSystem.Instance.FeverGauge;

        // The level change is handled before the gauge so that UpdateGauge writes into the new
        // level's slider.
        if( curFever != m_iLastFever )
        {
            UpdateFever( curFever );
        }

        if( curFeverGauge != m_fLastFeverGauge )
        {
            UpdateGauge();
        }
    }

    void UpdateFever( int fever )
    {
        // The new slider is shown before the old one is hidden, so the two indices must differ,
        // which the check in Update guarantees.
        feverSliders[ fever ].gameObject.SetActive( true );
        feverSliders[ m_iLastFever ].gameObject.SetActive( false );

        UpdateFeverText( fever );

        m_iLastFever = fever;
    }

    /// <summary>
    /// feverTexts, feverCountAnimations and feverCountGlowAnimations are indexed by fever level and
    /// need an entry for each level.
    /// </summary>
    void UpdateFeverText( int fever )
    {
        foreach( UILabel label in feverTextLabels )
        {
            label.text = feverTexts[ fever ];
        }

        feverCountAnimation.Stop();
        feverCountAnimation.Play( feverCountAnimations[ fever ] );

        feverCountGlowAnimation.Stop();
        feverCountGlowAnimation.Play( feverCountGlowAnimations[ fever ] );
    }

    private void UpdateGauge()
    {
        float feverGauge = ClayGameSystem.Instance.FeverGauge;

        feverSliders[ m_iLastFever ].sliderValue = feverGauge;

        m_fLastFeverGauge = feverGauge;
    }
}
