// Stands in for the NeatPlug Twitter plug-in's TwitterSNS: no Twitter service here, so nobody logs in and a post answers failed through TwitterSNSAgent.
using UnityEngine;

public class TwitterSNS
{
	const string NOT_AVAILABLE = "Twitter is not available here";

	static TwitterSNS s_instance;

	// Creates the TwitterSNSAgent object (kept across scenes) on first use.
	public static TwitterSNS Instance()
	{
		if (s_instance == null)
		{
			s_instance = new TwitterSNS();
			GameObject go = new GameObject("TwitterSNSAgent");
			go.AddComponent<TwitterSNSAgent>();
			Object.DontDestroyOnLoad(go);
		}
		return s_instance;
	}

	public void Login()
	{
	}

	public void Logout()
	{
	}

	public bool IsUserLoggedIn()
	{
		return false;
	}

	public void PostMessage(string message, string url = null)
	{
		TwitterSNSAgent.RaiseFailedToPostMessage(NOT_AVAILABLE);
	}

	public void PostScreenShot(string description)
	{
		TwitterSNSAgent.RaiseFailedToPostMessage(NOT_AVAILABLE);
	}

	public void PostImage(byte[] imageBytes, string description)
	{
		TwitterSNSAgent.RaiseFailedToPostMessage(NOT_AVAILABLE);
	}

	public void FollowUser(string userScreenName)
	{
	}
}
