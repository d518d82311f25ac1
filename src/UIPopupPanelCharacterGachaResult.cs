/*
 * Result popup for a character gacha draw. InitPopup stores the reward kind and its values before
 * opening, OnIn shows and plays the one matching slot, and OnFocus plays the fanfare, the crowd
 * and a result sound. Character rewards of grade S or SS get the lucky result sound instead of the
 * usual one.
 */
using UnityEngine;
using GalleTec;

public class UIPopupPanelCharacterGachaResult : UIPopupPanel
{

    public RewardResultCharacterSlot characterInfo;
    public RewardResultCashSlot itemCashInfo;
    public RewardResultCashSlot itemGoldInfo;

    public AudioClip audioFafare;
    public AudioClip audioCrowd;
    public AudioClip audioluckyResult;
    public AudioClip audioResult;

    public UILabel title_Label;
    public UILabel des_Label;
    public UILabel confirm_Label;
    public UILabel bonus_Label;
    public UILabel skill_Label;
    public UILabel itemGold_Label;
    public UILabel itemDiamond_Label;

    public enum RewardResultType
    {
        None,
        Character,
        Cash,
        Gold
    }

    /// <summary>
    /// With None, all three slots stay hidden and nothing is played.
    /// </summary>
    private RewardResultType m_RewardResultType = RewardResultType.None;

    private int m_iItemId;
    private int m_iOffsetCnt;
    private int m_iRemainCnt;
    private CommonDefine.Game m_GameType;
    private int m_iCharId;
    private int m_iLev;

    protected override void OnIn(bool isFirstCall)
    {
        InitRewardResult();
        LanguageCheck();
    }

    private void LanguageCheck()
    {
        title_Label.text = Localization.GetString("ContentShop", "gacha_result_title");
        des_Label.text = Localization.GetString("ContentShop", "gacha_result");
        confirm_Label.text = Localization.GetString("Common", "confirm");
        bonus_Label.text = Localization.GetString("ContentShop", "trial_bonus");
        skill_Label.text = Localization.GetString("ContentShop", "skill");
        itemGold_Label.text = Localization.GetString("ContentShop", "gacha_item_gold");
        itemDiamond_Label.text = Localization.GetString("ContentShop", "gacha_item_diamond");
    }

    protected override void OnFocus()
    {
        AudioManager.Instance.PlayAudioClip(audioFafare);
        AudioManager.Instance.PlayAudioClip(audioCrowd);
        // If the character's info cannot be found, no third sound plays.
        if (m_RewardResultType == RewardResultType.Character)
        {
            bool isLuckyResult = false;
            GameCharacterInfo reulstChrInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(m_iCharId);
            if (reulstChrInfo != null)
            {
                CommonDefine.CharGrade grade = (CommonDefine.CharGrade)reulstChrInfo.Grade;
                if (grade == CommonDefine.CharGrade.Grade_SS || grade == CommonDefine.CharGrade.Grade_S)
                {
                    isLuckyResult = true;
                }
                AudioManager.Instance.PlayAudioClip(isLuckyResult ? audioluckyResult : audioResult);
            }
        }
        else
        {
            AudioManager.Instance.PlayAudioClip(audioResult);
        }
    }

    /// <summary>
    /// Only stores the values. Call it before opening, since OnIn and OnFocus read them.
    /// </summary>
    public void InitPopup(RewardResultType type, int itemId, int offsetCnt, int remainCnt, CommonDefine.Game gameType, int charId, int lev)
    {
        m_RewardResultType = type;
        m_iItemId = itemId;
        m_iOffsetCnt = offsetCnt;
        m_iRemainCnt = remainCnt;
        m_GameType = gameType;
        m_iCharId = charId;
        m_iLev = lev;
    }

    private void InitRewardResult()
    {
        // At most one slot is active, so the else-if chain below plays only that slot.
        this.characterInfo.SetActive(RewardResultType.Character == m_RewardResultType);
        this.itemGoldInfo.SetActive(RewardResultType.Gold == m_RewardResultType);
        this.itemCashInfo.SetActive(RewardResultType.Cash == m_RewardResultType);

        if (this.characterInfo._activeSelf == true)
        {
            this.characterInfo.Play( m_GameType, m_iCharId, m_iLev );
        }
        else if (this.itemGoldInfo._activeSelf == true)
        {
            // The gold and cash slots receive the offset and remaining counts; the game type,
            // character id and level go only to the character slot.
            this.itemGoldInfo.Play(CommonDefine.CashShopType.GameMoney, m_iOffsetCnt, m_iRemainCnt);
        }
        else if (this.itemCashInfo._activeSelf == true)
        {
            this.itemCashInfo.Play(CommonDefine.CashShopType.Cash, m_iOffsetCnt, m_iRemainCnt);
        }
    }
}
