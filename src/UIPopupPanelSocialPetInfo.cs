/*
 * Shows the social pet's three progress areas: level experience, gold the pet has saved over time,
 * and gift points toward rewards. Each area has a button that is lit and clickable only when its
 * action is available. Refresh redraws all three on entry and focus, and OnUpdate redraws the gold
 * area every frame but touches widgets only when the capped amount changes. The level and gold
 * buttons send server requests. Their callbacks parse the JSON reply, update account and manager
 * state, then either play the gold particle effect or open the level-up popup. The gift button
 * opens the reward popup.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class UIPopupPanelSocialPetInfo : UIPopupPanel
{
    public UIPopupPanelSocialPetLevelUp uiPopupPanelLevelUp;
    public UIPopupPanelSocialPetReward uiPopupPanelReward;

    public GameObject btnLevel;
    public GameObject btnGold;
    public GameObject btnCompensation;

    public GameObject goldGetObject;
    public GameObject giftAlarm_Obj;

    public UILabel labelLevel;
    public UILabel labelExp;

    public UILabel labelGold;
    public UILabel labelSaveGold;

    public UILabel labelGiftPoint;
    public UILabel labelGoldGet;
    public UILabel labelCompensationNum;

    public UISprite spriteExpBar;
    public UISprite spriteGoldBar;
    public UISprite spriteGiftPointBar;
    public ParticleSystem[] particleGoldGet;
    public UILabel title_Label;
    public UILabel level_Up_Label;
    public UILabel get_Coin_Label;
    public UILabel get_Gift_Label;
    public UILabel level_Title_Label;
    public UILabel level_Des_Label;
    public UILabel level_1_Label;
    public UILabel level_2_Label;
    public UILabel level_3_Label;
    public UILabel level_4_Label;
    public UILabel gift_Title_Label;
    public UILabel gift_Des_Label;
    public UILabel gift_1_Label;
    public UILabel gift_2_Label;

    public GameObject pet_Obj;

    /// <summary>
    /// OnIn calls Awake itself if Unity has not run it yet; this flag keeps the click handlers from
    /// being added twice.
    /// </summary>
    bool m_isAwake = false;

    /// <summary>
    /// Last gold amount drawn; starting at -1 makes the first UpdateSaveGoldTime redraw for any
    /// non-negative amount.
    /// </summary>
    int m_iSavedGameMoney = -1;

    void Awake()
    {
        if (m_isAwake == false)
        {
            UIEventListener.Get(btnLevel).onClick += OnClickFunc;
            UIEventListener.Get(btnGold).onClick += OnClickFunc;
            UIEventListener.Get(btnCompensation).onClick += OnClickFunc;

            m_isAwake = true;
        }
    }

    protected override void OnIn(bool isFirstCall)
    {
        if (m_isAwake == false)
        {
            Awake();
        }

        // Hides a gold-get effect left over from an earlier collection.
        goldGetObject.SetActive(false);

        Refresh();
        pet_Obj.SetActive(true);
        LanguageCheck();
    }

    protected override void OnOut()
    {
        // 클스 콜라이더 ON
        TutorialManagerCles.Instance().SetClesCollider(true);
    }

    void LanguageCheck()
    {
        title_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "title");
        level_Up_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "level_up");
        get_Coin_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "get_coin");
        get_Gift_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "get_gift");
        level_Title_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "level_title");
        level_Des_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "level_des");
        level_1_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "level_1");
        level_2_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "level_2");
        level_3_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "level_3");
        level_4_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "level_4");
        gift_Title_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "gift_title");
        gift_Des_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "gift_des");
        gift_1_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "gift_1");
        gift_2_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "gift_2");
    }

    protected override void OnFocus()
    {
        Refresh();
        pet_Obj.SetActive(true);
    }

    protected override void OnLostFocus()
    {
        // The pet object is hidden while another popup has focus and is shown again by OnFocus or
        // OnIn.
        pet_Obj.SetActive(false);
    }

    protected override void OnUpdate()
    {
        // Gold keeps growing while the panel is open, so this runs every frame; the early check in
        // UpdateSaveGoldTime keeps the redraw cheap.
        UpdateSaveGoldTime();
    }

    void Refresh()
    {
        // 레벨정보 초기화
        InitLevelInfo();
        // 기프트포인트 초기화
        InitGiftPoint();

        // 세이브 골드 갱신.
        UpdateSaveGoldTime();
    }

    void InitLevelInfo()
    {
        // Ratio of experience to the level's requirement: 30 of 120 gives 0.25 and a label of 25
        // percent.
        bool isCanLevelUp = SocialPetInfoManager.Instance.GetSocialPetExp() >= SocialPetInfoManager.Instance.GetSocialPetMaxExp();
        float exp = (float)SocialPetInfoManager.Instance.GetSocialPetExp() / SocialPetInfoManager.Instance.GetSocialPetMaxExp();
        float expPercent = exp * 100.0f;
        // A maximum of -1 marks the top level; without this override the test 'exp >= -1' would
        // enable level-up and the ratio would come out negative.
        if (SocialPetInfoManager.Instance.GetSocialPetMaxExp() == -1) // 최대 레벨
        {
            isCanLevelUp = false;
            exp = 1;
            expPercent = 100;
        }

        // Keeps the bar in 0..1 and the label in 0..100 when experience passes the requirement,
        // e.g. 150 of 120 gives 1.25, clamped to 1.
        exp = Mathf.Clamp(exp, 0, 1);
        expPercent = Mathf.Clamp(expPercent, 0, 100);

        // 정보
        labelLevel.text = SocialPetInfoManager.Instance.GetSocialPetLevel().ToString();
        labelExp.text = GalleTec.Localization.GetString("Original", "Percent", expPercent);

        spriteExpBar.fillAmount = exp;

        // 레벨 업 버튼
        UISprite btnBgSprite = btnLevel.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
        btnBgSprite.spriteName =
            isCanLevelUp ? 
            "Character-yo-BTN" : "Character-store-gray-BTN";
        btnLevel.GetComponent<BoxCollider>().enabled = isCanLevelUp;
    }

    void UpdateSaveGoldTime()
    {
        // Per-unit amount times whole units of 60 in SavedGameMoneyTime: a rate of 5 with a time
        // of 130 gives (int)2.16 = 2 units, so 10 gold before the cap.
        int saveMoney = SocialPetInfoManager.Instance.GetSocialPetSaveGameMoney() * (int)(AccountManager.Instance.SavedGameMoneyTime / 60.0f);

        if (saveMoney >= CommonDefine.ContentsDefine.i32GainSaveGameMoneyMax)
        {
            saveMoney = CommonDefine.ContentsDefine.i32GainSaveGameMoneyMax;
        }

        // Skips all widget work on frames where the capped amount is unchanged.
        if (m_iSavedGameMoney != saveMoney)
        {
            // Fill of the gold bar against the cap: 10 of a 100 cap gives 0.1.
            float percent = (float)saveMoney / CommonDefine.ContentsDefine.i32GainSaveGameMoneyMax;

            percent = Mathf.Clamp(percent, 0, 1);

            labelGold.text = GalleTec.Localization.GetString("Original", "SocialPetSaveGameMoney", saveMoney);

            // 분당 저장량은 최대가 되어도 그대로 표시한다.
            labelSaveGold.text = GalleTec.Localization.GetString("Original", "SocialPetSaveGameMoneyPerMin", SocialPetInfoManager.Instance.GetSocialPetSaveGameMoney());
            spriteGoldBar.fillAmount = percent;

            m_iSavedGameMoney = saveMoney;

            UISprite btnBgSprite = btnGold.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
            btnBgSprite.spriteName =
                saveMoney > 0 ?
                "Character-yo-BTN" : "Character-store-gray-BTN";
            // The gold button is clickable only when there is gold to collect.
            btnGold.GetComponent<BoxCollider>().enabled = saveMoney > 0;
        }
    }

    void InitGiftPoint()
    {
        // Full reward units and the remainder: 25 points with a cost of 10 give 2 claimable
        // rewards, "5/10", a 0.5 fill, and an enabled button with the alarm shown.
        int menthCount = AccountManager.Instance.GiftPoint / CommonDefine.ContentsDefine.i32SpendGiftPointForReward;
        int curPoint = AccountManager.Instance.GiftPoint % CommonDefine.ContentsDefine.i32SpendGiftPointForReward;
        float percent = (float)curPoint / CommonDefine.ContentsDefine.i32SpendGiftPointForReward;

        bool isCanCompensation = menthCount > 0;

        percent = Mathf.Clamp(percent, 0, 1);

        labelGiftPoint.text = string.Format("{0}/{1}", curPoint, CommonDefine.ContentsDefine.i32SpendGiftPointForReward);
        labelCompensationNum.text = menthCount.ToString();

        spriteGiftPointBar.fillAmount = percent;

        UISprite btnBgSprite = btnCompensation.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
        btnBgSprite.spriteName =
            isCanCompensation ?
            "Character-yo-BTN" : "Character-store-gray-BTN";
        btnCompensation.GetComponent<BoxCollider>().enabled = isCanCompensation;
        // 인연선물 알림
        giftAlarm_Obj.SetActive(isCanCompensation);
    }

    void PlayGoldGet(int gold)
    {
        // Turning the effect object off and then on re-enables it even if an earlier collection
        // left it active.
        if (goldGetObject.activeSelf)
        {
            goldGetObject.SetActive(false);
        }
        goldGetObject.SetActive(true);

        labelGoldGet.text = GalleTec.Localization.GetString("Original", "SocialPetSaveGameMoneyGet", gold);

        // Picks a particle tier by amount: 100 or more selects 2, 30 to 99 selects 1, and anything
        // lower, including 0 or negatives, selects 0; e.g. 45 gold selects 1.
        int select = 0;
        if (gold >= 100)
        {
            select = 2;
        }
        else if (gold >= 30)
        {
            select = 1;
        }
        else
        {
            select = 0;
        }

        for (int i = 0; i < particleGoldGet.Length; i++)
        {
            // Only the particle system at the selected index stays active; the others are turned
            // off.
            particleGoldGet[i].gameObject.SetActive(select == i);

            if (particleGoldGet[i].gameObject.activeSelf)
            {
                // Stopping before playing restarts the emission from the beginning.
                particleGoldGet[i].Stop();
                particleGoldGet[i].Play();
            }
        }
    }

    void OnClickFunc(GameObject go)
    {
        if (go == btnLevel)
        {
            LevUpSocialPet();
        }
        else if (go == btnGold)
        {
            GainGameMoneySocialPet();
        }
        else if (go == btnCompensation)
        {
            CompensationGet();
        }
    }

    void CompensationGet()
    {
          UIPopupPanelManager.PlayPopup(uiPopupPanelReward);
    }

    void GainGameMoneySocialPet()
    {
        // The same uncapped amount as the display; the request is sent only when it is positive.
        int saveMoney = SocialPetInfoManager.Instance.GetSocialPetSaveGameMoney() * (int)(AccountManager.Instance.SavedGameMoneyTime / 60.0f);
        if (saveMoney > 0)
        {
            CSApi.Instance.GainGameMoneySocialPet(GainGameMoneySocialPetCallback);
        }
    }

    void GainGameMoneySocialPetCallback(bool isSuccess, int errorCode, string responseData)
    {
        // On failure nothing changes and the button stays as drawn.
        if (isSuccess == false)
        {
            return;
        }

        var responseDictionary = Json.Deserialize(responseData) as Dictionary<string, object>;

        // The value is used as the new balance, and the gain shown is its difference from the old
        // one: 1000 before and 1250 returned shows 250.
        int amount = Convert.ToInt32(responseDictionary["a74"]);

        // 금액차이.
        int beforeGameMoney = AccountManager.Instance.GameMoney;
        AccountManager.Instance.SetGameMoney(amount, false);
        // Resets the saved-time counter, so the next UpdateSaveGoldTime computes 0 and grays the
        // gold button.
        AccountManager.Instance.SetSavedGameMoneyTime(0);

        int getGold = amount - beforeGameMoney;
        PlayGoldGet(getGold);
    }

    void LevUpSocialPet()
    {
        // The request is sent without a client-side check; InitLevelInfo enables this button's
        // collider only when experience has reached the requirement.
        CSApi.Instance.LevUpSocialPet(LevUpSocialPetCallback);
    }

    void LevUpSocialPetCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }

        var responseDictionary = Json.Deserialize(responseData) as Dictionary<string, object>;

        // The new level and the remaining gift point; they are stored in the pet manager after the
        // reward is applied.
        int iLevel = Convert.ToInt32(responseDictionary["a86"]);
        int leftGiftPoint = Convert.ToInt32(responseDictionary["a88"]);

        // 보상 정보.
        int charID = -1;
        // The reward type decides which fields are read: the x08 item list for consumables, b13
        // for money, cash and stamina (passed to the setters as the new value), and a39, a40 and
        // a05 for a character.
        CommonDefine.SocialPetRewardType rewardType = (CommonDefine.SocialPetRewardType)Convert.ToInt32(responseDictionary["b31"]);
        if (rewardType == CommonDefine.SocialPetRewardType.ConsumeItem)
        {
            if (responseDictionary.ContainsKey("x08"))
            {
                List<object> rewardList = (List<object>)responseDictionary["x08"];
                // Each entry is added to the count the player already holds.
                foreach (object obj in rewardList)
                {
                    Dictionary<string, object> item = (Dictionary<string, object>)obj;

                    CommonDefine.StoreConsumeItemID storeItemID = (CommonDefine.StoreConsumeItemID)Convert.ToInt32(item["a56"]);
                    int amount = Convert.ToInt32(item["b13"]);
                    ConsumeItemManager.ConsumeItemType consumeItemType = ConsumeItemManager.Instance.GetItemIdByStoreItemId(storeItemID);
                    ConsumeItemManager.Instance.AddItemCount(consumeItemType, amount);
                }
            }

            
        }
        else if (rewardType == CommonDefine.SocialPetRewardType.GameMoney)
        {
            int amount = Convert.ToInt32(responseDictionary["b13"]);
            AccountManager.Instance.SetGameMoney(amount, false);
        }
        else if (rewardType == CommonDefine.SocialPetRewardType.Cash)
        {
            int amount = Convert.ToInt32(responseDictionary["b13"]);
            AccountManager.Instance.SetCash(amount);
        }
        else if (rewardType == CommonDefine.SocialPetRewardType.Char)
        {
            CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(responseDictionary["a39"]);
            charID = Convert.ToInt32(responseDictionary["a40"]);
            int charLevel = Convert.ToInt32(responseDictionary["a05"]);
            // A character the player already owns is raised to the given level; otherwise it is
            // added at that level.
            GameCharacter gameCharacter = GameCharacterManager.Instance.GetCharacter(game, charID);
            if (gameCharacter != null)
            {
                // 레벨업시켜준다.
                gameCharacter.LevelUp(charLevel);
            }
            else // 캐릭터 추가
            {
                GameCharacterManager.Instance.AddCharacter(game, charID, charLevel);
            }
        }
        else if (rewardType == CommonDefine.SocialPetRewardType.Stamina)
        {
            int amount = Convert.ToInt32(responseDictionary["b13"]);
            AccountManager.Instance.SetStamina(amount);
        }

        SocialPetInfoManager.Instance.SetSocialPet(iLevel, leftGiftPoint);

        // Only a character reward passes its ID, so the level-up popup can show the name and open
        // the character result.
        if (rewardType == CommonDefine.SocialPetRewardType.Char)
        {
            // 레벨 업 알림
            uiPopupPanelLevelUp.InitPopupCharacter(iLevel, rewardType, charID);
        }
        else
        {
            // 레벨 업 알림
            uiPopupPanelLevelUp.InitPopup(iLevel, rewardType);
        }
        // InitPopup runs first so the level and type it stores are ready when the level-up popup's
        // OnIn reads them.
        UIPopupPanelManager.PlayPopup(uiPopupPanelLevelUp);
    }
}
