namespace MergeStockJsonDef
{
	/// <summary>
	/// Shop types, the int keys of CSApi.AllShopInfo.shopInfos (each Shop's ShopType): Shop holds the
	/// plain buy items, Sale the discounted ones with an original and a sale price.
	/// </summary>
	public static class SceneType
	{
		public const int Shop = 3;
		public const int Sale = 4;
	}
}
