// The maker's platform API: account sign-in, store, rating and notification calls, answered by the platform SDK (stubs/Plugins/GalleTecSDK).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using GalleTec.SDK;

namespace GalleTec
{
	/// <summary>
	/// Each call that takes a callback answers inside a delegate handed to GalleTecSDK.Post, so
	/// when the callback runs is up to that method. Results are read afterwards through the
	/// Get…Info methods, which return the shared static objects below.
	/// </summary>
	public static class API
	{
		#region Types
		/// <summary>
		/// userData is handed back to the callback as given, so a caller can tie an answer to its
		/// request.
		/// </summary>
		public delegate void OnCallback(bool isSuccess, object userData);
		public delegate void OnGetAPICallback(string result);

		public class UserInfo
		{
			public string uid = string.Empty;
			public string name = string.Empty;
			public string avatarURL = string.Empty;
			public string token = string.Empty;
		}

		public class Product
		{
			public string id = string.Empty;
			public string price = string.Empty;
			public string currencyCode = string.Empty;
			public string currencySymbol = string.Empty;
		}

		public class ProductInfo
		{
			public Product[] products = new Product[0];
		}

		public class PurchaseInfo
		{
			public int error;
		}

		public class StarRatingInfo { public int status; }
		public class NewStarRatingInfo { public int status; }

		public class WebLoginInfo
		{
			public string account = string.Empty;
			public string password = string.Empty;
			public string error = string.Empty;
		}
		#endregion

		#region Fields
		/// <summary>
		/// Each field holds the latest result of its call. Most calls replace the object, so a
		/// reference taken earlier keeps the old values.
		/// </summary>
		private static UserInfo m_userInfo = new UserInfo();
		private static ProductInfo m_productInfo = new ProductInfo();
		private static PurchaseInfo m_purchaseInfo = new PurchaseInfo();
		private static StarRatingInfo m_starRatingInfo = new StarRatingInfo();
		private static NewStarRatingInfo m_newStarRatingInfo = new NewStarRatingInfo();
		private static WebLoginInfo m_webLoginInfo = new WebLoginInfo();
		#endregion

		#region Account
		public static void Init(bool isDebug)
		{
			// Signing in again starts from an empty user, dropping any uid, token or name.
			m_userInfo = new UserInfo();
		}

		public static string GetLocale()
		{
			string name = CultureInfo.CurrentUICulture.Name;
			// Falls back to "en-US" when the current UI culture reports no name.
			return string.IsNullOrEmpty(name) ? "en-US" : name;
		}

		/// <summary>The SDK stand-in shows no screens of its own, so it has no language to set.</summary>
		public static void SetSDKLanguage(int language)
		{
		}

		/// <summary>Signs in the device's guest account.</summary>
		public static void GalleTecAuth(string languageCode, OnCallback callback, object userData)
		{
			GalleTecSDK.Post(delegate()
			{
				string uid = GalleTecSDK.GuestUID();
				// A fresh UserInfo per sign-in means a name stored earlier by SetToolListInfo is
				// lost.
				m_userInfo = new UserInfo();
				m_userInfo.uid = uid;
				m_userInfo.token = GalleTecSDK.SessionToken(uid);
				// Sign-in always reports success.
				if (callback != null) callback(true, userData);
			});
		}

		public static UserInfo GetUserInfo()
		{
			return m_userInfo;
		}

		/// <summary>Drops the session token; the next sign-in takes a new one.</summary>
		public static void RefreshToken()
		{
			m_userInfo.token = string.Empty;
		}

		public static void AccountSwitchAndBind(OnCallback callback, object userData = null)
		{
			// Account binding always reports failure, which is why accounts stay guests.
			GalleTecSDK.Post(delegate() { if (callback != null) callback(false, userData); });
		}

		public static void TransferAccount(string uid, string level, OnCallback callback, object userData = null)
		{
			GalleTecSDK.Post(delegate() { if (callback != null) callback(false, userData); });
		}

		public static void RegisteriOSSwitchCallback(OnCallback callback, object userData)
		{
		}

		/// <summary>Web sign-in needs a bound account; accounts here stay guests (binding fails), so it fails with "guest_account".</summary>
		public static void WebLogin(OnCallback callback, object userData = null)
		{
			GalleTecSDK.Post(delegate()
			{
				m_webLoginInfo.error = "guest_account";
				if (callback != null) callback(false, userData);
			});
		}

		public static WebLoginInfo GetWebLoginInfo()
		{
			return m_webLoginInfo;
		}

