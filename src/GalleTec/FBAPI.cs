// The maker's Facebook API: login state, friends, app requests and feed shares, answered by the platform SDK (stubs/Plugins/GalleTecSDK).
using System.Collections.Generic;
using GalleTec.SDK;

namespace GalleTec
{
	/// <summary>
	/// Each call answers its callback inside a delegate given to GalleTecSDK.Post and keeps its
	/// result in a static object read through a getter. Friends, requests and shares all depend on
	/// the login flag set by Login.
	/// </summary>
	public static class FBAPI
	{
		#region Types
		public class FBLoginInfo
		{
			public bool isLoggedIn;
			public string userID = string.Empty;
			public string name = string.Empty;
			public string avatarURL = string.Empty;
		}

		public class FBFriends
		{
			public string id = string.Empty;
			public string name = string.Empty;
			public string avatarURL = string.Empty;
		}

		public class FBFriendsInfo
		{
			public FBFriends[] gameFriends = new FBFriends[0];
		}

		public class FBAppRequestContent
		{
			public string[] to;
			public string message = string.Empty;
			public string title = string.Empty;
		}

		public class FBAppRequestInfo
		{
			public string[] toIDs = new string[0];
		}

		public class FeedContent
		{
			public System.Uri link;
			public string linkName = string.Empty;
			public string linkDescription = string.Empty;
			public System.Uri picture;
		}

		public class FeedInfo
		{
			public bool isCancelled;
		}
		#endregion

		#region Fields
		private static FBLoginInfo m_loginInfo = new FBLoginInfo();
		private static FBFriendsInfo m_friendsInfo = new FBFriendsInfo();
		private static FBAppRequestInfo m_appRequestInfo = new FBAppRequestInfo();
		private static FeedInfo m_feedInfo = new FeedInfo();
		#endregion

		public static void Init()
		{
			// Replacing the login info logs out until Login runs again.
			m_loginInfo = new FBLoginInfo();
		}

		#region Login
		public static void Login(API.OnCallback callback, object userData = null)
		{
			GalleTecSDK.Post(delegate()
			{
				// Only the flag comes from the SDK. userID, name and avatarURL stay empty.
				m_loginInfo.isLoggedIn = GalleTecSDK.FacebookLogin();
				if (callback != null) callback(m_loginInfo.isLoggedIn, userData);
			});
		}

		/// <summary>Checks the kept Facebook session; succeeds only while logged in.</summary>
		public static void FBTokenCheck(API.OnCallback callback, object userData)
		{
			GalleTecSDK.Post(delegate() { if (callback != null) callback(m_loginInfo.isLoggedIn, userData); });
		}

		public static FBLoginInfo GetFBLoginInfo()
		{
			return m_loginInfo;
		}
		#endregion

		#region Friends
		public static void GetFriends(int limit, int offset, API.OnCallback callback, object userData = null)
		{
			GalleTecSDK.Post(delegate()
			{
				// The friend list is replaced with an empty one on every call. The callback
				// reports success only while logged in.
				m_friendsInfo = new FBFriendsInfo();
				if (callback != null) callback(m_loginInfo.isLoggedIn, userData);
			});
		}

		public static FBFriendsInfo GetFBFriendsInfo()
		{
			return m_friendsInfo;
		}
		#endregion

		#region Share
		public static void AppRequest(FBAppRequestContent content, API.OnCallback callback, object userData = null)
		{
			GalleTecSDK.Post(delegate()
			{
				// When logged out, the short-circuit skips the SDK request entirely and the result
				// is a failure.
				bool sent = m_loginInfo.isLoggedIn && GalleTecSDK.FacebookAppRequest();
				m_appRequestInfo = new FBAppRequestInfo();
				// Recipients are recorded only for a sent request that named some. Otherwise toIDs
				// is an empty array.
				if (sent && content.to != null) m_appRequestInfo.toIDs = content.to;
				if (callback != null) callback(sent, userData);
			});
		}

		public static FBAppRequestInfo GetFBAppRequestInfo()
		{
			return m_appRequestInfo;
		}

		public static void FeedShare(FeedContent content, API.OnCallback callback, object userData = null)
		{
			GalleTecSDK.Post(delegate()
			{
				bool shared = m_loginInfo.isLoggedIn && GalleTecSDK.FacebookShare();
				m_feedInfo = new FeedInfo();
				// Any failure, including being logged out, is recorded as a cancelled share.
				m_feedInfo.isCancelled = !shared;
				if (callback != null) callback(shared, userData);
			});
		}

		public static FeedInfo GetFeedInfo()
		{
			return m_feedInfo;
		}
		#endregion
	}
}
