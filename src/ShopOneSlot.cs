/*
 * Shows one purchasable entry, either a CSApi.Shop or a CSApi.Offer, as an icon, a localized name,
 * an optional amount and a price, and greys the slot out when its purchase limit is reached. Each
 * set method first calls Reset to hide icons left from the previous entry, then computes
 * isSoldOut, then calls SetSprite and SetName, which read isSoldOut or overwrite the title. The
 * entry, its item type and its shop type are kept so that a later click, handled by
 * OnClickFunction, can open the matching detail view in MainLobby.
 */
using UnityEngine;

public class ShopOneSlot : MonoBehaviour
{
    public UISprite shop_Sprite;
    public UISprite chest_Sprite;
    public UISprite price_Sprite;
    public UISprite bg_Sprite;
    public UISprite white_Sprite;
    public UITexture certificate_Texture;
    
    public UILabel title_Label;
    public UILabel price_Label;
    public UILabel amount_Label;
    
    public GameObject soldOut_Obj;
    
    /// <summary>
    /// Recomputed by each set method after Reset clears it; SetSprite reads it, so it must be set
    /// before SetSprite runs.
    /// </summary>
    private bool isSoldOut = false;
    
    /// <summary>
    /// Holds the boxed CSApi.Shop or CSApi.Offer; shopType tells which, and OnClickFunction casts
    /// it back on that basis.
    /// </summary>
    private object info;
    private int shopType = -1;
    private int itemType = -1;
    
    private Color yellow_Color = new Color(1f, 0.95686275f, 0.47058824f, 1f);
    private Color green_Color = new Color(0.3372549f, 1f, 0.7882353f, 1f);
    
    /// <summary>
    /// Applied to white_Sprite: half-transparent grey for sold-out slots, half-transparent white
    /// otherwise.
    /// </summary>
    private Color grey_Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    private Color white_Color = new Color(1f, 1f, 1f, 0.5f);
    
    private void Start()
    {
        // Clicks arrive through NGUI's listener on this object; the set methods disable the
        // BoxCollider when the slot is sold out, which stops them.
        UIEventListener.Get(gameObject).onClick += OnClickFunction;
    }
    
    public void SetShopInfo(CSApi.Shop shopInfo)
    {
        Reset();
        
        // A sellAmount of zero means no limit, so the slot is never sold out; with sellAmount 3
        // and buyAmount 3 it is sold out.
        isSoldOut = (shopInfo.sellAmount > 0 && shopInfo.buyAmount >= shopInfo.sellAmount);
        
        // Fallback title: SetName replaces it for coin, crystal, certificate and chest, but any
        // other item type keeps the raw item ID.
        title_Label.text = shopInfo.itemID + "";
        title_Label.color = (isSoldOut) ? Color.grey : Color.white;
        
        itemType = shopInfo.itemType;
        shopType = GalleTec.ShopTypes.ITEM_SHOP;
        
        info = shopInfo;
        
        //ICON
        switch (shopInfo.itemType)
        {
            //coin & crystal
            case GalleTec.ItemTypes.COIN :  
            case GalleTec.ItemTypes.CRYSTAL :  
            default:
                // Types other than the listed ones also land here; SetSprite and SetName do
                // nothing for them beyond toggling soldOut_Obj.
                SetSprite(shopInfo.itemType, shopInfo.iconID);
                SetName(shopInfo.itemType, shopInfo.iconID);
            break;
            
            //certificate
            case GalleTec.ItemTypes.CERTIFICATE :  
                SetSprite(shopInfo.itemType, shopInfo.itemID);
                SetName(shopInfo.itemType, shopInfo.itemID + "");
            break;
            
            //Box
            case GalleTec.ItemTypes.CHEST :  
                // The localized quality label is passed as an extra argument to the chest name
                // lookup, so SetName receives finished text.
                string name = GalleTec.Localization.GetString("Box", shopInfo.chestInfo.name, GalleTec.Localization.GetString("Common", "box_level_" + shopInfo.chestInfo.quality));
                SetName(shopInfo.itemType, name);
                SetSprite(shopInfo.itemType, shopInfo.chestInfo.spriteID);
            break;
        }
        
        // The amount shows only for coin and crystal items that are not sold out; N0 adds group
        // separators, so 12500 becomes 12,500 under an English culture.
        amount_Label.gameObject.SetActive(!isSoldOut && ( shopInfo.itemType == GalleTec.ItemTypes.COIN || shopInfo.itemType == GalleTec.ItemTypes.CRYSTAL));
        amount_Label.text = "" + shopInfo.giveAmount.ToString("N0");
        amount_Label.color = (shopInfo.itemType == GalleTec.ItemTypes.COIN) ? yellow_Color : green_Color;
        
        switch(shopInfo.payType)
        {
            //iap
            case GalleTec.PayTypes.IAP :  
                price_Sprite.gameObject.SetActive(false);
                
                string priceString = string.Empty;
                    
                GalleTec.API.ProductInfo toServerProductInfo = GalleTec.API.GetProductInfo();

                // Looks the product up by productID in the list from GalleTec.API.GetProductInfo;
                // if several match, the last one wins, and with no match the price stays empty.
                for (int i = 0; i < toServerProductInfo.products.Length; i++)
                {
                    if (toServerProductInfo.products[i].id == shopInfo.productID)
                    {
                        priceString = toServerProductInfo.products[i].currencySymbol + toServerProductInfo.products[i].price;
                    }
                }
                
                price_Label.text = priceString;
                break;
                
            //money, crystal
            default:
                price_Sprite.gameObject.SetActive(!isSoldOut);
                // Any pay type other than COIN gets the crystal icon.
                price_Sprite.spriteName = (shopInfo.payType == GalleTec.PayTypes.COIN) ? "ICON_coin" : "ICON_crystal";
                price_Label.text = (isSoldOut) ? GalleTec.Localization.GetString("Shop", "buy_end") : shopInfo.payAmount.ToString("N0");
                break;
        }
        
        bg_Sprite.color = (isSoldOut) ? Color.grey : Color.white;
        white_Sprite.color = (isSoldOut) ? grey_Color : white_Color;
        gameObject.GetComponent<BoxCollider>().enabled = !isSoldOut;   
    }
    
