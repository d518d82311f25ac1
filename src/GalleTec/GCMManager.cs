// The maker's push sender (Google Cloud Messaging): registers this player for pushes and asks the push service to notify another player.
using UnityEngine;

public static class GCMManager
{
	private static string m_uid = string.Empty;

	public static void Setup(string uid)
	{
		m_uid = uid;
	}

	/// <summary>Pushes a notice to another player; there is no push service here, so it is only logged.</summary>
	public static void PushToPeerSetup(string targetUID, string title, string message, CommonDefine.GCMPushType type)
	{
		if (string.IsNullOrEmpty(m_uid) || string.IsNullOrEmpty(targetUID))
			return;
		Debug.Log("GCM push " + type + " from " + m_uid + " to " + targetUID + " : " + title + " / " + message);
	}
}
