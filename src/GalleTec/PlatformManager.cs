// The maker's platform session (the older messenger-platform sign-in): who is signed in, their non-app friends, and sign-in failures.
using UnityEngine;

public class PlatformManager
{
	#region Singleton
	private static PlatformManager m_instance = null;
	public static PlatformManager Instance
	{
		get
		{
			if (null == m_instance)
				m_instance = new PlatformManager();
			return m_instance;
		}
	}
	#endregion

	#region Types
	public class FriendInfo
	{
		public string uid = string.Empty;
		public string name = string.Empty;
		public string profileUrl = string.Empty;
		public bool isMessageBlocked;
	}
	#endregion

	#region Fields
	const string TOKEN_KEY = "PlatformManager_Token";

	private string m_uid = string.Empty;
	private string m_name = string.Empty;
	private string m_profileUrl = string.Empty;
	private bool m_isMessageBlocked = false;
	private bool m_isProcessing = false;
	private int m_loginFailCount = 0;
	private int m_lastLoginFailErrorCode = 0;
	private FriendInfo[] m_nonAppFriends = new FriendInfo[0];

	public string UID { get { return m_uid; } }
	public string Name { get { return m_name; } }
	public string ProfileUrl { get { return m_profileUrl; } }
	public bool IsLogin { get { return !string.IsNullOrEmpty(m_uid); } }
	public bool IsProcessing { get { return m_isProcessing; } }
	/// <summary>True when the player has turned off messages from friends (stamina gifts, challenges).</summary>
	public bool IsMessageBlocked { get { return m_isMessageBlocked; } }
	public int LoginFailCount { get { return m_loginFailCount; } }
	public int LastLoginFailErrorCode { get { return m_lastLoginFailErrorCode; } }
	public FriendInfo[] NonAppFriends { get { return m_nonAppFriends; } }
	#endregion

	/// <summary>True when a platform session token was kept from an earlier sign-in.</summary>
	public bool HasTokens()
	{
		return !string.IsNullOrEmpty(PlayerPrefs.GetString(TOKEN_KEY, string.Empty));
	}

	/// <summary>Drops the session, its kept token and its friend list.</summary>
	public void ClearAll()
	{
		m_uid = string.Empty;
		m_name = string.Empty;
		m_profileUrl = string.Empty;
		m_isMessageBlocked = false;
		m_isProcessing = false;
		m_nonAppFriends = new FriendInfo[0];
		PlayerPrefs.DeleteKey(TOKEN_KEY);
	}
}