    public void SetOfferInfo(CSApi.Offer offerInfo)
    {
        Reset();
        
        isSoldOut = (offerInfo.sellAmount > 0 && offerInfo.buyAmount >= offerInfo.sellAmount);
        
        title_Label.text = offerInfo.itemID + "";
        title_Label.color = (isSoldOut) ? Color.grey : Color.white;
        
        // Offers always take the coin or crystal price path; there is no store-product lookup
        // here.
        price_Sprite.gameObject.SetActive(!isSoldOut);
        price_Sprite.spriteName = (offerInfo.payType == GalleTec.PayTypes.COIN) ? "ICON_coin" : "ICON_crystal";
        price_Label.text = (isSoldOut) ? GalleTec.Localization.GetString("Shop", "buy_end") : offerInfo.payAmount.ToString("N0");
        
        amount_Label.gameObject.SetActive(!isSoldOut && (offerInfo.type == GalleTec.ItemTypes.COIN || offerInfo.type == GalleTec.ItemTypes.CRYSTAL));
        amount_Label.text = "" + offerInfo.giveAmount.ToString("N0");
        amount_Label.color = (offerInfo.type == GalleTec.ItemTypes.COIN) ? yellow_Color : green_Color;
        
        itemType = offerInfo.type;
        shopType = GalleTec.ShopTypes.OFFER_SHOP;
        info = offerInfo;
        
        switch (offerInfo.type)
        {
            //money, crystal
            case GalleTec.ItemTypes.COIN :  
            case GalleTec.ItemTypes.CRYSTAL :  
            default:
                SetSprite(offerInfo.type,offerInfo.iconID);
                SetName(offerInfo.type,offerInfo.iconID);
            break;
            
            //certificate
            case GalleTec.ItemTypes.CERTIFICATE :  
                SetSprite(offerInfo.type, offerInfo.itemID);
                SetName(offerInfo.type, offerInfo.itemID + "");
            break;
            
            //Box
            case GalleTec.ItemTypes.CHEST :  
                string name = GalleTec.Localization.GetString("Box", offerInfo.chestInfo.name, GalleTec.Localization.GetString("Common", "box_level_" + offerInfo.chestInfo.quality));
                SetName(offerInfo.type, name);
                SetSprite(offerInfo.type, offerInfo.chestInfo.spriteID);
            break;
        }
                
        bg_Sprite.color = (isSoldOut) ? Color.grey : Color.white;
        white_Sprite.color = (isSoldOut) ? grey_Color : white_Color;
        gameObject.GetComponent<BoxCollider>().enabled = !isSoldOut;
    }
    
