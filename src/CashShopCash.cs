/*
 * A shop tab whose prices come from CashShopInfoManager's cash price for this tab's type and row
 * index. A price of 4.99 shows as "$ 4.99", and Buy passes that same price to the popup along with
 * the product ID.
 */
using UnityEngine;

/// <summary>
/// Cash shop tab selling cash (gems) for real money.
/// </summary>
public class CashShopCash : CashShopTab
{
	protected override CommonDefine.CashShopType ShopType
	{
		get { return CommonDefine.CashShopType.Cash; }
	}

	protected override string IconSpriteName
	{
		get { return "Shop_ItemDiamond"; }
	}

	protected override string GetPriceText(int index)
	{
		return "$ " + CashShopInfoManager.Instance.GetShopCashPrice(ShopType, index).ToString("N2");
	}

	protected override void Buy(string productId, int index)
	{
		uiPopupPanelCashShop.BuyCash(productId, CashShopInfoManager.Instance.GetShopCashPrice(ShopType, index));
	}
}
