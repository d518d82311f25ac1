/*
 * Drives the jump-power gauge. While play is active and the button is held, Update adds hold time,
 * divides it by 3, writes the result to both the slider and the game system's JumpGauge, and
 * colours the bar by which band of JumpGaugeScope the value falls in. Show computes those band
 * thresholds from the level or fever tables and sizes and places the good and perfect markers.
 * Hide and Reset zero the held time and stop the fill sound, and Awake starts the object hidden.
 */
using UnityEngine;

public class SkiJumpJumpGaugeUI : MonoBehaviour
{
    private enum EGaugeBG
    {
        NORMAL,

        FEVER
    }

    private enum EGaugeStick
    {
        GOOD,

        PERFECT
    }

    /// <summary>
    /// Makes the perfect-adjust sound play at most once per Show; Show clears it again.
    /// </summary>
    private bool m_OneSound;

    private bool m_Press;

    /// <summary>
    /// Seconds the button has been held since the last Hide or Reset; 3 seconds give a slider value
    /// of 1.
    /// </summary>
    private float m_Gauge;

    /// <summary>
    /// Index 0 is the good marker's width scale and index 1 is the perfect marker's width scale,
    /// which includes the AddPerfect bonus.
    /// </summary>
    private float[] m_JudgmentTerritory = new float[2];

    public AudioClip m_PerfectAdjustSound;

    public GameObject m_PerfectStickAniamtion;

    public GameObject m_GaugePerfectBar;

    public GameObject[] m_GaugeBG;

    public UISprite m_JumpGaugeBar;

    public UISlider m_GaugeSlider;

    public Transform m_PerfectSpotArrow;

    public Transform m_GoodStick;

    public Transform m_PerfectStick;

    public AudioClip m_GaugeFillSound;

    private void Awake()
    {
        base.gameObject.SetActive(false);
        m_Press = false;
        m_OneSound = false;
        m_Gauge = 0f;
    }

    private void Start()
    {
        m_GaugePerfectBar.GetComponent<UISprite>().fillAmount = (m_GaugeSlider.sliderValue = 0f);
    }

    private void Update()
    {
        if (SkiJumpGameSystem.Instance.IsPlaying)
        {
            // The gauge fills only while input is held and the player's PressButtonDown is false;
            // any other frame during play counts as released and stops the fill sound.
            if (InputHelper.IsPress && !SkiJumpGameSystem.Instance.m_Player.PressButtonDown)
            {
                m_Press = true;
                m_Gauge += Time.deltaTime;
                // Checking IsPlaying keeps the clip from restarting every frame while the button
                // is held.
                if (!AudioManager.Instance.IsPlaying(m_GaugeFillSound))
                {
                    AudioManager.Instance.PlayAudioClip(m_GaugeFillSound);
                }
            }
            else
            {
                m_Press = false;
                AudioManager.Instance.StopAudioClip(m_GaugeFillSound);
            }
        }
        // Example: 1.5 s held gives 0.5. This runs even when not playing, so the slider keeps
        // showing the last held time until m_Gauge is zeroed.
        float sliderValue = (SkiJumpGameSystem.Instance.JumpGauge = m_Gauge / 3f);
        m_GaugeSlider.sliderValue = sliderValue;
        // Restarts the perfect stick animation each time it finishes while the object is active,
        // so it loops.
        if (m_PerfectStickAniamtion.activeSelf && !m_PerfectStickAniamtion.GetComponent<Animation>().isPlaying)
        {
            m_PerfectStickAniamtion.GetComponent<Animation>().Play();
        }
        // Bands: above scope 0 up to and including scope 1 is green; strictly between scope 1 and
        // scope 2 shows the perfect bar; anything else is red. The perfect band leaves the bar
        // colour as it was.
        if (SkiJumpGameSystem.Instance.JumpGaugeScope[0] < m_GaugeSlider.sliderValue && m_GaugeSlider.sliderValue <= SkiJumpGameSystem.Instance.JumpGaugeScope[1])
        {
            m_JumpGaugeBar.color = Color.green;
            if (m_GaugePerfectBar.activeSelf)
            {
                m_GaugePerfectBar.SetActive(false);
            }
        }
        else if (SkiJumpGameSystem.Instance.JumpGaugeScope[1] < m_GaugeSlider.sliderValue && m_GaugeSlider.sliderValue < SkiJumpGameSystem.Instance.JumpGaugeScope[2])
        {
            if (!m_GaugePerfectBar.activeSelf)
            {
                m_GaugePerfectBar.SetActive(true);
                m_PerfectStickAniamtion.SetActive(false);
            }
            m_GaugePerfectBar.GetComponent<UISprite>().fillAmount = m_GaugeSlider.sliderValue;
            // Fires once, when the button is released with the value inside the perfect band.
            if (!m_Press && !m_OneSound)
            {
                m_OneSound = true;
                AudioManager.Instance.PlayAudioClip(m_PerfectAdjustSound);
            }
        }
        else
        {
            m_JumpGaugeBar.color = Color.red;
            if (m_GaugePerfectBar.activeSelf)
            {
                m_GaugePerfectBar.SetActive(false);
            }
        }
    }

