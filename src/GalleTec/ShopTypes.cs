namespace GalleTec
{
	/// <summary>
	/// Which record a shop slot shows: 1 a shop item, 2 an offer.
	/// </summary>
	public static class ShopTypes
	{
		public const int ITEM_SHOP = 1;
		public const int OFFER_SHOP = 2;
	}
}
