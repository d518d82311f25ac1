/*
 * Shop popup with four tabs (coins, gems, stamina and rank currency) that share one frame.
 * ChangeTab resizes the frame, resets the three hidden tab views, marks the chosen tab through
 * SetButtonState, fills the chosen view and restacks the tab sprites. The starting tab is stored
 * by InitShopType and applied in OnIn, which also subscribes BuyCashCallback to in-app purchase
 * completion; OnOut unsubscribes it and resets every view. Each purchase goes to the server
 * through CSApi with its own callback, which writes the returned balances into AccountManager,
 * shows a popup and plays the paid sound. The rank-currency list is fetched once per opening and
 * cached in m_dictItemInfo for later tab switches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using MiniJSON;
using GalleTec;

public class UIPopupPanelCashShop : UIPopupPanel
{
    /// <summary>
    /// ChangeTab casts these values to indices into spriteTaps, so their order must match the order
    /// of the tab sprites.
    /// </summary>
    public enum CashShopType
    {
        GameMoney,
        Cash,
        Stamina,
        RankCurrency
    }

    /// <summary>
    /// Tab currently shown; OnTapClick compares a tap against it so that tapping the open tab does
    /// nothing.
    /// </summary>
    public CashShopType currentType;

    public UIPopupPanelStaminaInfo uiPopupPanelStaminaInfo;
    public UIPopupPanelInvite uiPopupPanelInvite;
    public UIPopupPanelGiftFriend uiPopupPanelGiftFrined;

    public CashShopGameMoney cashShopGameMoney;
    public CashShopCash cashShopCash;
    public CashShopStamina cashShopStamina;

    // ★ Ver.3.11
    public CashShopRankCurrency cashShopRankCurrency;

    public GameObject btnGameMoney;
    public GameObject btnCash;
    public GameObject btnStamina;
    public GameObject btnRankCurrency;

    public GameObject btnInvite;

    public AudioClip paidAudioClip;

    /// <summary>
    /// Index 0 marks the selected tab and index 1 an unselected one. SetButtonState picks between
    /// them, and later checks against index 0 decide each tab's outline and whether its view is
    /// visible.
    /// </summary>
    public string[] tabSprites = { "HOME_Paging_R", "HOME_Paging_G" };

    public UILabel coin_Label;
    public UILabel diamond_Label;
    public UILabel stamina_Label;
    public UILabel rankCurrency_Label;
    public UILabel gift_Des_1_Label;
    public UILabel sendGift_Label;
    public UILabel stamina_Title_Label;
    public UILabel stamina_Max_Label;
    public UILabel stamina_Des_Label;
    public UILabel bought_Label;
    public UILabel boughtTitle_Label;
    public UILabel[] stamina_Add_Labels;
    public UILabel detail_Label;
    public UISprite[] spriteTaps;
    public UISprite coin_Sprite;
    public UISprite gem_Sprite;
    public UISprite stamina_Sprite;
    public UISprite rankCurrency_Sprite;
    public Transform black_Transform;
    public Transform blue_Transform;
    public Transform list_Transform;
    public UILabel inviteFriend_Label;
    public GameObject invite_Obj;

    /// <summary>
    /// False until the rank-currency list has been received in this opening. OnIn clears it, so
    /// each opening fetches the list again.
    /// </summary>
    private bool hasQueried = false;

    // ★ Ver.3.11
    private Dictionary<int, ShopItemInfo> m_dictItemInfo = new Dictionary<int, ShopItemInfo>();

    /// <summary>
    /// Guards Awake so the click handlers are added only once.
    /// </summary>
    bool m_isAwake = false;

    /// <summary>
    /// Starting tab set by InitShopType before the panel opens. It keeps its enum default,
    /// GameMoney, if InitShopType is never called, and it keeps its value between openings.
    /// </summary>
    private CashShopType m_CashShopType;

    private List<RankShopOneSlot> m_slotObjects = new List<RankShopOneSlot>();

    Vector3 m_PanelMovePos = new Vector3(10000.0f, 0.0f, 0.0f);
    Vector3 m_PanelOriginPos = new Vector3(0.0f, 0.0f, 0.0f);

    private void Awake()
    {
        if (m_isAwake == false)
        {

            // ★ ChangeTab
            UIEventListener.Get(this.btnGameMoney).onClick += this.OnTapClick;
            UIEventListener.Get(this.btnCash).onClick += this.OnTapClick;
            UIEventListener.Get(this.btnStamina).onClick += this.OnTapClick;

            // ★ Ver.3 ChangeTab
            UIEventListener.Get(this.btnRankCurrency).onClick += this.OnTapClick;

            // ★ Sub
            UIEventListener.Get(this.btnInvite).onClick += this.OnTapClick;

            m_isAwake = true;
        }
    }

    protected override void OnUpdate()
    {
        // Back closes the shop only while it is the current main popup, so a popup opened over it,
        // such as the invite panel, does not close the shop underneath.
        if (Input.GetKeyDown(KeyCode.Escape) && (UIPopupPanelManager.CurrentMainPopupPanel == this))
        {
            Out();
        }
    }

    protected override void OnIn(bool isFirstCall)
    {
        // The stamina tab is offered only when the shop is opened from the main menu scene.
        btnStamina.SetActive(SceneManager.Instance.CurrentScene == SceneManager.Scene.Mainmenu);

        // Makes the first visit to the rank tab in this opening query the server instead of
        // reusing the earlier list.
        hasQueried = false;
        // ★ Ver.3.10 - 구매완료시 콜백
        InAppManager.PurchaseCompleteEvent += this.BuyCashCallback;

        // Applies the tab stored by InitShopType, or the one left from an earlier opening.
        ChangeTab(m_CashShopType);

        LanguageCheck();
    }

    /// <summary>
    /// Each branch sets the frame scales for the tab, resets the other three views, marks the tab
    /// selected and then fills its view. The rank tab fetches from the server on its first visit
    /// and otherwise reuses the cached dictionary.
    /// </summary>
    public void ChangeTab(CashShopType tab)
    {
        currentType = tab;

        if (tab == CashShopType.RankCurrency)
        {
            // The rank and gem tabs share these scales, the coin tab uses a slightly shorter frame
            // and the stamina tab uses full height.
            this.black_Transform.localScale = new Vector3(1f, 0.935f, 1f);
            this.blue_Transform.localScale = new Vector3(1f, 0.935f, 1f);
            this.list_Transform.localScale = new Vector3(1f, 0.93f, 1f);
            this.cashShopGameMoney.Reset();
            this.cashShopStamina.Reset();
            this.cashShopCash.Reset();

            this.SetButtonState(1, 1, 1, 0);

            // On the first visit the request is asynchronous: the view was just reset and stays
            // empty until OnShopInfo fills it.
            if (this.hasQueried == false)
            {
                this.QueryShop();
            }
            else
            {
                this.cashShopRankCurrency.MakeInfo(this.m_dictItemInfo);
            }

        }
        else if (tab == CashShopType.GameMoney)
        {
            this.black_Transform.localScale = new Vector3(1f, 0.85f, 1f);
            this.blue_Transform.localScale = new Vector3(1f, 0.845f, 1f);
            this.list_Transform.localScale = new Vector3(1f, 0.845f, 1f);
            this.cashShopCash.Reset();
            this.cashShopStamina.Reset();
            this.cashShopRankCurrency.Reset();

            this.SetButtonState(0, 1, 1, 1);

            this.cashShopGameMoney.MakeInfo();
        }
        else if (tab == CashShopType.Cash)
        {
            this.black_Transform.localScale = new Vector3(1f, 0.935f, 1f);
            this.blue_Transform.localScale = new Vector3(1f, 0.935f, 1f);
            this.list_Transform.localScale = new Vector3(1f, 0.93f, 1f);
            this.cashShopGameMoney.Reset();
            this.cashShopStamina.Reset();
            this.cashShopRankCurrency.Reset();

            this.SetButtonState(1, 0, 1, 1);

            this.cashShopCash.MakeInfo();
        }
        else if (tab == CashShopType.Stamina)
        {
            this.black_Transform.localScale = new Vector3(1f, 1f, 1f);
            this.blue_Transform.localScale = new Vector3(1f, 1f, 1f);
            this.list_Transform.localScale = new Vector3(1f, 1f, 1f);
            this.cashShopCash.Reset();
            this.cashShopGameMoney.Reset();
            this.cashShopRankCurrency.Reset();

            this.SetButtonState(1, 1, 0, 1);

            this.cashShopStamina.MakeInfo();
            // The invite entry in the stamina tab is hidden when the account is under censorship.
            this.invite_Obj.SetActive(!AccountManager.Instance.IsCensorship);
        }

        // ★ 뎁스 set
        int index = (int)tab;

        // The selected tab gets the highest depth and every other tab one less per step away, so
        // each tab sits under its nearer neighbour. With four sprites and index 1: i=0 sets [1]=4,
        // i=1 sets [0]=3 and [2]=3, i=2 sets [3]=2, and i=3 changes nothing.
        int length = spriteTaps.Length;

        for (int i = 0; i < length; ++i)
        {
            if (i == 0)
            {
                // Requires spriteTaps to hold more entries than the tab's enum value.
                spriteTaps [index].depth = length;
            }
            else
            {
                if (index - i >= 0)
                {
                    spriteTaps [index - i].depth = length - i;
                }

                if (index + i < length)
                {
                    spriteTaps [index + i].depth = length - i;
                }
            }
        }
    }

    /// <summary>
    /// Each argument is an index into tabSprites: 0 for the selected tab and 1 otherwise. Every
    /// call in ChangeTab passes exactly one 0.
    /// </summary>
    private void SetButtonState(int coin, int gem, int stamina, int rankCurrency)
    {
        this.coin_Sprite.spriteName = this.tabSprites [coin];
        this.gem_Sprite.spriteName = this.tabSprites [gem];
        this.stamina_Sprite.spriteName = this.tabSprites [stamina];
        this.rankCurrency_Sprite.spriteName = this.tabSprites [rankCurrency];

        // The labels and content views follow the chosen sprite. Only a tab given index 0 gets an
        // outlined label and has its view active.
        this.coin_Label.effectStyle = this.coin_Sprite.spriteName == this.tabSprites [0] ? UILabel.Effect.Outline : UILabel.Effect.None;
        this.diamond_Label.effectStyle = this.gem_Sprite.spriteName == this.tabSprites [0] ? UILabel.Effect.Outline : UILabel.Effect.None;
        this.stamina_Label.effectStyle = this.stamina_Sprite.spriteName == this.tabSprites [0] ? UILabel.Effect.Outline : UILabel.Effect.None;
        this.rankCurrency_Label.effectStyle = this.rankCurrency_Sprite.spriteName == this.tabSprites [0] ? UILabel.Effect.Outline : UILabel.Effect.None;

        this.cashShopGameMoney.gameObject.SetActive(this.coin_Sprite.spriteName == this.tabSprites [0]);
        this.cashShopCash.gameObject.SetActive(this.gem_Sprite.spriteName == this.tabSprites [0]);
        this.cashShopStamina.gameObject.SetActive(this.stamina_Sprite.spriteName == this.tabSprites [0]);
        this.cashShopRankCurrency.gameObject.SetActive(this.rankCurrency_Sprite.spriteName == this.tabSprites [0]);
    }

    /// <summary>
    /// Refills the label texts from Localization on every opening, so a language change shows the
    /// next time the shop opens.
    /// </summary>
    private void LanguageCheck()
    {
        this.coin_Label.text = Localization.GetString("Common", "coin");
        this.diamond_Label.text = Localization.GetString("Common", "diamond");
        this.stamina_Label.text = Localization.GetString("Common", "stamina");
        this.gift_Des_1_Label.text = Localization.GetString("Shop", "gift_des_1");
        this.sendGift_Label.text = Localization.GetString("Shop", "gift_send");
        this.stamina_Title_Label.text = Localization.GetString("Shop", "stamina_title");
        this.stamina_Max_Label.text = Localization.GetString("Shop", "stamina_max");
        this.boughtTitle_Label.text = Localization.GetString("Shop", "stamina_max");
        this.bought_Label.text = Localization.GetString("Shop", "bought");
        this.stamina_Des_Label.text = Localization.GetString("Shop", "stamina_des");
        Localization.UpdateLabels(this.stamina_Add_Labels, "Shop", "stamina_add");
        this.detail_Label.text = Localization.GetString("Shop", "detail");
        this.inviteFriend_Label.text = Localization.GetString("Invite", "title");
        this.rankCurrency_Label.text = Localization.GetString("Chips", "chips_title");
    }

    protected override void OnOut()
    {
        // Pairs with the subscription in OnIn. Without it, a closed shop would still receive
        // purchase results, and each reopening would add another handler.
        InAppManager.PurchaseCompleteEvent -= this.BuyCashCallback;

        // ★ UIPopupPanelCashShop이 사라지기 전에 reset시킴. 사라지고 reset 들어갈 경우 오류발생
        this.cashShopCash.Reset();
        this.cashShopGameMoney.Reset();
        this.cashShopStamina.Reset();
        // ★ Ver.3.11
        this.cashShopRankCurrency.Reset();
    }

    protected override void OnFocus()
    {
    }

    /// <summary>
    /// Only stores the tab. It takes effect at the next OnIn, so call it before opening the popup.
    /// </summary>
    public void InitShopType(CashShopType type)
    {
        this.m_CashShopType = type;
    }

    public void QueryShop()
    {
        // Clears the rank view before the asynchronous request, so old entries are not shown while
        // waiting for the reply.
        this.cashShopRankCurrency.Reset();

        CSApi.Instance.ShopInfo(OnShopInfo);
    }

    public void BuyGameMoney(string productId)
    {
        // The server performs the purchase and replies to BuyGameMoneyCallback.
        CSApi.Instance.BuyGameMoney(productId, this.BuyGameMoneyCallback);
    }

    public void BuyGameMoneyCallback(bool isSuccess, int errorCode, string responseData)
    {
        // On failure, a lack of coins opens the coin shop and a lack of gems opens the gem shop.
        // Any other error returns without a message.
        if (isSuccess == false)
        {
            if (errorCode == ((int)CheerySportsCommon.eErrorCode.eErrorCode_Failed_LackGameMoney))
            {
                CashShopManager.Instance.PlayShopGameMoney(true);
            }
            else if (errorCode == ((int)CheerySportsCommon.eErrorCode.eErrorCode_Failed_LackCash))
            {
                CashShopManager.Instance.PlayShopCash(true);
            }

            return;
        }

        Dictionary<string, object> jsonResponse = Json.Deserialize(responseData) as Dictionary<string, object>;

        int gameMoney = Convert.ToInt32(jsonResponse["a74"]);
        int userCash = Convert.ToInt32(jsonResponse["a75"]);
        int giftPoint = Convert.ToInt32(jsonResponse["a76"]);

        // The old balance is read before SetGameMoney overwrites it. For example, 1000 before and
        // 1500 in the reply logs 500.
        int preCoin = AccountManager.Instance.GameMoney;

        int spendCoin = gameMoney - preCoin;
        API.EventLog("GAME_COIN", "4", spendCoin.ToString());

        AccountManager.Instance.SetGameMoney(gameMoney, true);
        AccountManager.Instance.SetCash(userCash);
        AccountManager.Instance.SetGiftPoint(giftPoint);
        MessageBoxManager.Instance.PlayOkPopup(MessageBoxManager.HeadType.Shop, Localization.GetString("Original",
              "MessageBox_CashShop_GameMoneySuccess"));


        AudioManager.Instance.PlayAudioClip(this.paidAudioClip);
    }

    // ★ 실제 매칭하는 결제 타입의 함수를 통해 구매하도록 수정
    public void BuyCash(string productId, float price)
    {
        // Starts the store purchase. The result comes back through PurchaseCompleteEvent to
        // BuyCashCallback, which is subscribed only while the shop is open.
        InAppManager.Instance.ConsumPurchase(productId, price, CommonDefine.PurchaseType.Me, string.Empty);

        // 이 아래 NetworkLoading을 꼭 지우지 말 것.
        NetworkLoading.PlayIgnoreTimeout();
    }

    public void BuyCashCallback(bool isSuccess, int errorCode, string responseData)
    {
        // Stops the loading overlay started in BuyCash before anything else, so it is cleared on
        // failure as well as on success.
        NetworkLoading.Stop();

        if (isSuccess == false)
        {
            // Every failure shows the same message; errorCode is not examined here.
            MessageBoxManager.Instance.PlayOkPopup(Localization.GetString("Original",
                    "MessageBox_CashShop_CashFail"));

            return;
        }

        Dictionary<string, object> jsonResponse = Json.Deserialize(responseData) as Dictionary<string, object>;

        // Only the gem balance and the purchase count are read from this reply.
        int userCash = Convert.ToInt32(jsonResponse["a75"]);
        int buyCashCount = Convert.ToInt32(jsonResponse["b81"]);

        AccountManager.Instance.SetCash(userCash);
        AccountManager.Instance.SetBuyCashCount(buyCashCount);

        MessageBoxManager.Instance.PlayOkPopup(Localization.GetString("Original",
                "MessageBox_CashShop_CashSuccess"));

        AudioManager.Instance.PlayAudioClip(this.paidAudioClip);
    }

    public void BuyStamina(string productId)
    {
        // ★ 스테미나 구매 카운팅을 위해 아이디값 세팅
        stamina_ID = productId;
        // The reply goes to BuyStaminaCallback, which logs the purchase under stamina_ID and then
        // clears it.
        CSApi.Instance.BuyStamina(productId, this.BuyStaminaCallback);
    }

    public void BuyStaminaCallback(bool isSuccess, int errorCode, string responseData)
    {
        // Failure handling matches BuyGameMoneyCallback: shortages open the matching shop, and
        // other errors are silent.
        if (isSuccess == false)
        {
            if (errorCode == ((int)CheerySportsCommon.eErrorCode.eErrorCode_Failed_LackGameMoney))
            {
                CashShopManager.Instance.PlayShopGameMoney(true);
            }
            else if (errorCode == ((int)CheerySportsCommon.eErrorCode.eErrorCode_Failed_LackCash))
            {
                CashShopManager.Instance.PlayShopCash(true);
            }

            return;
        }

        Dictionary<string, object> jsonResponse = Json.Deserialize(responseData) as Dictionary<string, object>;

        int stamina = Convert.ToInt32(jsonResponse["b09"]);
        int userCash = Convert.ToInt32(jsonResponse["a75"]);
        int giftPoint = Convert.ToInt32(jsonResponse["a76"]);

        // The gem spend is computed before SetCash replaces the balance. For example, 120 before
        // and 100 in the reply logs 20 with the stored product id.
        int preGem = AccountManager.Instance.Cash;
        int spendGem = preGem - userCash;

        API.EventLog("PURCHASE_ITEM", "1", spendGem.ToString(), stamina_ID);
        // Cleared after logging so the id applies only to this purchase.
        stamina_ID = string.Empty;

        AccountManager.Instance.SetStamina(stamina);
        AccountManager.Instance.SetCash(userCash);
        AccountManager.Instance.SetGiftPoint(giftPoint);

        MessageBoxManager.Instance.PlayOkPopup(MessageBoxManager.HeadType.None, Localization.GetString("Original",
                "MessageBox_CashShop_StaminaSuccess"));

        AudioManager.Instance.PlayAudioClip(this.paidAudioClip);
    }

    /// <summary>
    /// Reply for BuyMaxStamina. Besides the balances, it carries the new maximum stamina count,
    /// which is stored first.
    /// </summary>
    public void BuyMaxStaminaCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            if (errorCode == ((int)CheerySportsCommon.eErrorCode.eErrorCode_Failed_LackGameMoney))
            {
                CashShopManager.Instance.PlayShopGameMoney(true);
            }
            else if (errorCode == ((int)CheerySportsCommon.eErrorCode.eErrorCode_Failed_LackCash))
            {
                CashShopManager.Instance.PlayShopCash(true);
            }

            return;
        }

        Dictionary<string, object> jsonResponse = Json.Deserialize(responseData) as Dictionary<string, object>;

        int maxStamina = Convert.ToInt32(jsonResponse["a06"]);
        int stamina = Convert.ToInt32(jsonResponse["b09"]);
        int userCash = Convert.ToInt32(jsonResponse["a75"]);
        int giftPoint = Convert.ToInt32(jsonResponse["a76"]);

        AccountManager.Instance.SetMaxStaminaCount(maxStamina);
        AccountManager.Instance.SetStamina(stamina);
        AccountManager.Instance.SetCash(userCash);
        AccountManager.Instance.SetGiftPoint(giftPoint);

        MessageBoxManager.Instance.PlayOkPopup(MessageBoxManager.HeadType.None, Localization.GetString("Original",
                "MessageBox_BuyMaxStaminaSuccess"));

        // Runs after all account values are set, before the paid sound.
        cashShopStamina.Play();
        AudioManager.Instance.PlayAudioClip(this.paidAudioClip);
    }

    // ★ Ver.3.11
    private void OnShopInfo(bool isSuccess, int errorCode, string responseData)
    {
        // A failed request returns without setting hasQueried. The rank view stays reset, and the
        // next visit to the tab queries again.
        if (isSuccess == false)
        {
            return;
        }

        hasQueried = true;

        // ★ info 리스트는 기본으로 표시되는 데이터. 따로 m_slotObject에 담아두지 않음.

        this.m_dictItemInfo.Clear();

        Dictionary<string, object> jsonResponse = Json.Deserialize(responseData) as Dictionary<string, object>;

        // If the reply has no ShopInfo list, the dictionary stays empty and the view is built with
        // no entries.
        if (jsonResponse.ContainsKey("ShopInfo") == true)
        {
            List<object> listShopInfo = jsonResponse["ShopInfo"] as List<object>;

            for (int i = 0; i < listShopInfo.Count; i++)
            {
                Dictionary<string, object> dicShopInfo = listShopInfo [i] as Dictionary<string, object>;

                int itemUID = Convert.ToInt32(dicShopInfo["ChipsItemUID"]);
                string itemName = Convert.ToString(dicShopInfo["ChipsItem"]);
                int itemType = Convert.ToInt32(dicShopInfo["ChipsItemType"]);
                int chipsPrice = Convert.ToInt32(dicShopInfo["ChipsPrice"]);
                string itemTable = Convert.ToString(dicShopInfo["ChipsPicture"]);
                int limitCount = Convert.ToInt32(dicShopInfo["ChipsLimitOne"]);

                // -1 marks an item with no ChipsTime in the reply.
                int limitTime = -1;

                if (dicShopInfo.ContainsKey("ChipsTime"))
                {
                    limitTime = Convert.ToInt32(dicShopInfo["ChipsTime"]);
                }
                else
                {
                    limitTime = -1;
                }

                // ChipsIndex becomes the dictionary key, so two entries with the same index make
                // Add throw.
                int index = Convert.ToInt32(dicShopInfo["ChipsIndex"]);

                int grade = 0;
                int gameType = 0;
                GameCharacter character = null;

                if (dicShopInfo.ContainsKey("OtherData"))
                {
                    Dictionary<string, object> dicOtherInfo = dicShopInfo["OtherData"] as Dictionary<string, object>;

                    // OtherData is read only for item type 1. For that type, ChipsItem holds a
                    // character id that is looked up together with the sport type. Other items
                    // keep grade 0, game type 0 and no character.
                    if (itemType == 1)
                    {
                        grade = Convert.ToInt32(dicOtherInfo["Grade"]);
                        gameType = Convert.ToInt32(dicOtherInfo["SportType"]);

                        character = GameCharacterManager.Instance.GetCharacter((CommonDefine.Game)gameType, Convert.ToInt32(itemName));
                    }
                }

                ShopItemInfo info = new ShopItemInfo(itemUID, itemName, itemType, chipsPrice, itemTable, limitCount, limitTime, index, grade, gameType, character);

                m_dictItemInfo.Add(index, info);
            }
        }

        // Builds the rank view from the cached entries. Later tab switches in this opening reuse
        // the dictionary without a new request.
        this.cashShopRankCurrency.MakeInfo(m_dictItemInfo);
    }

    public void BuyMaxStamina()
    {
        CSApi.Instance.BuyMaxStamina(this.BuyMaxStaminaCallback);
    }

    public void PlayInvitePopup()
    {
        UIPopupPanelManager.PlayPopup(this.uiPopupPanelInvite);
    }

    public void PlayStaminaPopup()
    {
        UIPopupPanelManager.PlayPopup(this.uiPopupPanelStaminaInfo);
    }

    public void PlayGiftFriendPopup()
    {
        UIPopupPanelManager.PlayPopup(this.uiPopupPanelGiftFrined);
        // Opens the gift popup and then closes the shop.
        Out();
    }

    // ★ 스테미나 구매 카운팅을 위해 아이디값 세팅
    private string stamina_ID = string.Empty;

    /// <summary>
    /// A tap on the open tab returns early, so its view is not reset and rebuilt. The invite button
    /// opens its popup without changing the tab.
    /// </summary>
    private void OnTapClick(GameObject go)
    {
        if (go == this.btnGameMoney)
        {
            if (this.currentType == CashShopType.GameMoney)
            {
                return;
            }

            this.ChangeTab(CashShopType.GameMoney);
        }
        else if (go == this.btnCash)
        {
            if (this.currentType == CashShopType.Cash)
            {
                return;
            }

            this.ChangeTab(CashShopType.Cash);
        }
        else if (go == this.btnStamina)
        {
            if (this.currentType == CashShopType.Stamina)
            {
                return;
            }

            this.ChangeTab(CashShopType.Stamina);
        }
        else if (go == btnRankCurrency)
        {
            if (this.currentType == CashShopType.RankCurrency)
            {
                return;
            }

            this.ChangeTab(CashShopType.RankCurrency);
        }
        else if (go == btnInvite)
        {
            PlayInvitePopup();
        }
    }
}
