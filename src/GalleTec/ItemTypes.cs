namespace GalleTec
{
	/// <summary>
	/// The server's item type numbers (shop "Type"): 1 coins, 2 gems, 3 certificates, 5 gift boxes.
	/// </summary>
	public static class ItemTypes
	{
		public const int COIN = 1;
		public const int CRYSTAL = 2;
		public const int CERTIFICATE = 3;
		public const int CHEST = 5;
	}
}
