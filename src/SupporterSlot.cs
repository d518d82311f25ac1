/*
 * Drives one row in the supporter selection list. A row is either a special supporter with a fixed
 * coin or gem price, or another player's character that has a cooldown. PlaySpecialSlot or
 * PlayFriendSlot fills the shared m_ fields and labels, and once isComplete is set, Update
 * refreshes the button from the cooldown every frame. A click may show a confirmation before
 * Summon sends the hire request. ResponseCallback then applies the new balances, records the
 * choice in SupporterManager and closes the outer panel. The profile picture is fetched the first
 * time the row becomes visible after each enable.
 */
using System;
using System.Collections.Generic;
using GameCharacterDefine;
using MiniJSON;
using GalleTec;
using UnityEngine;

public class SupporterSlot : MonoBehaviour
{
    /// <summary>
    /// Visual states of the single action button; currentButtonType holds the last one applied and
    /// decides whether a click is accepted.
    /// </summary>
    public enum ButtonType
    {
        Coin,
        Gem,
        Select,
        CD,
        Selected,
    }

    public ButtonType currentButtonType;

    public UITexture texProfile;

    public UITexture texCharacter;
    public UISprite spriteGrade;
    public UILabel labelBonus;
    public UILabel labelName;
    
    public GameObject button_Obj;
    public UISprite button_Sprite;
    public UISprite icon_Sprite;
    public UILabel price_Label;
    public UILabel middle_Label;

    public UISprite background_Sprite;

    public GameObject special_Obj;

    public UITexture countrySprite;

    /// <summary>
    /// Stays false while a Play method is filling fields, so Update does not refresh the button
    /// against a half-set slot.
    /// </summary>
    private bool isComplete = false;

    public CharacterReadySupportInfo mCharacterReadySupportInfo;


    string m_uid = null;
    string m_name = null;
    string m_profileURL = null;

    /// <summary>
    /// These two fields and m_special_name are copies taken at click time, and they are written
    /// into mCharacterReadySupportInfo only after a successful hire.
    /// </summary>
    string m_supporterprofileURL = null;
    string m_country = null;

    string m_supportcountry = null;

    int m_charID;

    int m_charLevel;

    string m_charName;

    string m_special_name;

    int m_equipID;

    int m_equipLevel;

    CommonDefine.SupporterType m_supporterType;

    /// <summary>
    /// Last whole-second cooldown value seen by UpdateFriendButton; the button is rebuilt only when
    /// this value changes.
    /// </summary>
    int m_lastEndTime = 0;

    /// <summary>
    /// Limits the profile download to one request per enable cycle; OnDisable clears it again.
    /// </summary>
    bool m_isLoadProfile = false;
    
    /// <summary>
    /// The price is kept apart from what the button shows, so CheckButton can restore it once the
    /// slot is no longer the selected one.
    /// </summary>
    CommonDefine.CostType m_costType;
    int m_cost = 0;

    public UIPopupPanelSupporterSelect m_outPanel;

    void Awake()
    {
        UIEventListener.Get(button_Obj).onClick += OnClickFunction;
    }

	void Update ()
    {
        if(isComplete)
            UpdateFriendButton();
	}

    void OnBecameVisible()
    {
        // Only a non-empty URL starts a load, so special slots, which set m_profileURL to empty,
        // never request one. The flag is set right after the request starts so later visibility
        // events do not repeat it.
        if (m_isLoadProfile == false && string.IsNullOrEmpty(m_profileURL) == false)
        {
            WWWManager.Instance.LoadWWWAsync(m_profileURL, ProfileLoadComplete);

            m_isLoadProfile = true;
        }
    }

    /// <summary>
    /// Shows Selected when the game's current supporter uses this slot's character, otherwise falls
    /// back to the stored price. It runs after a successful hire so the newly chosen slot switches
    /// to Selected.
    /// </summary>
    public void CheckButton()
    {
        SupporterInfo s = SupporterManager.Instance.GetCurrentSupporter(GameData.Instance.CurrentGame);
        if (s != null && s.CharacterID == m_charID)
        {
            SetButtonType(ButtonType.Selected);
        }
        else
        {
            UpdateCostInfo(m_costType, m_cost);
        }
    }

