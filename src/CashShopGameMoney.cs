using UnityEngine;

/// <summary>
/// Cash shop tab selling game money for cash.
/// </summary>
public class CashShopGameMoney : CashShopTab
{
	protected override CommonDefine.CashShopType ShopType
	{
		get { return CommonDefine.CashShopType.GameMoney; }
	}

	protected override string IconSpriteName
	{
		get { return "Shop_ItemGold"; }
	}

	protected override void Buy(string productId, int index)
	{
		uiPopupPanelCashShop.BuyGameMoney(productId);
	}
}
