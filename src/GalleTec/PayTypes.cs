namespace GalleTec
{
	/// <summary>
	/// The server's pay type numbers ("PayType"): 1 coins, 3 store purchase.
	/// </summary>
	public static class PayTypes
	{
		public const int COIN = 1;
		public const int IAP = 3;
	}
}
