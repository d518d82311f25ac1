/*
 * Draws the fever gauge fill, the fever word sprite, one numbered fever text object, a glow
 * animation for each fever level and an optional max-fever effect. Play compares its input with
 * the last fever level and gauge value it saw and redraws only what changed. Awake resets
 * everything to level 0 with an empty gauge.
 */
using UnityEngine;

public class UIIngameFeverGauge : MonoBehaviour
{
    public UISprite feverSprite;
    public GameObject[] feverText_Objs;

    public Animation feverCountGlowAnimation;
    public string[] feverCountGlowAnimations;

    public GameObject maxFeverEffectObject;

    public UISprite feverTxt_Sprite;

    private float m_fLastFeverGauge;
    private int m_iLastFever;

	private void Awake()
	{
		this.m_fLastFeverGauge = 0f;
		this.m_iLastFever = 0;
        feverTxt_Sprite.spriteName = "Gameplay_fever_word01";
        for (int i = 0; i < this.feverText_Objs.Length; i++)
		{
            this.feverText_Objs[i].SetActive(false);
		}
		this.feverSprite.fillAmount = 0f;
		// Level-0 visuals are drawn directly here because Play would skip them, since m_iLastFever
		// already equals 0.
		this.UpdateFeverText(0, false);
		if (this.maxFeverEffectObject != null)
		{
			this.maxFeverEffectObject.SetActive(false);
		}
	}

	public void Play(int fever, float gauge, bool isMaxFever)
	{
		// A change in isMaxFever alone never redraws anything; the max-fever effect updates only
		// when the fever level changes too.
		if (fever != this.m_iLastFever)
		{
			this.UpdateFever(fever, isMaxFever);
		}
		if (gauge != this.m_fLastFeverGauge)
		{
			this.UpdateGauge(gauge);
		}
	}

	private void UpdateFever(int fever, bool isMaxFever)
	{
		this.UpdateFeverText(fever, isMaxFever);
	}

	private void UpdateFeverText(int fever, bool isMaxFever)
	{
		this.m_iLastFever = fever;
        // A positive level shows the second word sprite with its animation running; level 0 shows
        // the first word sprite with the animation stopped.
        if (fever > 0)
        {
            feverTxt_Sprite.spriteName = "Gameplay_fever_word02";
            feverTxt_Sprite.GetComponent<Animation>().Play();
        }
        else
        {
            feverTxt_Sprite.spriteName = "Gameplay_fever_word01";
            feverTxt_Sprite.GetComponent<Animation>().Stop();
        }
		// Fever n lights only feverText_Objs[n-1]; for example, fever 2 shows index 1 and hides
		// all the others.
		if (fever > 0)
		{
            for (int i = 0; i < this.feverText_Objs.Length; i++)
			{
				if (fever - 1 == i)
				{
                    this.feverText_Objs[i].SetActive(true);
				}
				else
				{
                    this.feverText_Objs[i].SetActive(false);
				}
			}
		}
		else
		{
            for (int j = 0; j < this.feverText_Objs.Length; j++)
			{
                this.feverText_Objs[j].SetActive(false);
			}
		}
        this.feverCountGlowAnimation.Stop();
        // The glow clip is picked by fever directly, so feverCountGlowAnimations needs an entry
        // for 0 and for each level up to the highest.
        this.feverCountGlowAnimation.Play(this.feverCountGlowAnimations[fever]);
		if (this.maxFeverEffectObject != null)
		{
			if (isMaxFever)
			{
				this.maxFeverEffectObject.SetActive(true);
			}
			else
			{
				this.maxFeverEffectObject.SetActive(false);
			}
		}
	}

	private void UpdateGauge(float gauge)
	{
		this.feverSprite.fillAmount = gauge;
		m_fLastFeverGauge = gauge;
	}
}
