using UnityEngine;

/// <summary>
/// The lobby shop: one ShopItem row per shop type (shop_Items[type]) and the offers row. The shop
/// is asked again when CSApi says its data is stale. minType is the row the panel opens at.
/// </summary>
public class LeftPanel_Shop : GamePanel
{
	public ShopItem		offer_Item;
	public ShopItem[]	shop_Items;
	public Transform	list_Transform;

	[HideInInspector]
	public int			minType;

	protected override void OnIn()
	{
		if (CSApi.Instance.ShouldQueryShop)
		{
			CSApi.Instance.MergeShopInfo(new CSApi.OnCallback(OnMergeShopInfo));
		}
		else
		{
			MakeShop();
		}
	}

	private void OnMergeShopInfo(bool isSuccess, object userData)
	{
		if (isSuccess)
		{
			MakeShop();
		}
	}

	private void MakeShop()
	{
		CSApi.AllShopInfo info = CSApi.Instance.GetAllShopInfo();

		for (int i = 0; i < shop_Items.Length; i++)
		{
			CSApi.Shop[] shops;
			bool hasShop = info.shopInfos.TryGetValue(i, out shops) && shops.Length > 0;
			shop_Items[i].gameObject.SetActive(hasShop);
			if (hasShop)
			{
				shop_Items[i].SetShopInfo(shops);
			}
		}

		bool hasOffer = info.offerInfos.Length > 0;
		offer_Item.gameObject.SetActive(hasOffer);
		if (hasOffer)
		{
			offer_Item.SetOfferInfo(info.offerInfos);
		}

		// Brings the asked row to the top of the list.
		if (minType >= 0 && minType < shop_Items.Length)
		{
			Vector3 pos = list_Transform.localPosition;
			pos.y = -shop_Items[minType].transform.localPosition.y;
			list_Transform.localPosition = pos;
		}
	}
}
