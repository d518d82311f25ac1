/*
 * Confirms the purchase of a single shop item or offer. SetInfo stores the item's identifiers and
 * fills the labels, and the buy button then takes one of two paths. Items not bought with cash go
 * through a single BuyShopMerge request. Cash items run order, store purchase and server
 * finalization in sequence, retry finalization after a delay, and may then open a gift box. A
 * store error of -11 leads instead to account binding and a restart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopPanel_ShopInfo : GamePanel {

    public UILabel title_Label;
    public UILabel productName_Label;
    public UILabel amount_Label;
    public UILabel buy_Label;
    public UILabel price_Label;

    public UISprite icon_Sprite;
    public UISprite price_Sprite;

    public GameObject buyButton_Obj;
    public GameObject closeButton_Obj;

    /// <summary>
    /// The -1 and empty values mark identifiers the current item kind does not use; Reset restores
    /// them, and BuyShopMerge receives all of them.
    /// </summary>
    private int shopType = -1;
    private int shopID = -1;
    private string productID = string.Empty;
    private int offerID = -1;
    private int itemID = -1;
    private bool isCash = false;
    private int retryCount = 0;

    void Start() {
        UIEventListener.Get(buyButton_Obj).onClick += OnClickFunction;
        UIEventListener.Get(closeButton_Obj).onClick += OnClickFunction;
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this) {
            GamePanelManager.Instance.ClosePopup(this);
        }
    }

    /// <summary>
    /// isCash is not reset here; SetInfo sets it itself.
    /// </summary>
    private void Reset() {
        shopType = -1;
        shopID = -1;
        productID = string.Empty;
        offerID = -1;
        itemID = -1;
        retryCount = 0;
    }

    public void SetInfo(int type, object info) {
        Reset();
        isCash = false;
        shopType = type;

        string title = string.Empty;
        string name = string.Empty;
        string icon = string.Empty;
        string amount = string.Empty;
        string price = string.Empty;
        string priceSpriteName = string.Empty;
        // type 1 expects a CSApi.Shop and type 2 a CSApi.Offer, so info must be of the matching
        // class; any other type leaves every string empty.
        switch (type) {
            case 1:
                CSApi.Shop shop = (CSApi.Shop)info;
                title = (shop.itemType == 1) ? "coin" : "gem";
                name = shop.iconID;
                icon = shop.iconID;
                amount = shop.giveAmount.ToString("N0");
                // payType 3 marks real-money items, whose price comes from the store product list
                // instead of payAmount. If no product id matches, price stays empty; if several
                // match, the last one wins.
                if (shop.payType != 3) {
                    price = shop.payAmount.ToString("N0");
                }
                else {
                    GalleTec.API.ProductInfo productInfo = GalleTec.API.GetProductInfo();
                    for (int i = 0; i < productInfo.products.Length; i++) {
                        //안드로이드 버젼
                        if(productInfo.products[i].id == shop.productID) {
                            price = productInfo.products[i].currencySymbol + productInfo.products[i].price;
                        }
                    }
                }
                if (shop.itemType == 1) {
                    amount_Label.text = GalleTec.Localization.GetString("Shop", "shop_coin_desc", new object[] { amount });
                } else {
                    amount_Label.text = GalleTec.Localization.GetString("Shop", "shop_gem_desc", new object[] { amount });
                }
                // Any payType other than 1 gets the crystal icon; for cash items the icon is
                // hidden below anyway.
                priceSpriteName = (shop.payType == 1) ? "ICON_coin" : "ICON_crystal";
                isCash = (shop.payType == 3);
                shopID = shop.shopID;
                productID = shop.productID;
                itemID = shop.itemID;
                break;

            case 2:
                CSApi.Offer offer = (CSApi.Offer)info;
                title = (offer.type == 1) ? "coin" : "gem";
                name = offer.iconID;
                icon = offer.iconID;
                amount = offer.giveAmount.ToString("N0");
                price = offer.payAmount.ToString("N0");
                priceSpriteName = (offer.payType == 1) ? "ICON_coin" : "ICON_crystal";
                isCash = (offer.payType == 3);
                offerID = offer.id;
                itemID = offer.itemID;
                break;
        }
        title_Label.text = GalleTec.Localization.GetString("Common", title);
        productName_Label.text = GalleTec.Localization.GetString("Shop", name);
        icon_Sprite.spriteName = icon;
        icon_Sprite.MakePixelPerfect();
        
        price_Label.text = price;
        price_Sprite.spriteName = priceSpriteName;
        // The currency icon shows only for in-game prices; cash prices already carry the store's
        // currency symbol.
        price_Sprite.gameObject.SetActive(!isCash);

        buy_Label.text = GalleTec.Localization.GetString("Common", "buy");
    }

    /// <summary>
    /// On success the message's callback refreshes the lobby's top info; on failure the message has
    /// no callback.
    /// </summary>
    private void OnBuyShopMerge(bool isSuccess, object userData) {
        string title = GalleTec.Localization.GetString("Common", "title");
        string des = string.Empty;
        UnityEngine.Events.UnityAction action = null;
        if (isSuccess) {
            des = GalleTec.Localization.GetString("Shop", "buy_ok");
            action = new UnityEngine.Events.UnityAction(MainLobby.Instance.UpdateTopInfo);
        }
        else {
            des = GalleTec.Localization.GetString("Shop", "buy_error");
        }
        
        GamePanelManager.Instance.PlayMessage(title, des, action);
    }

    /// <summary>
    /// Second step of a cash buy: the order reply supplies the purchase token, which the platform
    /// store purchase then uses.
    /// </summary>
    private void OnBuyCashShopOrder(bool isSuccess, object userData) {
        if (isSuccess) {

            GalleTec.API.Purchase(productID, CSApi.Instance.GetOrderInfo().purchaseToken, AccountManager.Instance.BillingIdentity, AccountManager.Instance.UID,
                "YOUR_BILLING_PUBLIC_KEY",
                OnPurchase, null);
        }
        else {
            GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "title"), GalleTec.Localization.GetString("Common", "MessageBox_Error_Common"));
        }
    }

    /// <summary>
    /// Store success starts finalization at once with delay 0. Error -11 asks the player to bind,
    /// then runs account switch and bind; other errors show buy_error.
    /// </summary>
    private void OnPurchase(bool isSuccess, object userData) {
        if (isSuccess) {
            StartCoroutine(FinalOrder(0f));
        }
        else {
            if (GalleTec.API.GetPurchaseInfo().error == -11) {
                GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Menu", "bind"), GalleTec.Localization.GetString("Shop", "buy_first_desc"),
                    delegate() {
                        GalleTec.API.AccountSwitchAndBind(OnAccountSwitchAndBind, null);
                    }
                );
            }
            else {
                GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "title"), GalleTec.Localization.GetString("Shop", "buy_error"));
            }
        }
    }

    /// <summary>
    /// Finalization is retried every 2 seconds while retryCount is below 15. The first call plus 15
    /// retries gives at most 16 requests, with about 30 seconds of waiting, before buy_error
    /// appears; retryCount returns to 0 on either outcome.
    /// </summary>
    private void OnBuyCashShopFinal(bool isSuccess, object userData) {
        if (isSuccess) {
            retryCount = 0;
            GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "title"), GalleTec.Localization.GetString("Shop", "buy_ok"),checkOpen);
            
        }
        else {
            if (retryCount < 15) {
                retryCount++;
                StartCoroutine(FinalOrder(2f));
            }
            else {
                retryCount = 0;
                GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "title"), GalleTec.Localization.GetString("Shop", "buy_error"));
            }
        }
    }

    /// <summary>
    /// Runs as the success message's callback; only purchases with giftType 5 open a gift box,
    /// using the purchase's itemID.
    /// </summary>
    public void checkOpen() {
        if (CSApi.Instance.GetPurchaseInfo().giftType == 5) {
            CSApi.Instance.GiftBoxOpen(CSApi.Instance.GetPurchaseInfo().itemID, OnGiftBoxOpen, null);
        }
    }

    public void OnGiftBoxOpen(bool isSuccess, object mobj) {
        if (isSuccess) {
            MainLobby.Instance.ShowBoxOpen(CSApi.Instance.GetPurchaseInfo().openid);
        }
    }

    /// <summary>
    /// Reads productID and shopID when the delay ends, so calling SetInfo while a cash purchase is
    /// pending changes what is finalized.
    /// </summary>
    private IEnumerator FinalOrder(float delay) {
        yield return new WaitForSeconds(delay);
        CSApi.Instance.BuyCashShopFinal(productID, CSApi.Instance.GetOrderInfo().purchaseToken, shopID, OnBuyCashShopFinal, productID);
    }

    /// <summary>
    /// Buys not paid in cash send quantity 1 with every stored identifier; cash buys need only
    /// productID and shopID.
    /// </summary>
    private void OnClickFunction(GameObject go) {
        if (go == buyButton_Obj) {
            if (!isCash) {
                CSApi.Instance.BuyShopMerge(shopType, shopID, productID, offerID, itemID, 1, OnBuyShopMerge, null);
            }
            else {
                CSApi.Instance.BuyCashShopOrder(productID, shopID, OnBuyCashShopOrder, null);
            }


        }
        else if (go == closeButton_Obj) {
            ClosePopup();
        }
    }

    private void OnAccountSwitchAndBind(bool isSuccess, object userData) {
        if (isSuccess) {
            GamePanelManager.Instance.PlayMessage(
                GalleTec.Localization.GetString("Menu", "bind"),
                GalleTec.Localization.GetString("Menu", "switch_success"),
                delegate() {
                    Restart();
                }
            );
        }
        else{
            GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Menu", "bind"), GalleTec.Localization.GetString("Menu", "switch_error"), null);
        }
    }

    /// <summary>
    /// After an account switch, refreshes the token, clears friend, pool and ranking state, and
    /// loads the Title scene so the game starts over.
    /// </summary>
    private void Restart() {
        GalleTec.API.RefreshToken();
        FriendManager.Instance.ClearAll();
        PoolManager.Instance.ClearAll();
        RankManager.Instance.Reset();
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
    }
}
