// This project's packet encoding (Base64 of UTF-8) of the MSG field and of the reply body, shared by the client (CSApi) and the game server stand-in.
using System;
using System.Text;

public static class PacketEncryptor
{
	/// <summary>UTF-8 text to its Base64 form.</summary>
	public static string Encrypt(string plain)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(plain ?? string.Empty));
	}

	/// <summary>The Base64 form back to UTF-8 text; a body that is not Base64 throws FormatException.</summary>
	public static string Decrypt(string packet)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String((packet ?? string.Empty).Trim()));
	}
}
