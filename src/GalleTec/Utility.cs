using System.Text;
using UnityEngine;

/// <summary>
/// Small helpers: the UTC clock in seconds, text to bytes and back, XOR masking of kept values, reparenting.
/// </summary>
public static class Utility
{
	/// <summary>
	/// Seconds since 1970-01-01 UTC.
	/// </summary>
	public static int CurrentUtcTime()
	{
		return (int)GalleTec.Utilities.GetUtcTimestamp();
	}

	public static byte[] ToByteArray(string text)
	{
		return Encoding.UTF8.GetBytes(text);
	}

	public static string ToString(byte[] bytes)
	{
		return Encoding.UTF8.GetString(bytes);
	}

	/// <summary>
	/// Masks each character with the key; applying it twice with the same key gives the text back.
	/// </summary>
	public static string XOR_EncryptDecrypt(string text, uint key)
	{
		StringBuilder result = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
			result.Append((char)(text[i] ^ key));
		return result.ToString();
	}

	/// <summary>
	/// Puts child under parent keeping the child's local position, rotation and scale.
	/// </summary>
	public static void SetParentSaveChildLocalTranform(Transform parent, Transform child)
	{
		Vector3 localPosition = child.localPosition;
		Quaternion localRotation = child.localRotation;
		Vector3 localScale = child.localScale;

		child.parent = parent;
		child.localPosition = localPosition;
		child.localRotation = localRotation;
		child.localScale = localScale;
	}
}