	/// <summary>
	/// Clearing the flag means a pooled or hidden slot loads its profile again the next time it
	/// becomes visible.
	/// </summary>
	void OnDisable()
	{
        m_isLoadProfile = false;
	}

#region 버튼관련
    /// <summary>
    /// Each case chooses which of the two labels is visible, swaps the button sprite, and shows the
    /// currency icon only for the priced states. The text argument is the price for Coin and Gem
    /// and the remaining time for CD, and it is ignored for the other states.
    /// </summary>
    void SetButtonType(ButtonType type, string text = "")
	{
        currentButtonType = type;

        switch (type)
        {
            case ButtonType.Coin:
            {
                middle_Label.gameObject.SetActive(false);
                
                price_Label.gameObject.SetActive(true);
                price_Label.text = text;

                button_Sprite.spriteName = "Character-yo-BTN";

                icon_Sprite.spriteName = "HOME_COIN_ICON";
                // The icon is set to its native size first, and its resulting scale is then cut to
                // 70 percent on x and y.
                icon_Sprite.MakePixelPerfect();
                Vector3 scale = icon_Sprite.transform.localScale;
                icon_Sprite.transform.localScale = new Vector3(scale.x * 0.7f, scale.y * 0.7f, 1.0f);

                icon_Sprite.gameObject.SetActive(true);
                break;
            }
            case ButtonType.Gem:
            {
                middle_Label.gameObject.SetActive(false);

                price_Label.gameObject.SetActive(true);
                price_Label.text = text;
                
                button_Sprite.spriteName = "Character-yo-BTN";

                icon_Sprite.spriteName = "HOME_GEM_ICON";
                icon_Sprite.MakePixelPerfect();
                Vector3 scale = icon_Sprite.transform.localScale;
                icon_Sprite.transform.localScale = new Vector3(scale.x * 0.7f, scale.y * 0.7f, 1.0f);

                icon_Sprite.gameObject.SetActive(true);
                break;
            }
            case ButtonType.Select:
            {
                middle_Label.gameObject.SetActive(true);

                price_Label.gameObject.SetActive(false);
                
                middle_Label.text = GalleTec.Localization.GetString("Ready", "select");

                button_Sprite.spriteName = "Character-store-g-BTN";

                icon_Sprite.gameObject.SetActive(false);
                break;
            }
            case ButtonType.Selected:
            {
                middle_Label.gameObject.SetActive(true);

                price_Label.gameObject.SetActive(false);

                middle_Label.text = GalleTec.Localization.GetString("Ready", "selected");

                button_Sprite.spriteName = "Character-store-gray-BTN";

                icon_Sprite.gameObject.SetActive(false);
                break;
            }
            case ButtonType.CD:
            {
                middle_Label.gameObject.SetActive(true);

                price_Label.gameObject.SetActive(false);

                middle_Label.text = text;

                button_Sprite.spriteName = "Character-store-gray-BTN";

                icon_Sprite.gameObject.SetActive(false);
                break;
            }
        }
        
    }
#endregion
#region 스페셜슬롯
    /// <summary>
    /// Fills the slot for a special supporter at the character's max level and the max level of the
    /// equipment's type. It empties the player fields and marks the type Special, so
    /// UpdateFriendButton leaves the button alone.
    /// </summary>
    public void PlaySpecialSlot(int charID, int equipID, CommonDefine.CostType costType, int cost)
    {
        isComplete = false;

        special_Obj.SetActive(true);
        texProfile.gameObject.SetActive(false);

        this.gameObject.SetActive(true);

        // 캐릭터 정보
        GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);
        EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipID);

        background_Sprite.spriteName = "partner-p-bg";
        string charName = string.Empty;
        int level = 0;
        // Missing character info leaves the name empty and the level at 0, and UpdateCharacterInfo
        // then hides the grade sprite.
        if (charInfo != null)
        {
            charName = Localization.GetString("CharName", charInfo.Name);
            level = charInfo.MaxLevel;

            m_charName = charName;
        }
        int equipLevel = 0;
        if (equipInfo != null)
        {
            equipLevel = EquipmentInfoManager.Instance.GetMaxLevel(equipInfo.EquipType);
        }

        m_uid = string.Empty;
        m_name = string.Empty;
        m_profileURL = string.Empty;
        // Special slots have no owning player, so a fixed country code is what gets passed to the
        // flag loader.
        m_country = "UN";
        m_charID = charID;
        m_charLevel = level;
        m_equipID = equipID;
        m_equipLevel = equipLevel;
        m_supporterType = CommonDefine.SupporterType.Special;
        m_costType = costType;
        m_cost = cost;

        UpdateCharacterInfo(charInfo, level);
        UpdateLabelInfo(charName, charID, level, equipID, equipLevel, true);

        SupporterInfo data = SupporterManager.Instance.GetCurrentSupporter(GameData.Instance.CurrentGame);
        // If the game already uses this character, only the local costType turns into Selected;
        // m_cost and m_costType keep the real price.
        if(data !=null && data.CharacterID == charID)
        {
            costType = CommonDefine.CostType.Selected;
        }

        UpdateCostInfo(costType, cost);

        StartCoroutine(AssetBundleManager.Instance.LoadFlag(countrySprite, m_country, null));

        isComplete = true;
    }
