// The maker's Firebase push API: the device's push token and incoming messages, from the platform SDK (stubs/Plugins/GalleTecSDK), which has no push service here.
using GalleTec.SDK;

namespace GalleTec
{
	public static class FireBaseAPI
	{
		public class FirebaseInfo
		{
			public string token = string.Empty;
			public bool hasQueried;
		}

		/// <summary>The friendly-match room named by the last push message; cleared once joined.</summary>
		public static string str_RoomInfo = string.Empty;

		private static FirebaseInfo m_info = new FirebaseInfo();

		public static void Init()
		{
			m_info = new FirebaseInfo();
		}

		public static FirebaseInfo GetFirebaseInfo()
		{
			return m_info;
		}

		/// <summary>Asks the push service for this device's token; the callback runs once it answers.</summary>
		public static void RegisterTokenListener(API.OnCallback callback, object userData)
		{
			GalleTecSDK.Post(delegate()
			{
				m_info.token = GalleTecSDK.PushToken();
				m_info.hasQueried = true;
				if (callback != null) callback(!string.IsNullOrEmpty(m_info.token), userData);
			});
		}

		/// <summary>The push service here sends no messages, so nothing is listened for.</summary>
		public static void RegisterMessageListener()
		{
		}
	}
}
