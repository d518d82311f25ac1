/*
 * Switches a button between its default look and its buff look as the account's bonus buff starts
 * and ends, polling AccountManager every frame. Awake forces the default look. Update turns the
 * buff look on when the grade is positive, and off when the grade or the keep time reaches zero,
 * refreshing the time label on each frame while on. SetEnable fills the gauge sprites up to the
 * grade.
 */
using UnityEngine;
using GalleTec;

public class StartBonusBuffBtnInfo : MonoBehaviourObject 
{
    public GameObject                           defaultObj;
    public GameObject                           buffObj;

    public UISprite[]                           spriteGuage;

    public UILabel                              labelBonusTimeLimit;
    /////////////////////////////////////////////////////////////////////////////////////////////////////
    private bool                                m_bEnable                       = false;
    /////////////////////////////////////////////////////////////////////////////////////////////////////
	void Awake() 
    {
        SetEnable(false);
    }

    void Update()
    {
        if(m_bEnable)
        {
            //버프주는 시간 오버.
            if(0 >= AccountManager.Instance.BonusBuffGrade || 0f >= AccountManager.Instance.BonusBuffKeepTime)
            {
                SetEnable(false);
            }

            // Still runs on the frame the buff look was just turned off, so the hidden label is
            // updated once more.
            BuffLimitTimeInfo();
        }
        else
        {
            //버프주는 시간 시작
            if (0 < AccountManager.Instance.BonusBuffGrade)
            {
                SetEnable(true);
            }
        }
    }

    void SetEnable(bool enable)
    {
        defaultObj.SetActive(!enable);
        buffObj.SetActive(enable);

        if(enable)
        {
            // NGUIMath.ClampIndex keeps the index in 0..Length-1: with three sprites, grade 2
            // gives index 1 and shows two sprites, and grade 5 gives index 2 and shows all three.
            int                                 iBuffIndex                  = AccountManager.Instance.BonusBuffGrade - 1;
            iBuffIndex                      = NGUIMath.ClampIndex(iBuffIndex, spriteGuage.Length);

            for(int i = 0; i < spriteGuage.Length; i++)
            {
                spriteGuage[i].gameObject.SetActive(i <= iBuffIndex);
            }

            BuffLimitTimeInfo();
        }

        m_bEnable                           = enable;
    }

    void BuffLimitTimeInfo()
    {
        int                                 iRemainTime                 = (int)AccountManager.Instance.BonusBuffKeepTime;
        // Traced for a keep time of 3725: 3725 / 60 = 62 and 62 % 60 = 2 goes in iHour, and 3725 %
        // 60 = 5 goes in iMin.
        int                                 iHour                       = (iRemainTime / 60) % 60;
        int                                 iMin                        = (iRemainTime % 60);
        labelBonusTimeLimit.text                                        = Localization.GetString("Original", "BonusBuff_LimitTime_1", iHour, iMin);
    }
}