    private void SetSprite(int type, object name)
    {
        // The sold-out marker takes the icon's place: when isSoldOut is true, no icon is turned
        // back on, so the ones hidden by Reset stay hidden.
        soldOut_Obj.SetActive(isSoldOut);
        
        if (!isSoldOut)
        {
            switch (type)
            {
                case GalleTec.ItemTypes.COIN :  
                case GalleTec.ItemTypes.CRYSTAL :  
                    string currencySpriteName = GalleTec.Utilities.LoadString(name);
                    shop_Sprite.gameObject.SetActive(true);
                    shop_Sprite.spriteName = currencySpriteName;
                    shop_Sprite.MakePixelPerfect();
                    
                    // The scale is written for every currency sprite, after MakePixelPerfect, so a
                    // reused slot does not keep the 0.8 set for an earlier commodity_coin3 entry.
                    float scale = 1f;
                    
                    if(currencySpriteName == "commodity_coin3")   scale = 0.8f;
                    
                    shop_Sprite.transform.localScale = new Vector3(scale, scale, 1f);
                    
                break;
                
                case GalleTec.ItemTypes.CERTIFICATE :  
                    certificate_Texture.gameObject.SetActive(true);
                    // The certificate texture comes from GameCharacterResources, keyed by the
                    // value converted through GalleTec.Utilities.LoadInt.
                    certificate_Texture.mainTexture = GameCharacterResources.Instance.GetCertificateTexture(GalleTec.Utilities.LoadInt(name));
                    certificate_Texture.MakePixelPerfect();
                break;
                
                case GalleTec.ItemTypes.CHEST :  
                    chest_Sprite.gameObject.SetActive(true);
                    chest_Sprite.spriteName = GalleTec.Utilities.LoadString(name);
                    chest_Sprite.MakePixelPerfect();
                break;
            }
        }
    }
    
    /// <summary>
    /// Coin and crystal use the passed key in the Shop table, and certificates prefix the item ID
    /// with itemname_ in the ItemName table. Chest names arrive already localized, and other types
    /// leave the title unchanged.
    /// </summary>
    private void SetName(int type, string name)
    {
        switch (type)
        {
            case GalleTec.ItemTypes.COIN :  
            case GalleTec.ItemTypes.CRYSTAL :  
                title_Label.text = GalleTec.Localization.GetString("Shop", name);
            break;
                
            case GalleTec.ItemTypes.CERTIFICATE :  
                title_Label.text = GalleTec.Localization.GetString("ItemName", "itemname_"+name);
            break;
                
            case GalleTec.ItemTypes.CHEST :  
                title_Label.text = name;
            break;
        }
    }
    
    /// <summary>
    /// Leaves soldOut_Obj, the colors and the collider alone; each set method assigns those
    /// afterwards.
    /// </summary>
    private void Reset()
    {
        shop_Sprite.gameObject.SetActive(false);
        chest_Sprite.gameObject.SetActive(false);
        price_Sprite.gameObject.SetActive(false);
        certificate_Texture.gameObject.SetActive(false);

        amount_Label.gameObject.SetActive(false);
        
        isSoldOut = false;
    }
    
    private void OnClickFunction(GameObject go)
    {
        // Only clicks on this slot itself are handled; other item types fall out of the switch and
        // do nothing.
        if (go == gameObject)
        {
            //shop select
            switch (itemType)
            {
                case GalleTec.ItemTypes.COIN :  
                case GalleTec.ItemTypes.CRYSTAL :  
                    MainLobby.Instance.ShowShopInfo(shopType, (object)info);
                    break;
                    
                case GalleTec.ItemTypes.CERTIFICATE :  
                    MainLobby.Instance.ShowCertificate((CSApi.Offer)info);
                    break;
                    
                case GalleTec.ItemTypes.CHEST :  
                    CSApi.Chest chest = new CSApi.Chest();
                    
                    // The chest is read from whichever stored type shopType names, since only the
                    // matching cast is valid.
                    if(shopType == GalleTec.ShopTypes.ITEM_SHOP)
                    {
                        CSApi.Shop shop = (CSApi.Shop)info;
                        chest = shop.chestInfo;
                    }
                    else
                    {
                        CSApi.Offer offer = (CSApi.Offer)info;
                        chest = offer.chestInfo;
                    }

                    MainLobby.Instance.ShowShopChestInfo(chest, shopType, info);
                    break;
            }
        }
    }
}
