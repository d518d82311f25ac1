/*
 * Shows one cash shop item for gifting, and forwards its index to the gift popup when Buy is
 * clicked. Play stores the index, then reads count, icon, price and discount for it from the Cash
 * shop type. The price is shown with a dollar sign and two decimals.
 */
using UnityEngine;

public class GiftCashShopItemSlot : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	public	UIPopupPanelGiftCashShop			uiPopupPanelGiftCashShop;

	public	GameObject							saleObject;
	public	GameObject							btnBuy;
	

	public	UILabel								labelName;
	public	UILabel								labelPrice;
    public	UILabel                             labelGiftPoint;
    public	UILabel								labelSale;
	
	public	UISprite							spriteItem;
	
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Private
	//
	////////////////////////////////////////////////////////////////////////////////////
	private		int								m_iIndex;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	void					Awake()
	{
		UIEventListener.Get(btnBuy).onClick															+= OnClickFunc;
	}
	
	public void				Play(int index)
	{
		m_iIndex		= index;

		SetCashInfo(CommonDefine.CashShopType.Cash, index);
		SetSaleInfo(CommonDefine.CashShopType.Cash, index);
	}

	private void					SetCashInfo(CommonDefine.CashShopType type, int index)
	{
		int itemcnt				= CashShopInfoManager.Instance.GetShopItemCnt(type,index);
		int itemIconIndex		= CashShopInfoManager.Instance.GetShopIconIndex(type, index);
		float price				= CashShopInfoManager.Instance.GetShopCashPrice(type, index);

		CommonDefine.CashShopPriceType priceType	= CashShopInfoManager.Instance.GetCashShopPriceType();

		labelName.text			= GalleTec.Localization.GetString(Localization.Key.Original,"Number", itemcnt);
		// The gift point label is cleared, so values from earlier use of the slot do not remain.
		labelGiftPoint.text     = string.Empty;

        string denom = "$";

        // N2 uses the current culture. Under an English culture, 1234.5 shows as $ 1,234.50.
        labelPrice.text			= denom + " " + price.ToString("N2");

        // The sprite name is the prefix plus the icon index, so index 3 gives Shop_ItemDiamond3.
        // MakePixelPerfect then sizes the widget to the sprite.
        spriteItem.spriteName	= string.Format("{0}{1}", "Shop_ItemDiamond", itemIconIndex);
        spriteItem.MakePixelPerfect();
    }
    void SetSaleInfo(CommonDefine.CashShopType type, int index)
    {
		int sale				= CashShopInfoManager.Instance.GetDiscountRate(type, index);
		// The discount badge shows only for rates above zero. At zero it is hidden and its label
		// keeps its old text.
		saleObject.SetActive(sale > 0);

		if ( saleObject.activeSelf )
		{
			labelSale.text		= sale.ToString() + "%";
		}
	}

	private void				OnClickFunc(GameObject go)
	{
		if ( btnBuy == go ) 
		{
			uiPopupPanelGiftCashShop.GiftItem( m_iIndex );
		}
	}
}
