/*
 * Shows the bonus buff's grade and its two bonuses as text while the buff is active. It toggles
 * its direct children instead of itself, so Update keeps running while hidden and can show them
 * again. Awake sets the state from the current grade, and Update then follows the grade and keep
 * time every frame.
 */
using GalleTec;
using UnityEngine;

public class StartBonusBuffInfo : MonoBehaviourObject 
{
    public UILabel                              labelBuffGrade;
    public UILabel                              labelBuffInfo1;
    public UILabel                              labelBuffInfo2;
    /////////////////////////////////////////////////////////////////////////////////////////////////////
    private bool                                m_bEnable                       = false;
    /////////////////////////////////////////////////////////////////////////////////////////////////////
	void Awake () 
    {
        // Keeps this object active; only its children get hidden, so the Update polling never
        // stops.
        gameObject.SetActive(true);

        SetEnable(0 < AccountManager.Instance.BonusBuffGrade);
	}

    void Update()
    {
        if(m_bEnable)
        {
            //버프주는 시간 오버.
            if(0 >= AccountManager.Instance.BonusBuffGrade || 0f >= AccountManager.Instance.BonusBuffKeepTime)
            {
                // Turns off when either the grade or the keep time reaches zero.
                SetEnable(false);
            }
        }
        else
        {
            //버프주는 시간 시작
            if(0 < AccountManager.Instance.BonusBuffGrade)
            {
                SetEnable(true);
            }
        }
    }

    void SetEnable(bool enable)
    {
        // Only direct children are toggled; deeper objects follow their parent's active state.
        for(int i = 0; i < transform.GetChildCount(); i++)
        {
            Transform                           tr                      = transform.GetChild(i);
            tr.gameObject.SetActive(enable);
        }

        if(enable)
        {
            labelBuffGrade.text                                         = Localization.GetString("Original", "BonusBuff_Grade", AccountManager.Instance.BonusBuffGrade);
            // The bonus is multiplied by 100 before formatting, so 0.15 passes 15 to the text.
            labelBuffInfo1.text                                         = Localization.GetString("Original", "BonusBuff_Info1", AccountManager.Instance.BonusBuffScoreBonus01 * 100f);
            labelBuffInfo2.text                                         = Localization.GetString("Original", "BonusBuff_Info2", AccountManager.Instance.BonusBuffGameMoneyBonus01 * 100f);
        }

        m_bEnable                           = enable;
    }
}
