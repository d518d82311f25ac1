/*
 * Shows a chest's details in a popup and runs the actions offered for it: starting an unlock,
 * speeding it up with gems or a rewarded video, or buying a chest from the shop or an offer. The
 * caller first fills the panel, with SetChest or SetPanelInfo for an owned chest or
 * SetShopPanelInfo for a purchase, and then opens it through In. Button clicks go through
 * OnClickFunction to CSApi requests, and their callbacks refresh the lobby chest list and redraw
 * the panel. While mCurrentChest is set and unlocking, Update redraws the countdown every frame.
 * The isBuying flag blocks closing and repeat purchases while a shop request chain is still
 * pending.
 */
using UnityEngine;
using System.Collections;

using GalleTec;
using System;
public class PopPanel_ChestInfo : GamePanel
{
    public ChestPanel_Lobby mChestPanel_Lobby;
    public GameObject Close_btn;
    public GameObject Arrow_obj;
    public UILabel Title_Label;
    public UILabel ChestName_Label;
    public UISprite ChestKind_Sprite;
    public UISprite LeastBg_Sprite;
    public UILabel LeastTitle_Label;
    public GameObject NoLeast_obj;
    public GameObject HaveLeast_obj;
    public GameObject Item1_obj;
    public UISprite Item1_Sprite;
    public UILabel Item1_Label;
    public GameObject Item2_obj;
    public UISprite Item2_Sprite;
    public UILabel Item2_Label;
    public GameObject Item3_obj;
    public UISprite Item3_Sprite;
    public UILabel Item3_Label;
    public UIGrid mItem_Grid;
    public UILabel TopTitle_Label;
    public UILabel CoinTitle_Label;
    public UILabel CoinAmount_Label;
    public UILabel CardTitle_Label;
    public UILabel CardAmount_Label;
    public UILabel EquipTitle_Label;
    public UILabel EquipAmount_Label;
    public UILabel TimeAreaTitle_Label;
    public UISprite TimeAreaBg_Sprite;
    public GameObject LessTime_obj;
    public UILabel TimerTime_Label;
    public GameObject Confirm_Btn;
    public UISprite ConfirmBg_Sprite;
    public UILabel UnLock_Label;
    public GameObject SpeedUp_obj;
    public UILabel SpeedUp_Label;
    public UILabel Count_Label;
    public GameObject ClockCount_obj;
    /// <summary>
    /// Start sets these layout positions. OnIn and OnGiftBoxStart apply the Lock or the Unlocking
    /// set depending on whether the chest is unlocking.
    /// </summary>
    public Vector3 TitleLabelLock_Position;
    public Vector3 TitleLabelUnlocking_Position;
    public Vector3 LessTimeLock_Position;
    public Vector3 LessTimeUnlocking_Position;
    public Vector3 ClockTimeUnlocking_Postion;
    /// <summary>
    /// Four arrow positions, one for each lobby chest slot. In indexes this array with mindex, so
    /// mindex must be 0 to 3.
    /// </summary>
    public Vector3[] arrowpos = new Vector3[4];
    public GameObject ADSpeedUp_btn;
    public GameObject ADBg_Sprite;
    public GameObject ADIcon_Sprite;
    public UILabel ADTitle_Label;
    public UILabel ADTime_Label;

    // 商店使用
    public GameObject normal_Obj;
    public GameObject buyButton_Obj;
    /// <summary>
    /// Stays -1 after OnOut until SetShopPanelInfo sets it again. Any type other than 1 or 2 leaves
    /// the previous value in place.
    /// </summary>
    private int shopType;  //1:shop 2:offer  其他:錯誤的類別
    private int shopID;    //商店ID  如果 shopType是1 則此ID為檔案內容ID、shopType是2 此ID為timeID 
    private string productID;    //IAP ID
    private int itemID;   //道具ID
    public UILabel buy_Label;     //購買鈕 文字
    public UILabel buyPrice_Label;    //購買價格
    public UISprite price_Sprite; //購買的貨幣類型 金幣或寶石圖示

