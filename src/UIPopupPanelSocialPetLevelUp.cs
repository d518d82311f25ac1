/*
 * Notifies the player that the social pet leveled up. Callers store the level, reward type and
 * optional character ID through InitPopup or InitPopupCharacter, which also play the sound, and
 * then play the popup. OnIn fills the reward text, icon and the before and after gold-per-minute
 * labels, and it arms a flag. On the first OnUpdate after entry, a character reward opens the
 * reward result popup.
 */
using System;
using UnityEngine;

public class UIPopupPanelSocialPetLevelUp : UIPopupPanel
{
    public UIPopupPanelSocialPetRewardResult uiPopupPanelPetRewardResult;

    public UILabel labelRewardType;
    public UILabel labelAfterSaveGold;
    public UILabel labelBeforeSaveGold;

    public UISprite spriteReward;

    public string[] spriteRewardName = { "IconReward_ItemSet", "IconReward_Coin", "IconReward_Diamond", "IconReward_CharacterA", "IconReward_Stamina" };

    public AudioClip audioLevelUp;
    public UILabel reward_1_Label;
    public UILabel reward_2_Label;
    public UILabel title_Label;

    /// <summary>
    /// Set false by OnIn so that the first OnUpdate after each entry runs PlayRewardResult exactly
    /// once.
    /// </summary>
    bool m_isCheckReward;
    int m_iLevel;
    /// <summary>
    /// -1 means no character. InitRewardItemInfo shows the reward count instead of a name when the
    /// lookup for this ID returns null.
    /// </summary>
    int m_charID = -1;
    CommonDefine.SocialPetRewardType m_RewardType;

    protected override void OnUpdate()
    {
        if (m_isCheckReward == false)
        {
            PlayRewardResult();

            m_isCheckReward = true;
        }
    }

    protected override void OnIn(bool isFirstCall)
    {
        InitLevelUpInfo();
        InitRewardItemInfo();
        InitRewardGoldInfo();

        m_isCheckReward = false;
        LanguageCheck();
    }

    void LanguageCheck()
    {
        title_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "level_up");
        reward_1_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "reward") + " 1";
        reward_2_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "reward") + " 2";
    }

    public void InitPopup(int level, CommonDefine.SocialPetRewardType rewardType)
    {
        m_iLevel = level;
        m_RewardType = rewardType;
        m_charID = -1;

        PlaySound();
    }

    public void InitPopupCharacter(int level, CommonDefine.SocialPetRewardType rewardType, int charID)
    {
        m_iLevel = level;
        m_RewardType = rewardType;
        m_charID = charID;

        PlaySound();
    }

    void InitLevelUpInfo()
    {
    }

    void InitRewardItemInfo()
    {
        // Number of rewards for the new level, used as the format argument of the text.
        int rewardCnt = SocialPetInfoManager.Instance.GetRewardCnt(m_iLevel);

        GameCharacterInfo gcInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(m_charID);
        if (gcInfo == null)
        {
            // The key is built from the enum name, e.g. Cash becomes "SocialPetReward_Cash", and
            // the count or the character name fills the format.
            labelRewardType.text = GalleTec.Localization.GetString("Original", "SocialPetReward_" + m_RewardType.ToString(), rewardCnt);
        }
        else
        {
            labelRewardType.text = GalleTec.Localization.GetString("Original", "SocialPetReward_" + m_RewardType.ToString(), gcInfo.Name);
        }


        string spriteName = string.Empty;
        // Char and Stamina have no case of their own and get the coin icon from the default
        // branch.
        switch (m_RewardType)
        {
            case CommonDefine.SocialPetRewardType.ConsumeItem:
                spriteName = "Reward-Sprites_icon_box";
                break;
            case CommonDefine.SocialPetRewardType.GameMoney:
                spriteName = "Reward_coin_small";
                break;
            case CommonDefine.SocialPetRewardType.Cash:
                spriteName = "Reward_diamond_small";
                break;
            default:
                spriteName = "Reward_coin_small";
                break;
        }
        spriteReward.spriteName = spriteName;
        // Resizes the sprite to its native size, because the three icons differ.
        spriteReward.MakePixelPerfect();
    }

    void InitRewardGoldInfo()
    {
        // Compares the rates of the previous and the new level: level 3 shows level 2's rate
        // against level 3's.
        int beforeMoney = SocialPetInfoManager.Instance.GetSaveGameMoney(m_iLevel - 1);
        int afterMoney = SocialPetInfoManager.Instance.GetSaveGameMoney(m_iLevel);

        labelBeforeSaveGold.text = GalleTec.Localization.GetString("Original", "SocialPetSaveGameMoneyPerMin", beforeMoney);
        labelAfterSaveGold.text = GalleTec.Localization.GetString("Original", "SocialPetSaveGameMoneyPerMin", afterMoney);
    }

    void PlaySound()
    {
        AudioManager.Instance.PlayAudioClip(audioLevelUp);
    }

    void PlayRewardResult()
    {
        if (m_RewardType == CommonDefine.SocialPetRewardType.Char)
        {
            GameCharacterInfo gcInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(m_charID);

            GameCharacter gc = GameCharacterManager.Instance.GetCharacter(gcInfo.GameType, m_charID);
            // The level-up callback has already added or leveled the character. A missing entry is
            // reported as a new character at level 1, level 1 as a new character, and any higher
            // level as a level-up.
            if (gc == null) // 신규 획득
            {
                uiPopupPanelPetRewardResult.InitPopup(UIPopupPanelSocialPetRewardResult.RewardResultType.Character, -1, -1, -1, gcInfo.GameType, m_charID, 1);
            }
            else
            {
                if (gc.Level == 1) // 이제 레벨업해서 캐릭터 획득
                {
                    uiPopupPanelPetRewardResult.InitPopup(UIPopupPanelSocialPetRewardResult.RewardResultType.Character, -1, -1, -1, gcInfo.GameType, m_charID, gc.Level);
                }
                else // 레벨업함
                {
                    uiPopupPanelPetRewardResult.InitPopup(UIPopupPanelSocialPetRewardResult.RewardResultType.CharacterLevUp, -1, -1, -1, gcInfo.GameType, m_charID, gc.Level);
                }
            }

            UIPopupPanelManager.PlayPopup(uiPopupPanelPetRewardResult);
        }
    }
}