    public void Show()
    {
        // The guard stops repeat calls while visible from recomputing the bands or re-arming the
        // sound.
        if (!base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(true);
            m_OneSound = false;
            m_PerfectStickAniamtion.SetActive(true);
            if (SkiJumpGameSystem.Instance.IsSportItemMode)
            {
                // AddPerfect is set only in sport-item mode; otherwise the game system's existing
                // value is used.
                SkiJumpGameSystem.Instance.AddPerfect = 0.2f;
            }
            if (SkiJumpGameSystem.Instance.NowFeverMode)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Each threshold is lowered by 0.05 × AddPerfect, for example 0.01 when
                    // AddPerfect is 0.2. Fever mode always uses row 0, whatever JumpGaugeLevel is.
                    SkiJumpGameSystem.Instance.JumpGaugeScope[i] = SkiJumpDefine.JUMP_GAUGE_SCOPE[0, i] - 0.05f * SkiJumpGameSystem.Instance.AddPerfect;
                }
                m_JudgmentTerritory[0] = SkiJumpDefine.JUMP_GAUGE_GOOD_SIZE[0];
                m_JudgmentTerritory[1] = SkiJumpDefine.JUMP_GAUGE_PERFACT_SIZE[0] + SkiJumpGameSystem.Instance.AddPerfect;
                m_GaugeBG[0].SetActive(false);
                m_GaugeBG[1].SetActive(true);
            }
            else
            {
                for (int j = 0; j < 3; j++)
                {
                    SkiJumpGameSystem.Instance.JumpGaugeScope[j] = SkiJumpDefine.JUMP_GAUGE_SCOPE[(int)SkiJumpGameSystem.Instance.JumpGaugeLevel, j] - 0.05f * SkiJumpGameSystem.Instance.AddPerfect;
                }
                m_JudgmentTerritory[0] = SkiJumpDefine.JUMP_GAUGE_GOOD_SIZE[(int)SkiJumpGameSystem.Instance.JumpGaugeLevel];
                m_JudgmentTerritory[1] = SkiJumpDefine.JUMP_GAUGE_PERFACT_SIZE[(int)SkiJumpGameSystem.Instance.JumpGaugeLevel] + SkiJumpGameSystem.Instance.AddPerfect;
                m_GaugeBG[0].SetActive(true);
                m_GaugeBG[1].SetActive(false);
            }
            // num is the perfect stick's displayed width: its child's x scale times the perfect
            // scale. Example: child scale 100 and scale 0.3 give 30, so the arrow sits 15 and the
            // good stick 30 to the left of the perfect stick.
            float num = m_PerfectStick.GetChild(0).localScale.x * m_JudgmentTerritory[1];
            m_PerfectStick.localScale = new Vector3(m_JudgmentTerritory[1], 1f, 1f);
            m_PerfectSpotArrow.localPosition = new Vector3(m_PerfectStick.localPosition.x - num * 0.5f, 16.00127f, 0f);
            m_GoodStick.localPosition = Vector3.right * (m_PerfectStick.localPosition.x - num);
            m_GoodStick.localScale = new Vector3(m_JudgmentTerritory[0], 1f, 1f);
        }
    }

    public void Hide()
    {
        if (base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(false);
            // Zeroing here means the next Show starts with an empty gauge.
            m_Gauge = 0f;
            if (AudioManager.Instance.IsPlaying(m_GaugeFillSound))
            {
                AudioManager.Instance.StopAudioClip(m_GaugeFillSound);
            }
        }
    }

    public void Reset()
    {
        // Zeroes the gauge even when the object is already hidden, because Hide does this only
        // when the object is active.
        m_Gauge = 0f;
        Hide();
    }
}