		public static void SetToolListInfo(string name, string billingIdentity)
		{
			// Only the name is kept, and only on the current user object, so a later GalleTecAuth
			// replaces it.
			m_userInfo.name = name;
		}
		#endregion

		#region Store
		public static void QueryProductInfo(string[] productIDs, string key, OnCallback callback)
		{
			List<Product> products = new List<Product>();
			foreach (string id in productIDs)
			{
				// Null or empty IDs are skipped. Each product carries only its id, with price and
				// currency left as empty strings.
				if (string.IsNullOrEmpty(id)) continue;
				Product product = new Product();
				product.id = id;
				products.Add(product);
			}
			// The list is replaced during the call, before the callback, so GetProductInfo already
			// returns it when QueryProductInfo returns.
			m_productInfo.products = products.ToArray();
			GalleTecSDK.Post(delegate() { if (callback != null) callback(true, m_productInfo); });
		}

		public static ProductInfo GetProductInfo()
		{
			return m_productInfo;
		}

		public static void iOSIAPInit(string[] productIDs, OnCallback callback, object userData)
		{
			// The product list given to the inner callback is dropped, and the caller's own
			// userData is passed on instead.
			QueryProductInfo(productIDs, string.Empty, delegate(bool isSuccess, object data) { if (callback != null) callback(isSuccess, userData); });
		}

		/// <summary>A store purchase; billing answers unpaid.</summary>
		public static void Purchase(string productID, string purchaseToken, string billingIdentity, string uid, string publicKey, OnCallback callback, object userData = null)
		{
			GalleTecSDK.Post(delegate()
			{
				m_purchaseInfo = new PurchaseInfo();
				string receipt = GalleTecSDK.Purchase(productID);
				// A null receipt means unpaid: error −1 and a failed callback. Any receipt gives
				// error 0 and success.
				m_purchaseInfo.error = receipt != null ? 0 : -1;
				if (callback != null) callback(receipt != null, userData);
			});
		}

		public static PurchaseInfo GetPurchaseInfo()
		{
			return m_purchaseInfo;
		}

		public static void OpenStore(string url)
		{
			Application.OpenURL(url);
		}

		public static void StarRating(int type, string billingIdentity, string uid, Dictionary<string, string> textParams, OnCallback callback, object userData)
		{
			// The result is reset to a status of 0 before the call fails, so a status from an
			// earlier rating is not reused.
			m_starRatingInfo = new StarRatingInfo();
			GalleTecSDK.Post(delegate() { if (callback != null) callback(false, userData); });
		}

		public static StarRatingInfo GetStarRatingInfo()
		{
			return m_starRatingInfo;
		}

		public static void NewStarRating(int type, string billingIdentity, string uid, OnCallback callback, object userData)
		{
			m_newStarRatingInfo = new NewStarRatingInfo();
			GalleTecSDK.Post(delegate() { if (callback != null) callback(false, userData); });
		}

		public static NewStarRatingInfo GetNewStarRatingInfo()
		{
			return m_newStarRatingInfo;
		}

		public static void VIPDialog(int type, OnCallback callback, object userData)
		{
			GalleTecSDK.Post(delegate() { if (callback != null) callback(false, userData); });
		}
		#endregion

		#region Misc
		/// <summary>A web API outside the game server; none is reachable here, so the SDK answers a failure.</summary>
		public static void GetAPI(string url, OnGetAPICallback callback)
		{
			GalleTecSDK.Post(delegate() { if (callback != null) callback(GalleTecSDK.GetAPI(url)); });
		}

		public static void EventLog(string eventName, params string[] values)
		{
			// A null values array is logged as an empty list rather than failing in string.Join.
			Debug.Log("EventLog " + eventName + " : " + string.Join(",", values ?? new string[0]));
		}

		public static void CopyTextToClipboard(string text)
		{
			GUIUtility.systemCopyBuffer = text;
		}

		public static void Support(string type, string uid)
		{
		}

		public static void RegisterLocalNotification(string title, string message, int delaySecond)
		{
			// Title and message are kept as one entry joined by a newline, paired with the delay
			// in seconds. ClearLocalNotification empties the whole list.
			GalleTecSDK.LocalNotifications.Add(new KeyValuePair<string, int>(title + "\n" + message, delaySecond));
		}

		public static void ClearLocalNotification()
		{
			GalleTecSDK.LocalNotifications.Clear();
		}
		#endregion
	}
}
