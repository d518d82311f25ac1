/*
 * Buff variant of the start button: a gauge shows the buff grade and a label shows the remaining
 * keep time. It holds no state; StartBtnInfo calls SettingBuffInfo when this variant is activated
 * and BuffLimitTimeInfo each frame while it stays shown.
 */
using UnityEngine;
using GalleTec;

public class StartBtnBuffInfo : MonoBehaviourObject 
{
    public UISprite[]                           spriteGuage;

    public UILabel                              labelBonusTimeLimit;
    /////////////////////////////////////////////////////////////////////////////////////////////////////

    public void BuffLimitTimeInfo()
    {
        int                                 iRemainTime                 = (int)AccountManager.Instance.BonusBuffKeepTime;
        // Traced for a keep time of 125: 125 / 60 = 2 and 2 % 60 = 2 goes in iHour, and 125 % 60 =
        // 5 goes in iMin.
        int                                 iHour                       = (iRemainTime / 60) % 60;
        int                                 iMin                        = (iRemainTime % 60);
        labelBonusTimeLimit.text                                        = Localization.GetString("Original", "BonusBuff_LimitTime_1", iHour, iMin);
    }

    public void SettingBuffInfo()
    {
        //인디케이터(게이지) 정보 조절 
        int                                 iBuffIndex                  = AccountManager.Instance.BonusBuffGrade - 1;
        // ClampIndex raises -1 to 0, so grade 0 still shows the first gauge sprite.
        iBuffIndex                      = NGUIMath.ClampIndex(iBuffIndex, spriteGuage.Length);

        for (int i = 0; i < spriteGuage.Length; i++)
        {
            spriteGuage[i].gameObject.SetActive(i <= iBuffIndex);
        }

        BuffLimitTimeInfo(); 
    } 
}
