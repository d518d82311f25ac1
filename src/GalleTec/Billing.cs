// The maker's store billing front (namespace GalleTec.IAP): the products on sale and the store's purchase, through the platform SDK (stubs/Plugins/GalleTecSDK), which answers unpaid.
using System.Collections.Generic;
using GalleTec.SDK;

namespace GalleTec.IAP
{
	public static class Billing
	{
		private static List<string> m_productIDs = new List<string>();

		public static void RegisterProducts(string[] productIDs)
		{
			m_productIDs = new List<string>(productIDs);
		}

		/// <summary>Buys a registered product; the receipt, or null when the store did not take payment.</summary>
		public static string Purchase(string productID)
		{
			if (!m_productIDs.Contains(productID))
				return null;
			return GalleTecSDK.Purchase(productID);
		}

		/// <summary>Reports a finished purchase to the platform; false when the report did not arrive.</summary>
		public static bool SendPaymentInfo(string receipt)
		{
			return GalleTecSDK.SendPaymentInfo(receipt);
		}
	}
}