#endregion
    
#region 친구슬롯
    /// <summary>
    /// Fills the slot for another player's character. isFriend picks Friend or OtherUser, which
    /// decides which cooldown UpdateFriendButton reads. m_costType and m_cost are not touched here,
    /// so they keep the values the pooled object held before.
    /// </summary>
    public void PlayFriendSlot(string uid, string name, string profileURL, string country, int charID, int charLevel,
                                int equipID, int equipLevel, bool isFriend)
	{
        isComplete = false;

        special_Obj.SetActive(false);
        texProfile.gameObject.SetActive(false);

        this.gameObject.SetActive(true);
        background_Sprite.spriteName = "partner-bg-bg";

        m_supporterType = isFriend ? CommonDefine.SupporterType.Friend : CommonDefine.SupporterType.OtherUser;

        m_uid = uid;
        m_name = name;
        m_profileURL = profileURL;
        m_country = country;
        m_charID = charID;
        m_charLevel = charLevel;
        m_equipID = equipID;
        m_equipLevel = equipLevel;
        
        // 캐릭터 정보
        GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);

        UpdateCharacterInfo(charInfo, charLevel);
        UpdateLabelInfo(name, charID, charLevel, equipID, equipLevel, false);
        
        StartCoroutine(AssetBundleManager.Instance.LoadFlag(countrySprite, m_country, null));

        // The button state is set immediately instead of waiting for the next Update.
        UpdateFriendButton();
        
        isComplete = true;
    }

    void UpdateCharacterInfo(GameCharacterInfo charInfo, int level)
    {
        // Without character info only the grade sprite is hidden, and the character texture keeps
        // whatever it showed before.
        if (charInfo == null)
        {
            EmptyCharacterInfo();
            return;
        }

        texCharacter.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(charInfo.AssetID);
        
        spriteGrade.spriteName = SpriteNames.GetCharacterGrade(charInfo.Grade);
    }

    void EmptyCharacterInfo()
    {
        spriteGrade.gameObject.SetActive(false);
    }

    void UpdateLabelInfo(string name, int charID, int charLevel, int equipID, int equipLevel, bool isSpecial)
    {
        labelName.text = Localization.GetString("CharName", name);

        // SupporterManager returns the bonus as a fraction, which is scaled by 100 and turned into
        // an int by Utilities.LoadInt before it fills the bonus label.
        float bonus01 = SupporterManager.GetScoreBonus01(charID, charLevel, equipID, equipLevel, isSpecial);
        int bonus100 = Utilities.LoadInt(bonus01 * 100.0f, 0);

        labelBonus.text = Localization.GetString("Original", "Supporter_ScoreBonus", bonus100);
    }

    /// <summary>
    /// Cost types other than Cash, GameMoney and Selected match no branch and leave the button as
    /// it was.
    /// </summary>
    void UpdateCostInfo(CommonDefine.CostType costType, int cost)
    {
        if (costType == CommonDefine.CostType.Cash)
        {
            SetButtonType(ButtonType.Gem, cost.ToString("N0"));
        }
        else if (costType == CommonDefine.CostType.GameMoney)
        {
            SetButtonType(ButtonType.Coin, cost.ToString("N0"));
        }
        else if (costType == CommonDefine.CostType.Selected)
        {
            SetButtonType(ButtonType.Selected);
        }
    }

    /// <summary>
    /// Seconds left are the stored cooldown end minus TimeHelper.realtimeSinceStartup, truncated to
    /// int. Friend slots read a cooldown kept per player uid, and other players' slots read the one
    /// kept per game.
    /// </summary>
    void UpdateFriendButton()
    {
        if (m_supporterType == CommonDefine.SupporterType.Special)
        {
            return;
        }

        int endTime = 0;
        
        if (m_supporterType == CommonDefine.SupporterType.Friend)
        {
            endTime = (int)(SupporterManager.Instance.GetFriendCooltime(m_uid) - TimeHelper.realtimeSinceStartup);
        }
        else
        {
            endTime = (int)(SupporterManager.Instance.GetCooltime(GameData.Instance.CurrentGame) - TimeHelper.realtimeSinceStartup);
        }

        // Skips work while the whole-second value is unchanged, so the sprite and label change at
        // most once per second instead of every frame.
        if (m_lastEndTime != endTime)
        {
            if (endTime > 0)
            {
                string timeText = string.Empty;
                
                // For example, 5400 seconds gives 5400 / 3600 = 1 hour. 150 seconds gives (150 /
                // 60) % 60 = 2 minutes, and 45 seconds gives 0 minutes.
                if (endTime >= 3600)
                {
                    timeText = Localization.GetString("Original", "Supporter_Cooltime_Hour", endTime / 3600);
                }
                else
                {
                    timeText = Localization.GetString("Original", "Supporter_Cooltime_Min", (endTime / 60) % 60);
                }

                SetButtonType(ButtonType.CD, timeText);
            }
            else
            {
                // Once the cooldown is over the button turns to Select, except in a slot whose
                // character ID is -1, which keeps its last state.
                if (m_charID != -1)
                {
                    SetButtonType(ButtonType.Select);
                }
            }
        }

        m_lastEndTime = endTime;
    }

    /// <summary>
    /// Sends the stored slot fields as the hire request, and ResponseCallback handles the reply.
    /// </summary>
    void Summon()
    {
        CSApi.Instance.SummonMercenary(GameData.Instance.CurrentGame, m_supporterType, m_uid, m_charID, m_charLevel,
                                        m_equipID, m_equipLevel, ResponseCallback);
    }

    void OnClickFunction(GameObject go)
    {
        if (go == button_Obj)
        {
            // Clicks in the CD and Selected states are ignored, so a slot on cooldown or already
            // in use cannot be hired again from here.
            if(currentButtonType != ButtonType.CD && currentButtonType != ButtonType.Selected)
            {
                SupporterInfo data = SupporterManager.Instance.GetCurrentSupporter(GameData.Instance.CurrentGame);
                if (data != null)
                {
                    // With a supporter already chosen, a confirmation naming the cost in diamonds
                    // or coins appears, and Summon runs only when it is accepted.
                    if(!string.IsNullOrEmpty(data.CharacterID.ToString()))
                    { 
                        string add_name = m_costType == CommonDefine.CostType.Cash ? Localization.GetString("Common", "diamond") : Localization.GetString("Common", "coin");
                        string str = Localization.GetString("Message", "supporter_buysecond_2", m_cost.ToString("N0"), add_name);
                        MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.HireSupporter, str, Summon, null);

                        // The snapshot is taken when the popup opens, not when it is confirmed.
                        m_supportcountry = m_country;
                        m_supporterprofileURL = m_profileURL;
                        m_special_name = m_charName;
                    }
                    else
                    {
                        if (IsSpecial)
                        {
                            string str = Localization.GetString("Original", "MessageBox_HireSpecial_" + m_costType.ToString(), m_cost);
                            MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.HireSupporter, str, Summon, null);

                            m_supportcountry = m_country;
                            m_supporterprofileURL = m_profileURL;
                            m_special_name = m_charName;
                        }
                        else
                        {
                            Summon();

                            m_supportcountry = m_country;
                            m_supporterprofileURL = m_profileURL;
                            m_special_name = m_charName;
                        }
                    }
                }
                else
                {
                    // Without an existing supporter, special slots ask for confirmation with a
                    // message picked by cost type, while other players' characters are hired at
                    // once.
                    if (IsSpecial)
                    {
                        string str = Localization.GetString("Original", "MessageBox_HireSpecial_" + m_costType.ToString(), m_cost);
                        MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.HireSupporter, str, Summon, null);

                        m_supportcountry = m_country;
                        m_supporterprofileURL = m_profileURL;
                        m_special_name = m_charName;
                    }
                    else
                    {
                        Summon();

                        m_supportcountry = m_country;
                        m_supporterprofileURL = m_profileURL;
                        m_special_name = m_charName;
                    }
                }
            }
        }
    }

    public void ResponseCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
        {
            // Error code 8 opens the game-money shop and 9 opens the cash shop. Any other failure
            // ends here without a message.
            if (errorCode == 8)
            {
                CashShopManager.Instance.PlayShopGameMoney(true);
            }
            else if (errorCode == 9)
            {
                CashShopManager.Instance.PlayShopCash(true);
            }

            return;
        }

        // The reply must hold both balance keys, because the dictionary lookup throws when one is
        // missing.
        var dic = (Dictionary<string, object>)Json.Deserialize(responseData);

        int moneyAfter = Convert.ToInt32(dic["a74"]);
        int cashAfter = Convert.ToInt32(dic["a75"]);

        // The amount spent is the old balance minus the new one, computed before AccountManager is
        // updated. For example, 1000 coins before and 700 after logs a purchase of 300, and a
        // difference of zero or less logs nothing.
        int money = AccountManager.Instance.GameMoney - moneyAfter;
        int cash = AccountManager.Instance.Cash - cashAfter;

        if(money > 0)
        {
            GalleTec.API.EventLog("PURCHASE_ITEM", "0", money.ToString(), "Supporter_" + m_charID.ToString());
        }
        if(cash > 0)
        {
            GalleTec.API.EventLog("PURCHASE_ITEM", "1", cash.ToString(), "Supporter_" + m_charID.ToString());
        }

        AccountManager.Instance.SetCash(cashAfter);
        AccountManager.Instance.SetGameMoney(moneyAfter, false);

        //배경 연출 변경
        mCharacterReadySupportInfo.country = m_supportcountry;
        // The ready screen gets the values captured at click time, not the slot's current fields.
        mCharacterReadySupportInfo.profileURL = m_supporterprofileURL;
        mCharacterReadySupportInfo.special_name = m_special_name;

        // Records the hire for the current game first, so that CheckButton reads it back and shows
        // this slot as Selected.
        SupporterManager.Instance.SetCurrentSupporter(GameData.Instance.CurrentGame, m_uid, m_name, m_profileURL, m_charID,
                                                        m_charLevel, m_equipID, m_equipLevel, m_supporterType);

        CheckButton();

        if (m_outPanel != null)
        {
            m_outPanel.Out();
        }
    }

    public void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
    {
        // A failed download leaves the profile texture hidden, as the Play methods left it.
        if (false == WWWManager.IsSuccessWWWObject(wwwObject))
        {
            return;
        }

        texProfile.mainTexture = wwwObject.Texture;
        texProfile.gameObject.SetActive(true);
    }
#endregion

    /// <summary>
    /// True only for slots filled by PlaySpecialSlot.
    /// </summary>
    bool IsSpecial
    {
        get
        {
            return m_supporterType == CommonDefine.SupporterType.Special;
        }
    }
}
