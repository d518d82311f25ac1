// The maker's decryption of the shipped resource tables (shop, equipment, experience, character, hot deal tables).
using System;

namespace CheerySportsCommon
{
	public static class XtsDecrypt
	{
		/// <summary>The resource tables are encrypted and are not decoded here: this always throws.</summary>
		public static byte[] Decrypt(byte[] data)
		{
			throw new NotSupportedException("The resource tables are encrypted (XTS) and are not decoded here; no decoder is written for them.");
		}
	}
}