    public PopPanel_ChestOpen mPopPanel_ChestOpen;    //箱子開啟 的面板
    /// <summary>
    /// Once a purchase succeeds, this flag is not cleared in the callbacks. It stays true until
    /// OnIn runs on the next opening.
    /// </summary>
    private bool isBuying = false;   //是否正在購買
    /// <summary>
    /// Chest last shown by SetShopPanelInfo. OnGiftBoxOpen reads its openID after a purchase.
    /// </summary>
    private CSApi.Chest mShopChest;

    /// <summary>
    /// Applies the localized texts, points the arrow at the slot in mindex and refreshes the lobby
    /// chests. It hides the timer area before the base transition; OnIn shows it again only when an
    /// owned chest is set.
    /// </summary>
    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        InitialText();

        arrowpos[0] = new Vector3(-382, -456, 0);
        arrowpos[1] = new Vector3(-131, -456, 0);
        arrowpos[2] = new Vector3(128, -456, 0);
        arrowpos[3] = new Vector3(382, -456, 0);
        // mindex comes from an earlier SetChest or SetPanelInfo call. An index outside 0 to 3
        // would throw here.
        Arrow_obj.transform.localPosition = arrowpos[mindex];

        mChestPanel_Lobby.RefreshChest();



        ClockCount_obj.SetActive(false);
        TimeAreaTitle_Label.gameObject.SetActive(false);
        LessTime_obj.SetActive(false);
        base.In(action);
    }
    private bool close = false;
    /// <summary>
    /// Places the timer area for the chest's state and shows it. A shop chest leaves mCurrentChest
    /// null, so the timer area stays hidden.
    /// </summary>
    protected override void OnIn()
    {
        isBuying = false;
        if (mCurrentChest != null)
        {
            if (mCurrentChest.isOpening)
            {
                // The clock icon is moved only for an unlocking chest. In the locked branch it
                // keeps whatever position it had last.
                ClockCount_obj.transform.localPosition = ClockTimeUnlocking_Postion;
                TimeAreaTitle_Label.transform.localPosition = TitleLabelUnlocking_Position;
                LessTime_obj.transform.localPosition = LessTimeUnlocking_Position;
            }
            else
            {
                TimeAreaTitle_Label.transform.localPosition = TitleLabelLock_Position;
                LessTime_obj.transform.localPosition = LessTimeLock_Position;
            }

            ClockCount_obj.SetActive(true);
            TimeAreaTitle_Label.gameObject.SetActive(true);
            LessTime_obj.SetActive(true);
        }
    } protected override void OnOut()
    {
        mCurrentChest = null;
        shopType = -1;
    }
    void Start()
    {
        // Sets the layout positions at startup, so values set in the inspector are overwritten.
        // All four buttons share one click handler.
        ClockTimeUnlocking_Postion = new Vector3(-400, -269, 0);
        TitleLabelLock_Position = new Vector3(-29, 17, 0);
        TitleLabelUnlocking_Position = new Vector3(-121, 24, 0);
        LessTimeLock_Position = new Vector3(-152, -278, 0);
        LessTimeUnlocking_Position = new Vector3(-248, -278, 0);
        TimeAreaTitle_Label.transform.localPosition = TitleLabelLock_Position;
        LessTime_obj.transform.localPosition = LessTimeLock_Position;
        UIEventListener.Get(Confirm_Btn).onClick += OnClickFunction;
        UIEventListener.Get(Close_btn).onClick += OnClickFunction;
        UIEventListener.Get(ADSpeedUp_btn).onClick += OnClickFunction;

        UIEventListener.Get(buyButton_Obj).onClick += OnClickFunction;
    }

    void Update()
    {
        // Escape closes the panel only when it is the topmost popup and no tutorial is running.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GamePanelManager.Instance.CurrentPopPanel == this && !MainLobby.Instance.IsTeaching)
            {
                GamePanelManager.Instance.ClosePopup(this);
            }
        }

        if (mCurrentChest != null)
        {
            if (mCurrentChest.isOpening)
            {
                // The countdown comes from the shared "Chest.remainTime" timer, not from the chest
                // object. The chest's own remainTime is used only once, by SetPanelInfo.
                double TimeLeft = Utilities.GetTimerInterval("Chest.remainTime");

                // Turns the seconds into a TimeSpan. For example, 3725 s shows 1 hr, 02 min, 05
                // sec. Hours are the whole hours, days included, and seconds are always shown, with
                // two digits.
                var t = DateTime.Now.AddSeconds(TimeLeft);
                var timeSpan = t.Subtract(DateTime.Now);

                TimerTime_Label.text = ((int)timeSpan.TotalHours != 0 ? Localization.GetString("Common", "time_hr", (int)timeSpan.TotalHours) : "") +
                    (timeSpan.Minutes != 0 ? Localization.GetString("Common", "time_min", timeSpan.Minutes.ToString("00")) : "") +
                    Localization.GetString("Common", "time_sec", timeSpan.Seconds.ToString("00"));
            }
        }
    }

    /// <summary>
    /// One handler for all buttons, told apart by reference. Close and buy are ignored while
    /// isBuying is set, but confirm and the video-ad button are not.
    /// </summary>
    private void OnClickFunction(GameObject btn)
    {
        if (btn == Close_btn && !isBuying)
        {
            GamePanelManager.Instance.ClosePopup(this);
        }
        else if (Confirm_Btn == btn)
        {
            // Confirm does two jobs. For a locked chest it starts the unlock. For a chest that is
            // already unlocking it buys a speed-up.
            if (!mCurrentChest.isOpening)
            {
                // Only one chest can unlock at a time. If the lobby reports one already unlocking,
                // an error message is shown and no request is sent.
                if (!mChestPanel_Lobby.isOpeningChest)
                {
                    MainLobby.Instance.NextTutorial();
				
                    CSApi.Instance.GiftBoxStart(
                        mid,
                        new CSApi.OnCallback(OnGiftBoxStart),
                        null
                    );
                }
                else
                {
                    GamePanelManager.Instance.PlayMessage(
                        Localization.GetString("Common", "box"),
                        Localization.GetString("Box", "box_error_1")
                    );
                }
            }
            else
            {
                // Until tutorial step 700 is complete, the speed-up is bought at once without
                // asking. After that, a dialog shows the gem cost and calls BuySpeedUp on
                // confirmation.
                if (!MainLobby.Instance.HasCompleteTutorial(700))
                {
                    BuySpeedUp();
                }
                else
                {
                    GamePanelManager.Instance.PlayMessage(
                        Localization.GetString("Common", "box"),
                        Localization.GetString("Box", "cdtime_buy_desc", mCurrentChest.cost),
                        BuySpeedUp,
                        null
                    );
                }
            }
        }
        else if (buyButton_Obj == btn && !isBuying)
        {
            // The purchase is refused when equipment storage is already full, because the chest is
            // opened right after it is bought.
            if(AccountManager.Instance.EquipHaveCount>=AccountManager.Instance.EquipSpacelMax)
            {
                GamePanelManager.Instance.PlayMessage(
                Localization.GetString("Common", "box"),
                Localization.GetString("Box", "box_open_max")
                );
                return;
            }
            // Set before the request so that repeated taps, and the close button, are ignored
            // while the purchase is in progress. It is cleared again when the purchase or its opening
            // fails and when the panel opens (OnIn).
            isBuying = true;

            // shopID is passed twice, in the slot after productID as well. For an offer, productID
            // is the empty string set by SetShopPanelInfo.
            CSApi.Instance.BuyShopMerge(
                shopType,
                shopID,
                productID,
                shopID,
                itemID,
                1,
                new CSApi.OnCallback(OnBuyShopMerge),
                null
            );
        }
        else if (ADSpeedUp_btn == btn)
        {
            ADAPI.ShowVideoAd("ca-app-pub-0000000000000000/0000000000", new ADAPI.OnCallback(OnShowVideoAd), null);

        }
    }


    public CSApi.Chest mCurrentChest = null;
    private int mindex;
    private int mid;
    /// <summary>
    /// A finished video requests a time reduction with use type 0, and 0 is also passed as user
    /// data so OnGiftBoxTimeBack can show the ad reward message. A failed video shows a generic
    /// error after a 0.5 second delay.
    /// </summary>
    void OnShowVideoAd(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            CSApi.Instance.GiftBoxTime(mid, 0, new CSApi.OnCallback(OnGiftBoxTimeBack), 0);
        }
        else
        {
            StartCoroutine(Delay(0.5f, () => GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "title"),
              Localization.GetString("Common", "MessageBox_Error_Common"))));
        }
    }
    IEnumerator Delay(float sec, UnityEngine.Events.UnityAction action)
    {
        yield return new WaitForSeconds(sec);
        action();

    }
    /// <summary>
    /// Checks the cost against Cash locally before sending anything. If there are not enough gems,
    /// a dialog offers to switch to the shop instead.
    /// </summary>
    public void BuySpeedUp()
    {
        if (mCurrentChest.cost <= AccountManager.Instance.Cash)
        {


            // Use type 2 goes to the server and is also passed back as user data. Because it is
            // not 0, OnGiftBoxTimeBack shows no ad reward message for gem purchases.
            int useType = 2;
            MainLobby.Instance.NextTutorial();
            CSApi.Instance.GiftBoxTime(
                mid,
                useType,
                new CSApi.OnCallback(OnGiftBoxTimeBack),
                useType
            );
        }
        else
        {
            GamePanelManager.Instance.PlayMessage(
                Localization.GetString("Common", "box"),
                Localization.GetString("Common", "gem_insufficient"),
                changetoShop,
                null
            );
        }
    }
    /// <summary>
    /// Closes this popup before switching the lobby to the shop view and the matching bottom-bar
    /// button.
    /// </summary>
    public void changetoShop()
    {
        ClosePopup();
        MainLobby.Instance.ShowShop(1);
        MainLobby.Instance.mBotpanel_Lobby.ChangeBtnStatus(2);
    }
    /// <summary>
    /// Second step of a purchase: the server's merge result supplies the item ID, which is then
    /// opened as a gift box. On failure, isBuying is cleared so the player can try again.
    /// </summary>
    private void OnBuyShopMerge(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            int mitemID = CSApi.Instance.GetBuyShopMergeInfo().itemID;
            CSApi.Instance.GiftBoxOpen(
                    mitemID,
                    new CSApi.OnCallback(OnGiftBoxOpen),
                    null
            );
        }
        else
        {
            isBuying = false;
        }
    }
    /// <summary>
    /// On success, the panel closes and the chest-open panel is shown with the rewards and
    /// mShopChest's openID. The lobby's chest data is then refreshed.
    /// </summary>
    void OnGiftBoxOpen(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            ClosePopup();
            MainLobby.Instance.ShowBoxOpen();
            mPopPanel_ChestOpen.SetChestValue(CSApi.Instance.GetChestOpenInfo(), mShopChest.openID);

            mChestPanel_Lobby.SetChestInfo(
                CSApi.Instance.GetChestInfo());
        }
        else
        {
            isBuying = false;
        }
    }
    /// <summary>
    /// Reloads the chest from fresh server data through the lobby's haveChest slot mapping. If the
    /// speed-up finished the unlock, isReady is set and the popup closes. User data 0 marks an
    /// ad-based reduction and shows its reward message.
    /// </summary>
    private void OnGiftBoxTimeBack(bool isSuccess, object mobj)
    {
        if (isSuccess)
        {
            CSApi.Chest mChest = CSApi.Instance.GetChestInfo().chests[mChestPanel_Lobby.haveChest[mindex]];
            SetPanelInfo(mChest, mindex);
            if (mChest.isReady)
            {
                GamePanelManager.Instance.ClosePopup(this);
            }
            MainLobby.Instance.UpdateTopInfo();
            mChestPanel_Lobby.RefreshChest();

            if ((int)mobj == 0)
            {
                GamePanelManager.Instance.PlayMessage(
                Localization.GetString("Box", "btn_cdtime_buy"),
                Localization.GetString("Box", "cdtime_reward_get"));
            }
        }
    }
    /// <summary>
    /// After a successful unlock start, the timer layout switches to the unlocking positions. The
    /// panel is then redrawn from the reloaded chest so the button changes to speed-up.
    /// </summary>
    private void OnGiftBoxStart(bool isSuccess, object mobj)
    {
        if (isSuccess)
        {
            mChestPanel_Lobby.RefreshChest();
            ClockCount_obj.transform.localPosition = ClockTimeUnlocking_Postion;
            TimeAreaTitle_Label.transform.localPosition = TitleLabelUnlocking_Position;
            LessTime_obj.transform.localPosition = LessTimeUnlocking_Position;
            CSApi.Chest mChest = CSApi.Instance.GetChestInfo().chests[mChestPanel_Lobby.haveChest[mindex]];
            SetPanelInfo(mChest, mindex);
        }
    }

    /// <summary>
    /// Only stores the chest and slot index and draws nothing. In uses the index for the arrow, and
    /// OnIn uses the chest for the timer layout.
    /// </summary>
    public void SetChest(CSApi.Chest mChest, int index)
    {
        mCurrentChest = mChest;
        mindex = index;
    }

    //------------------------------
    // SetCurrentChestValue
    //------------------------------
    public void SetPanelInfo(CSApi.Chest mChest, int index)
    {
        // mid is the chest ID sent in the start and time requests. mindex is the slot used to
        // reload the chest after those requests.
        mCurrentChest = mChest;
        mid = mChest.id;
        mindex = index;
        ChestName_Label.text = Localization.GetString("Box", mChest.name, Localization.GetString("Common", "box_level_" + mChest.quality));
        ChestKind_Sprite.spriteName = mChest.spriteID;


        // An icon that is null, empty or "0" means no item. If all three are missing, the "none"
        // marker is shown on a grey background instead of a pink one.
        if ((string.IsNullOrEmpty(mChest.itemIcon_1) || mChest.itemIcon_1 == "0") &&
          (string.IsNullOrEmpty(mChest.itemIcon_2) || mChest.itemIcon_2 == "0") &&
          (string.IsNullOrEmpty(mChest.itemIcon_3) || mChest.itemIcon_3 == "0"))
        {
            NoLeast_obj.SetActive(true);
            LeastBg_Sprite.color = new Color(223f / 255f, 223f / 255f, 223f / 255f);
        }
        else
        {
            NoLeast_obj.SetActive(false);
            LeastBg_Sprite.color = new Color(255f / 255f, 228f / 255f, 227f / 255f);
        }
        Item1_obj.SetActive(!(string.IsNullOrEmpty(mChest.itemIcon_1) || mChest.itemIcon_1 == "0"));
        Item1_Sprite.spriteName = mChest.itemIcon_1;
        Item1_Sprite.MakePixelPerfect();
        Item1_Label.text = "X" + mChest.itemAmount_1.ToString();

        Item2_obj.SetActive(!(string.IsNullOrEmpty(mChest.itemIcon_2) || mChest.itemIcon_2 == "0"));
        Item2_Sprite.spriteName = mChest.itemIcon_2;
        Item2_Sprite.MakePixelPerfect();
        Item2_Label.text = "X" + mChest.itemAmount_2.ToString();

        Item3_obj.SetActive(!(string.IsNullOrEmpty(mChest.itemIcon_3) || mChest.itemIcon_3 == "0"));
        Item3_Sprite.spriteName = mChest.itemIcon_3;
        Item3_Sprite.MakePixelPerfect();
        Item3_Label.text = "X" + mChest.itemAmount_3.ToString();
        CoinAmount_Label.text = mChest.coinMinAmount.ToString("N0");
        CardAmount_Label.text = mChest.charItemMinAmount.ToString();
        EquipAmount_Label.text = mChest.equipMinAmount.ToString();
        // Static text of the remaining time. Unlike Update, each part is left out when it is zero,
        // with no two-digit padding. For example, 3600 s shows only the hour text and 65 s shows
        // "1 min" and "5 sec".
        var timeSpan = new System.TimeSpan(0, 0, mCurrentChest.remainTime);
        TimerTime_Label.text = ((int)timeSpan.TotalHours != 0 ? Localization.GetString("Common", "time_hr", (int)timeSpan.TotalHours) : "") +
            (timeSpan.Minutes != 0 ? Localization.GetString("Common", "time_min", timeSpan.Minutes) : "") +
            (timeSpan.Seconds != 0 ? Localization.GetString("Common", "time_sec", timeSpan.Seconds) : "");
        // Hides the shop buy button, because this panel may have been used for a shop chest
        // before.
        buyButton_Obj.SetActive(false);
        normal_Obj.SetActive(true);
        if (mChest.isOpening)
        {
            ConfirmBg_Sprite.spriteName = "Supply-box_accelerate_BTN";
            TimeAreaBg_Sprite.color = new Color(147f / 255f, 255f / 255f, 224f / 255f);
        }
        else if (mChestPanel_Lobby.isOpeningChest)
        {
            ConfirmBg_Sprite.spriteName = "Supply-box_accelerate_BTN3";
            UnLock_Label.color = new Color(239f / 255f, 239f / 255f, 239f / 255f);
            UnLock_Label.effectColor = new Color(103f / 255f, 103f / 255f, 103f / 255f);
        }
        else
        {
            ConfirmBg_Sprite.spriteName = "Supply-box_Unlocked_BTN";
            TimeAreaBg_Sprite.color = new Color(198f / 255f, 221f / 255f, 249f / 255f);
            UnLock_Label.effectColor = new Color(20f / 255f, 84f / 255f, 111f / 255f);

        }
        SpeedUp_obj.SetActive(mChest.isOpening);
        UnLock_Label.gameObject.SetActive(!mChest.isOpening);
        ADSpeedUp_btn.SetActive(mChest.isOpening);
        Count_Label.text = mChest.cost.ToString();
        // adTime is divided by 60 in integer math, so the minutes round down: 150 s shows 2 min.
        ADTime_Label.text = Localization.GetString("Common", "time_min", mChest.adTime / 60);

    }

    //------------------------------
    // Shop Info (For Shop and Offer)
    //------------------------------
    public void SetShopPanelInfo(CSApi.Chest mChest, int type, object shopInfo)
    {
        // Fills the same item and reward fields as SetPanelInfo but does not call
        // MakePixelPerfect. It swaps the normal area for the buy button and stores the purchase
        // parameters that OnClickFunction sends.
        mShopChest = mChest;
        ChestName_Label.text = Localization.GetString("Box", mChest.name, Localization.GetString("Common", "box_level_" + mChest.quality));
        ChestKind_Sprite.spriteName = mChest.spriteID;


        if ((string.IsNullOrEmpty(mChest.itemIcon_1) || mChest.itemIcon_1 == "0") &&
          (string.IsNullOrEmpty(mChest.itemIcon_2) || mChest.itemIcon_2 == "0") &&
          (string.IsNullOrEmpty(mChest.itemIcon_3) || mChest.itemIcon_3 == "0"))
        {
            NoLeast_obj.SetActive(true);
            LeastBg_Sprite.color = new Color(223f / 255f, 223f / 255f, 223f / 255f);
        }
        else
        {
            NoLeast_obj.SetActive(false);
            LeastBg_Sprite.color = new Color(255f / 255f, 228f / 255f, 227f / 255f);
        }
        Item1_obj.SetActive(!(string.IsNullOrEmpty(mChest.itemIcon_1) || mChest.itemIcon_1 == "0"));
        Item1_Sprite.spriteName = mChest.itemIcon_1;
        Item1_Label.text = "X" + mChest.itemAmount_1.ToString();

        Item2_obj.SetActive(!(string.IsNullOrEmpty(mChest.itemIcon_2) || mChest.itemIcon_2 == "0"));
        Item2_Sprite.spriteName = mChest.itemIcon_2;
        Item2_Label.text = "X" + mChest.itemAmount_2.ToString();

        Item3_obj.SetActive(!(string.IsNullOrEmpty(mChest.itemIcon_3) || mChest.itemIcon_3 == "0"));
        Item3_Sprite.spriteName = mChest.itemIcon_3;
        Item3_Label.text = "X" + mChest.itemAmount_3.ToString();
        CoinAmount_Label.text = mChest.coinMinAmount.ToString("N0");
        CardAmount_Label.text = mChest.charItemMinAmount.ToString();
        EquipAmount_Label.text = mChest.equipMinAmount.ToString();
        buyButton_Obj.SetActive(true);
        normal_Obj.SetActive(false);
        int payType = -1;
        int payAmount = -1;
        // shopInfo is cast to the type that matches type: CSApi.Shop for 1 and CSApi.Offer for 2.
        // Any other value leaves payType and payAmount at -1.
        switch (type)
        {
            case 1: //shop
                CSApi.Shop mShopInfo = (CSApi.Shop)shopInfo;
                payType = mShopInfo.payType;
                payAmount = mShopInfo.payAmount;
                shopType = 1;
                shopID = mShopInfo.shopID;
                productID = mShopInfo.productID;
                itemID = mShopInfo.itemID;
                break;
            case 2:  //offer
                CSApi.Offer mOfferInfo = (CSApi.Offer)shopInfo;
                payType = mOfferInfo.payType;
                payAmount = mOfferInfo.payAmount;
                shopType = 2;
                shopID = mOfferInfo.id;
                productID = string.Empty;
                itemID = mOfferInfo.itemID;
                break;
        }
        // Only payType 1 shows the coin icon. Every other value, -1 included, shows the crystal
        // icon.
        price_Sprite.spriteName = (payType == 1 ? "ICON_coin" : "ICON_crystal");
        buyPrice_Label.text = payAmount.ToString("N0");
        buy_Label.text = Localization.GetString("Shop", "btn_buy_only");

    }

    /// <summary>
    /// Called on every In, so the labels follow the current localization each time the panel opens.
    /// </summary>
    private void InitialText()
    {
        Title_Label.text = Localization.GetString("Common", "box");
        LeastTitle_Label.text = Localization.GetString("Box", "box_item_ensure");
        TopTitle_Label.text = Localization.GetString("Box", "box_item_title");
        CoinTitle_Label.text = Localization.GetString("Common", "coin");
        CardTitle_Label.text = Localization.GetString("Common", "material_enchant");
        EquipTitle_Label.text = Localization.GetString("CharRoom", "btn_equip");
        TimeAreaTitle_Label.text = Localization.GetString("Box", "box_cdtime_desc");
        UnLock_Label.text = Localization.GetString("Box", "box_tip_2");
        SpeedUp_Label.text = Localization.GetString("Box", "btn_cdtime_buy");
        ADTitle_Label.text = Localization.GetString("Box", "box_cdtime_adtitle");
    }

}
