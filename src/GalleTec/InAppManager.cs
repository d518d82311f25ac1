// The maker's in-app purchase flow: order on the game server, pay in the store, have the server check the receipt and give the gems; unfinished steps are kept and retried.
using System;
using System.Collections.Generic;
using UnityEngine;
using GalleTec.IAP;

public class InAppManager
{
	#region Singleton
	private static InAppManager m_instance = null;
	public static InAppManager Instance
	{
		get
		{
			if (null == m_instance)
				m_instance = new InAppManager();
			return m_instance;
		}
	}
	#endregion

	#region Events
	public delegate void PurchaseComplete(bool isSuccess, int errorCode, string responseData);
	public delegate void RestoreSendPaymentComplete(string responseData);

	/// <summary>Raised when a purchase ends: the server's reply on success, else false and null.</summary>
	public static event PurchaseComplete PurchaseCompleteEvent;
	public static event RestoreSendPaymentComplete RestoreSendPaymentCompleteEvent;
	#endregion

	#region Fields
	const string VALIDATION_FAIL_KEY = "InApp_ValidationFail";
	const string PAYMENT_INFO_FAIL_KEY = "InApp_PaymentInfoFail";
	const char RECORD_SEPARATOR = '\n';

	private string m_step1Url = string.Empty;
	private string m_finalUrl = string.Empty;
	#endregion

	public void SetURL(string step1Url, string finalUrl)
	{
		m_step1Url = step1Url;
		m_finalUrl = finalUrl;
	}

	public void Init(string[] productIDs)
	{
		Billing.RegisterProducts(productIDs);
	}

	#region Purchase
	/// <summary>Orders the product on the server, then pays for it in the store; the end is told by PurchaseCompleteEvent.</summary>
	public void ConsumPurchase(string productID, float price, CommonDefine.PurchaseType purchaseType, string friendUID)
	{
		var req = new Dictionary<string, object>();
		req.Add("TOK", AccountManager.Instance.TOKEN);
		req.Add("UID", AccountManager.Instance.UID);
		req.Add("ProductID", productID);
		req.Add("Price", price);
		req.Add("PurchaseType", (int)purchaseType);
		req.Add("FriendUID", friendUID ?? string.Empty);

		Post(m_step1Url, req, delegate(bool isSuccess, int errorCode, string responseData)
		{
			if (!isSuccess)
			{
				RaisePurchaseComplete(false, errorCode, responseData);
				return;
			}
			string receipt = Billing.Purchase(productID);
			if (receipt == null)
			{
				RaisePurchaseComplete(false, 0, null);
				return;
			}
			var order = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
			var record = new Dictionary<string, object>(req);
			record.Add("OrderID", order.ContainsKey("OrderID") ? order["OrderID"] : string.Empty);
			record.Add("Receipt", receipt);
			string strRecord = MiniJSON.Json.Serialize(record);
			AddRecord(VALIDATION_FAIL_KEY, strRecord);
			SendFinal(strRecord);
		});
	}

	/// <summary>Has the server check the receipt; the record is dropped once the server has answered it.</summary>
	private void SendFinal(string strRecord)
	{
		var record = (Dictionary<string, object>)MiniJSON.Json.Deserialize(strRecord);
		PostRaw(m_finalUrl, strRecord, delegate(bool isWWWSuccess, bool isSuccess, int errorCode, string responseData)
		{
			if (isWWWSuccess)
			{
				RemoveRecord(VALIDATION_FAIL_KEY, strRecord);
				if (isSuccess && !Billing.SendPaymentInfo(Convert.ToString(record["Receipt"])))
					AddRecord(PAYMENT_INFO_FAIL_KEY, strRecord);
			}
			RaisePurchaseComplete(isSuccess, errorCode, responseData);
		});
	}

	public bool isValidationFaileData()
	{
		return GetRecords(VALIDATION_FAIL_KEY).Count > 0;
	}

	/// <summary>Sends the first paid purchase the server has not yet checked.</summary>
	public void RestoreConsumProduct()
	{
		List<string> records = GetRecords(VALIDATION_FAIL_KEY);
		if (records.Count > 0)
			SendFinal(records[0]);
	}

	public bool isSendPaymentInfoFaileData()
	{
		return GetRecords(PAYMENT_INFO_FAIL_KEY).Count > 0;
	}

	/// <summary>Reports the first finished purchase the platform has not yet been told of.</summary>
	public void RestoreSendPaymentInfo()
	{
		List<string> records = GetRecords(PAYMENT_INFO_FAIL_KEY);
		if (records.Count == 0)
			return;
		string strRecord = records[0];
		var record = (Dictionary<string, object>)MiniJSON.Json.Deserialize(strRecord);
		if (Billing.SendPaymentInfo(Convert.ToString(record["Receipt"])))
			RemoveRecord(PAYMENT_INFO_FAIL_KEY, strRecord);
		if (RestoreSendPaymentCompleteEvent != null)
			RestoreSendPaymentCompleteEvent(strRecord);
	}

	private void RaisePurchaseComplete(bool isSuccess, int errorCode, string responseData)
	{
		if (PurchaseCompleteEvent != null)
			PurchaseCompleteEvent(isSuccess, errorCode, responseData);
	}
	#endregion

	#region Network
	private void Post(string url, Dictionary<string, object> req, PurchaseComplete callback)
	{
		PostRaw(url, MiniJSON.Json.Serialize(req), delegate(bool isWWWSuccess, bool isSuccess, int errorCode, string responseData)
		{
			callback(isSuccess, errorCode, responseData);
		});
	}

	private delegate void PostCallback(bool isWWWSuccess, bool isSuccess, int errorCode, string responseData);

	/// <summary>Posts as CSApi does: the JSON under the MSG field, the reply's RET and ERR read from the decoded body.</summary>
	private void PostRaw(string url, string strPostData, PostCallback callback)
	{
		WWWManager.Instance.WWWRequest.AddPostData("MSG", PacketEncryptor.Encrypt(strPostData));
		WWWManager.Instance.LoadWWWAsync(url, true, delegate(WWWManager.WWWObject wwwObject)
		{
			if (!WWWManager.IsSuccessWWWObject(wwwObject))
			{
				callback(false, false, 0, null);
				return;
			}
			string strJson = PacketEncryptor.Decrypt(wwwObject.www.text);
			var ret = MiniJSON.Json.Deserialize(strJson) as Dictionary<string, object>;
			bool bResult = ret != null && ret.ContainsKey("RET") && (bool)ret["RET"];
			int errorCode = ret != null && ret.ContainsKey("ERR") ? Convert.ToInt32(ret["ERR"]) : 0;
			callback(true, bResult, errorCode, strJson);
		});
	}
	#endregion

	#region Records
	private List<string> GetRecords(string key)
	{
		string value = PlayerPrefs.GetString(key, string.Empty);
		return new List<string>(value.Split(new char[] { RECORD_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries));
	}

	private void AddRecord(string key, string record)
	{
		List<string> records = GetRecords(key);
		records.Add(record);
		PlayerPrefs.SetString(key, string.Join(RECORD_SEPARATOR.ToString(), records.ToArray()));
		PlayerPrefs.Save();
	}

	private void RemoveRecord(string key, string record)
	{
		List<string> records = GetRecords(key);
		records.Remove(record);
		PlayerPrefs.SetString(key, string.Join(RECORD_SEPARATOR.ToString(), records.ToArray()));
		PlayerPrefs.Save();
	}
	#endregion
}
