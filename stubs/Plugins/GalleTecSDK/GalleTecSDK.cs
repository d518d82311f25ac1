// Stand-in for the maker's native platform SDK (account sign-in, store billing, rewarded video ads, Facebook, Firebase push):
// guest sign-in works; billing answers unpaid; ads, Facebook and push are not available here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalleTec.SDK
{
	public static class GalleTecSDK
	{
		/// <summary>The guest account of this device, made once and kept in PlayerPrefs.</summary>
		public static string GuestUID()
		{
			string uid = PlayerPrefs.GetString("GalleTecSDK_GuestUID", string.Empty);
			if (string.IsNullOrEmpty(uid))
			{
				uid = "G" + Guid.NewGuid().ToString("N").Substring(0, 12);
				PlayerPrefs.SetString("GalleTecSDK_GuestUID", uid);
				PlayerPrefs.Save();
			}
			return uid;
		}

		public static string SessionToken(string uid) { return uid + "_" + DateTime.UtcNow.Ticks.ToString("x"); }

		/// <summary>A store purchase: no store takes payment here, so there is no receipt.</summary>
		public static string Purchase(string productID)
		{
			return null;
		}

		public static bool ShowVideoAd(string adUnitID) { return false; }
		public static bool FacebookLogin() { return false; }
		public static bool FacebookShare() { return false; }
		public static bool FacebookAppRequest() { return false; }
		public static string PushToken() { return string.Empty; }
		/// <summary>Local notifications the device would show later: text and delay in seconds; kept, never shown.</summary>
		public static readonly List<KeyValuePair<string, int>> LocalNotifications = new List<KeyValuePair<string, int>>();
		public static bool SendPaymentInfo(string receipt) { return true; }

		/// <summary>No outside web service is reachable here: every call answers a failure.</summary>
		public static string GetAPI(string url) { return "{\"code\":0}"; }

		/// <summary>Runs the SDK's answers on a later frame, as the native side does.</summary>
		public static void Post(Action action) { Runner.Instance.Enqueue(action); }

		class Runner : MonoBehaviour
		{
			static Runner s_instance;
			readonly Queue<Action> m_queue = new Queue<Action>();
			public static Runner Instance
			{
				get
				{
					if (s_instance == null)
					{
						GameObject go = new GameObject("_GalleTecSDK");
						s_instance = go.AddComponent<Runner>();
						DontDestroyOnLoad(go);
					}
					return s_instance;
				}
			}
			public void Enqueue(Action action) { m_queue.Enqueue(action); }
			void Update()
			{
				int count = m_queue.Count;
				for (int i = 0; i < count; i++) m_queue.Dequeue()();
			}
		}
	}
}
