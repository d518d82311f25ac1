/*
 * Client-side request and response handlers for store purchases, shop merges, challenge matching
 * and bonus, equipment locking and choice, the marquee ticker, login bonuses, tournament grade,
 * avatar consume counts, tutorial progress and banners. Each public request method registers a
 * listen pack under an ApiType with createListenPack, fills a dictionary of fields (the account
 * UID, often the session token) and passes it to Request with its private handler. The handler
 * fetches the pack by the same ApiType, parses the JSON reply with MiniJSON, caches the result in
 * an m-prefixed field or in AccountManager, then calls CallAction with the success flag and the
 * caller's userData. The getters return those cached objects, so callers should read them from
 * inside or after the callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GalleTec;

public partial class CSApi
{
	#region STORE (#/cashShop/#)
	
	/// <summary>
	/// Handles the order step of a cash purchase. On success it replaces mOrderInfo with a new
	/// object holding only the server's PurchaseToken. On failure mOrderInfo keeps whatever an
	/// earlier order left in it. A missing listen pack is tolerated by passing null userData.
	/// </summary>
	private void OnBuyCashShopOrder(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.BuyCashShopOrder);
		object userData = (listenPack != null) ? listenPack.userData : null;

		if(isSuccess)
		{
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;

			this.mOrderInfo = new CSApi.OrderInfo();
			this.mOrderInfo.purchaseToken = Utilities.LoadString(json["PurchaseToken"]);

			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}

	/// <summary>
	/// Sends the final confirmation of a cash purchase with the product, shop and purchase token,
	/// and no session token. The handler reads userData back as the product ID to look up the store
	/// price. Callers that want price and currency in the event log should therefore pass productID
	/// as userData.
	/// </summary>
	public void BuyCashShopFinal(string productID, string purchaseToken, int shopID, OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.BuyCashShopFinal, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		data.Add("PurchaseToken", purchaseToken);
		data.Add("ProductID", productID);
		data.Add("ShopID", shopID);
		this.Request(CSApi.ApiType.BuyCashShopFinal, data, this.OnBuyCashShopFinal);
	}

	/// <summary>
	/// Returns the info from the latest BuyCashShopFinal reply, which is a fresh default object
	/// after a failed call.
	/// </summary>
	public CSApi.PurchaseInfo GetPurchaseInfo()
	{
		return CSApi.Instance.mPurchaseInfo;
	}

	private void OnBuyCashShopFinal(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.BuyCashShopFinal);
		object userData = (listenPack != null) ? listenPack.userData : null;

		// Rebuilt before the result is checked, so after a failure GetPurchaseInfo returns an
		// empty object rather than the previous purchase. A reply with isSuccess true but
		// errorCode 40 takes the failure path.
		this.mPurchaseInfo = new CSApi.PurchaseInfo();
		if(isSuccess && errorCode != 40)
		{
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;

			this.mPurchaseInfo.purchaseToken = Utilities.LoadString(json["PurchaseToken"]);

			this.mPurchaseInfo.remainCash = Utilities.LoadInt(json["RemainCash"]);
			this.mPurchaseInfo.remainGameMoney = Utilities.LoadInt(json["RemainGameMoney"]);
			this.mPurchaseInfo.giftType = Utilities.LoadInt(json["Type"]);
			// Type 5 changes where the id comes from. Type 5 reads GiftBoxUid into itemID and also
			// GiftBoxOpenID into openid. Any other Type reads ItemID and leaves openid at its
			// default.
			string idKey = (Utilities.LoadInt(json["Type"]) == 5 ? "GiftBoxUid" : "ItemID");
			if(idKey == "GiftBoxUid")
			{
				this.mPurchaseInfo.openid = Utilities.LoadInt(json["GiftBoxOpenID"]);
			}
			this.mPurchaseInfo.itemID = Utilities.LoadInt(json[idKey]);
			this.mPurchaseInfo.giveAmount = Utilities.LoadInt(json["GiveAmount"]);

			// The server's remaining balances overwrite the local account values outright instead
			// of adjusting them by the amounts spent.
			AccountManager.Instance.SetCash(this.mPurchaseInfo.remainCash);
			AccountManager.Instance.SetGameMoney(this.mPurchaseInfo.remainGameMoney);

			// Raised on every successful purchase in this file, here and in OnBuyShopMerge.
			this.mShouldQueryShop = true;

			CSApi.PurchaseInfo info = CSApi.Instance.GetPurchaseInfo();
			string type = "1";
			GalleTec.API.ProductInfo productInfo = GalleTec.API.GetProductInfo();
			string productID = Utilities.LoadString(userData);
			string price = string.Empty;
			string currency = string.Empty;
			// Linear search of the platform product list for the id taken from userData. The loop
			// does not stop at a match, so if ids repeat, the last match supplies price and
			// currency. With no match, both stay empty.
			for(int i=0; i<productInfo.products.Length; ++i)
			{
				if(productInfo.products[i].id == productID)
				{
					price = productInfo.products[i].price;
					currency = productInfo.products[i].currencyCode;
				}
			}
			// The lobby's top bar is refreshed only when the main menu is the active scene.
			if(SceneManager.Instance.CurrentScene == SceneManager.Scene.Mainmenu)
			{
				MainLobby.Instance.UpdateTopInfo();
				Utilities.DebugLog("UpdateTopInfo");
			}
			// Thousands separators are stripped from the store price string before logging, e.g.
			// "1,200" becomes "1200".
			price = price.Replace(",", string.Empty);
			// Event fields in order: the fixed type "1", the amount given, the currency code and
			// the cleaned price.
			API.EventLog("STORE_COIN", new string[]{type, mPurchaseInfo.giveAmount.ToString(), currency, price});
		
			this.CallAction(listenPack, true, userData);

		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}
	
	#endregion
	
	#region SHOP (#/apis/#)
	
	/// <summary>
	/// Buys a shop entry in one call. itemID goes out under the key Item and buyAmount under
	/// BuyAllAmount. All arguments are sent as given, with no client-side checks.
	/// </summary>
	public void BuyShopMerge(int type, int shopID, string productID, int offerID, int itemID, int buyAmount, OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.BuyShopMerge, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		data.Add("TOK", AccountManager.Instance.TOKEN);
		data.Add("ShopInfoType", type);
		data.Add("ShopID", shopID);
		data.Add("ProductID", productID);
		data.Add("OfferID", offerID);
		data.Add("Item", itemID);
		data.Add("BuyAllAmount", buyAmount);
		this.Request(CSApi.ApiType.BuyShopMerge, data, this.OnBuyShopMerge);
	}
	
	public CSApi.BuyShopMergeInfo GetBuyShopMergeInfo()
	{
		return this.mBuyShopMergeInfo;
	}

	private void OnBuyShopMerge(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.BuyShopMerge);
		object userData = (listenPack != null) ? listenPack.userData : null;
		
		// Reset first, so a failed call leaves GetBuyShopMergeInfo returning a default object.
		// Each balance key is optional and is applied only when present.
		this.mBuyShopMergeInfo = new CSApi.BuyShopMergeInfo();
		if(isSuccess)
		{
			int gameDiff = 0;
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
			
			if(json.ContainsKey("RemainCash"))
			{
				int remainCash = Utilities.LoadInt(json["RemainCash"]);
				AccountManager.Instance.SetCash(remainCash);
			}
			if(json.ContainsKey("RemainGameMoney"))
			{
				int remainGameMoney = Utilities.LoadInt(json["RemainGameMoney"]);

				// Computed before SetGameMoney so that it measures the change the purchase caused.
				// With 1000 held locally and RemainGameMoney 1500, the difference is 500, and a
				// spend gives a negative value. It stays 0 when the reply has no RemainGameMoney.
				gameDiff = remainGameMoney - AccountManager.Instance.GameMoney;

				AccountManager.Instance.SetGameMoney(remainGameMoney);
			}

			if(SceneManager.Instance.CurrentScene == SceneManager.Scene.Mainmenu)
			{
				MainLobby.Instance.UpdateTopInfo();
			}

			this.mBuyShopMergeInfo.type = Utilities.LoadInt(json["Type"]);
			// As in OnBuyCashShopFinal, Type 5 reads the id from GiftBoxUid and every other type
			// reads it from ItemID. No open id is stored here.
			string idKey = (this.mBuyShopMergeInfo.type == 5 ? "GiftBoxUid" : "ItemID");
			this.mBuyShopMergeInfo.itemID = Utilities.LoadInt(json[idKey]);

			// Only Type 1 purchases are logged, with the fixed code "4" and the game money
			// difference computed above.
			if(this.mBuyShopMergeInfo.type == 1)
			{
				API.EventLog("GAME_COIN", new string[]{"4", gameDiff.ToString()});
			}

			// Both pay amounts are optional. When absent, certificateSingle and certificateAll
			// keep the defaults of the freshly created info object.
			if(json.ContainsKey("PayAmount_Game"))
			{
				int certificateSingle = (int)(Utilities.LoadInt(json["PayAmount_Game"]));
				this.mBuyShopMergeInfo.certificateSingle = certificateSingle;
			}
			if(json.ContainsKey("PayAmount_GameTotal"))
			{
				int certificateAll = (int)(Utilities.LoadInt(json["PayAmount_GameTotal"]));
				this.mBuyShopMergeInfo.certificateAll = certificateAll;
			}

			this.mShouldQueryShop = true;

			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}
	
	#endregion
	
	#region CHALLENGE (#/apis/#)
	
	/// <summary>
	/// Requests challenge data for one sport. The Game enum is sent as its integer value under
	/// SportsType, and type is sent under ChallengeInfoType.
	/// </summary>
	public void GetChallengeInfo(CommonDefine.Game game, int type, OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.GetChallengeInfo, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		data.Add("TOK", AccountManager.Instance.TOKEN);
		data.Add("SportsType", (int)game);
		data.Add("ChallengeInfoType", type);
		this.Request(CSApi.ApiType.GetChallengeInfo, data, this.OnGetChallengeInfo);
	}

	public CSApi.ChallengeInfo GetGetChallengeInfo()
	{
		return CSApi.Instance.mChallengeInfo;
	}
	
	/// <summary>
	/// Does not reset mChallengeInfo, so a failed call or a reply without OtherUID leaves the
	/// previous opponent in place. The three account values are each updated only when their key is
	/// present.
	/// </summary>
	private void OnGetChallengeInfo(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.GetChallengeInfo);
		object userData = (listenPack != null) ? listenPack.userData : null;
		
		if(isSuccess)
		{
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
			
			if (json.ContainsKey("ChallengeGameCount"))
			{
				AccountManager.Instance.ChallengeGameCount = Utilities.LoadInt(json["ChallengeGameCount"]);
			}
			if (json.ContainsKey("GradeLevel"))
			{
				AccountManager.Instance.TournamentLevel = Utilities.LoadInt(json["GradeLevel"]);
			}
			if (json.ContainsKey("TournamentScore"))
			{
				AccountManager.Instance.TournamentScore = Utilities.LoadInt(json["TournamentScore"]);
			}
			// OtherUID marks the presence of an opponent block. Once it is there, the other Other*
			// keys are read without checks, so each must be in the reply.
			if (json.ContainsKey("OtherUID"))
			{
				this.mChallengeInfo = new CSApi.ChallengeInfo();
				this.mChallengeInfo.uid = Utilities.LoadString(json["OtherUID"]);
				this.mChallengeInfo.name = Utilities.LoadString(json["OtherName"]);
				this.mChallengeInfo.country = Utilities.LoadString(json["OtherCountry"]);
				this.mChallengeInfo.profileURL = Utilities.LoadString(json["OtherProfileURL"]);
				this.mChallengeInfo.score = Utilities.LoadInt(json["OtherBScore"]);
				this.mChallengeInfo.charID = Utilities.LoadInt(json["OtherUseCharID"]);
				this.mChallengeInfo.equipID = Utilities.LoadInt(json["OtherUseEquipID"]);
				this.mChallengeInfo.equipQuality = Utilities.LoadInt(json["OtherQuality"]);
				this.mChallengeInfo.equipSpriteID = Utilities.LoadInt(json["OtherModuleID"]);
			}

			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}
	
	public void GetChallengeBonus(CommonDefine.Game game, OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.GetChallengeBonus, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		data.Add("TOK", AccountManager.Instance.TOKEN);
		this.Request(CSApi.ApiType.GetChallengeBonus, data, this.OnGetChallengeBonus);
	}

	public CSApi.ChallengeBonus GetGetChallengeBonus()
	{
		return CSApi.Instance.mChallengeBonus;
	}
	
	/// <summary>
	/// On success this replaces mChallengeBonus with one holding the Item id. On failure the
	/// previous bonus stays cached.
	/// </summary>
	private void OnGetChallengeBonus(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.GetChallengeBonus);
		object userData = (listenPack != null) ? listenPack.userData : null;
		
		if(isSuccess)
		{
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
			
			this.mChallengeBonus = new CSApi.ChallengeBonus();
			this.mChallengeBonus.itemID = Utilities.LoadInt(json["Item"]);
			
			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}
	
	#endregion
	
	#region EQUIPMENT (#/apis/#)
	
	/// <summary>
	/// The request carries only the equipment's unique id and no desired state. The handler takes
	/// the resulting lock state from the reply.
	/// </summary>
	public void Equiplock(int equipUID, OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.Equiplock, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		data.Add("TOK", AccountManager.Instance.TOKEN);
		data.Add("EquipUID", equipUID);
		this.Request(CSApi.ApiType.Equiplock, data, this.OnEquiplock);
	}
	
	private void OnEquiplock(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.Equiplock);
		object userData = (listenPack != null) ? listenPack.userData : null;
		
		if(isSuccess)
		{
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;

			int sportType = Utilities.LoadInt(json["SportsType"]);
			int equipUID = Utilities.LoadInt(json["EquipUID"]);
			int equipID = Utilities.LoadInt(json["EquipID"]);
			bool isLocked = Utilities.LoadBool(json["EquipLock"]);

			// Mirrors the server's lock state into the cached equipment list for the reply's sport
			// type, and nothing changes if that sport has no list. Every entry with a matching uid
			// is updated, because the loop does not stop at the first. mEquipmentInfo must already
			// be loaded, since it is dereferenced directly.
			if(mEquipmentInfo.equipments.ContainsKey(sportType))
			{
				for(int i=0; i<this.mEquipmentInfo.equipments[sportType].Count; ++i)
				{
					if(this.mEquipmentInfo.equipments[sportType][i].uid == equipUID)
					{
						this.mEquipmentInfo.equipments[sportType][i].isLocked = isLocked;
					}
				}
			}

			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}

	#endregion
	
	#region MARQUEE (#/apis/#)
	
	public void MarqueeInfo(OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.MarqueeInfo, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		data.Add("TOK", AccountManager.Instance.TOKEN);
		this.Request(CSApi.ApiType.MarqueeInfo, data, this.OnMarqueeInfo);
	}
	
	public CSApi.Marquee GetMarquee()
	{
		return CSApi.Instance.mMarquee;
	}
	
	private void OnMarqueeInfo(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.MarqueeInfo);
		object userData = (listenPack != null) ? listenPack.userData : null;
		
		if(isSuccess)
		{
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
			
			// mMarquee is replaced only on success. A reply without MarqueeInfo leaves
			// marqueeInfos unset on the new object. Otherwise there is one display string per
			// entry, in the server's order.
			this.mMarquee = new CSApi.Marquee();
			if(json.ContainsKey("MarqueeInfo"))
			{
				List<object> marqueeInfo = (List<object>)json["MarqueeInfo"];
				this.mMarquee.marqueeInfos = new string[marqueeInfo.Count];
				for(int i=0; i<marqueeInfo.Count; ++i)
				{
					Dictionary<string, object> rew = marqueeInfo[i] as Dictionary<string, object>;
					string key = Utilities.LoadString(rew["MarqueeKey"]);
					// Optional fields fall back to an empty string, or to -1 for the two numbers,
					// so every template can be filled whatever the entry holds. Box, character,
					// grade and equipment names go through Localization tables. Grade names get
					// the prefix marquee_grade_ to form their key.
					string name = rew.ContainsKey("UserName") ? Utilities.LoadString(rew["UserName"]) : string.Empty;
					string box = rew.ContainsKey("GiftBoxName") ? Localization.GetString("Box", Utilities.LoadString(rew["GiftBoxName"])) : string.Empty;
					string cha = rew.ContainsKey("CharName") ? Localization.GetString("CharName", Utilities.LoadString(rew["CharName"])) : string.Empty;
					string con = rew.ContainsKey("ConsumeItemNum") ? Utilities.LoadString(rew["ConsumeItemNum"]) : string.Empty;
					string ran = rew.ContainsKey("GradeName") ? Localization.GetString("Marquee", "marquee_grade_" + Utilities.LoadString(rew["GradeName"])) : string.Empty;
					string equ = rew.ContainsKey("EquipName") ? Localization.GetString("EquipName", Utilities.LoadString(rew["EquipName"])) : string.Empty;
					int sco = rew.ContainsKey("Score") ? Utilities.LoadInt(rew["Score"]) : -1;
					int mod = rew.ContainsKey("SportType") ? Utilities.LoadInt(rew["SportType"]) : -1;
					string cus = rew.ContainsKey("Bulletin") ? Utilities.LoadString(rew["Bulletin"]) : string.Empty;

					// MarqueeKey picks the argument set and is itself the localization key in the
					// Marquee table. Any unlisted key shows the Bulletin text as sent, or an empty
					// string if the entry has none.
					switch(key)
					{
						case "marquee_equip":
							this.mMarquee.marqueeInfos[i] = Localization.GetString("Marquee", key, name, box, ran, equ);
							break;
						case "marquee_char":
							this.mMarquee.marqueeInfos[i] = Localization.GetString("Marquee", key, name, box, cha, con);
							break;
						case "marquee_scoreno1":
							// SportType is cast straight to the Game enum to get its localized
							// name. With SportType missing, the value is -1, whose enum name is
							// "-1" unless the enum defines that value. The score is formatted with
							// group separators, e.g. 12345 as "12,345" in an English culture.
							CommonDefine.Game game = (CommonDefine.Game)mod;
							string gameStr = Localization.GetString("Common", game.ToString());
							this.mMarquee.marqueeInfos[i] = Localization.GetString("Marquee", key, name, sco.ToString("N0"), gameStr);
							break;
						default:
							this.mMarquee.marqueeInfos[i] = cus;
							break;
					}
				}
			}
			
			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}
	
	#endregion
	
	#region LOGIN BONUS (#/apis/#)
	
	/// <summary>
	/// Fetches the login bonus calendar. Only UID is sent, with no session token.
	/// </summary>
	public void GetLoginBonusUserLog(OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.GetLoginBonusUserLog, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		this.Request(CSApi.ApiType.GetLoginBonusUserLog, data, this.OnGetLoginBonusUserLog);
	}
	
	public CSApi.LoginRewardInfo GetLoginRewardInfo()
	{
		// Overwrites remainTime with the value GetTimerInterval gives for the key the handlers
		// below pass to ScheduleTimer. Callers therefore get the timer's reading rather than the
		// figure stored when the reply arrived.
		CSApi.Instance.mLoginRewardInfo.remainTime = GalleTec.Utilities.GetTimerInterval("LoginRewardInfo.remainTime");
		return CSApi.Instance.mLoginRewardInfo;
	}
	
	/// <summary>
	/// Replaces the cached info wholesale. A later successful GetLoginBonusUserLog, or a
	/// GetLoginBonus reply that carries LoginBonusUserLog, overwrites it again.
	/// </summary>
	public void SetLoginRewardInfo(CSApi.LoginRewardInfo info)
	{
		CSApi.Instance.mLoginRewardInfo = info;
	}
	
	private void OnGetLoginBonusUserLog(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.GetLoginBonusUserLog);
		object userData = (listenPack != null) ? listenPack.userData : null;
		
		// Reset before the success check, so a failure leaves an empty info object. rewards,
		// remainTime and canGetReward are each filled only when their key is in the reply.
		this.mLoginRewardInfo = new CSApi.LoginRewardInfo();
		if(isSuccess)
		{

			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
			
			if(json.ContainsKey("LoginBonusUserLog"))
			{
				List<object> reward = (List<object>)json["LoginBonusUserLog"];

				CSApi.LoginReward[] rewardArray = new CSApi.LoginReward[reward.Count];

				// Each entry becomes a LoginReward in server order, and all five of its fields are
				// read without key checks.
				for(int i=0; i<reward.Count; ++i)
				{
					Dictionary<string, object> rew = reward[i] as Dictionary<string, object>;
					rewardArray[i] = new CSApi.LoginReward();
					rewardArray[i].day = Utilities.LoadInt(rew["Days"]);
					rewardArray[i].isReceived = Utilities.LoadBool(rew["IsReceive"]);
					rewardArray[i].type = Utilities.LoadInt(rew["BonusType"]);
					rewardArray[i].itemID = Utilities.LoadInt(rew["Item"]);
					rewardArray[i].giveAmount = Utilities.LoadInt(rew["GiveAmount"]);
				}

				this.mLoginRewardInfo.rewards = rewardArray;
			}

			if(json.ContainsKey("ReLoginItemTimes"))
			{
				this.mLoginRewardInfo.remainTime = Utilities.LoadDouble(json["ReLoginItemTimes"]);
				// The remaining time is kept both on the object and as a named timer, which
				// GetLoginRewardInfo reads back.
				Utilities.ScheduleTimer("LoginRewardInfo.remainTime", this.mLoginRewardInfo.remainTime);
			}
			if(json.ContainsKey("GetLoginItem"))
			{
				this.mLoginRewardInfo.canGetReward = Utilities.LoadBool(json["GetLoginItem"]);
			}

			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}
	
	public void GetLoginBonus(OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.GetLoginBonus, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		this.Request(CSApi.ApiType.GetLoginBonus, data, this.OnGetLoginBonus);
	}

	public CSApi.LoginBonus GetGetLoginBonus()
	{
		return CSApi.Instance.mLoginBonus;
	}
	
	private void OnGetLoginBonus(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.GetLoginBonus);
		object userData = (listenPack != null) ? listenPack.userData : null;
		
		// Reset before the check, so after a failure GetGetLoginBonus returns a default object.
		// Quality and SportType default to -1 when absent.
		this.mLoginBonus = new CSApi.LoginBonus();
		if(isSuccess)
		{
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
			
			this.mLoginBonus.type = Utilities.LoadInt(json["BonusType"]);
			this.mLoginBonus.itemID = Utilities.LoadInt(json["ItemID"]);
			this.mLoginBonus.giveAmount = Utilities.LoadInt(json["GiveAmount"]);
			this.mLoginBonus.quality = (json.ContainsKey("Quality") ? Utilities.LoadInt(json["Quality"]) : -1);
			this.mLoginBonus.sportType = (json.ContainsKey("SportType") ? Utilities.LoadInt(json["SportType"]) : -1);

			// A bonus of type 4 adds one through AddNewEquipmentCount.
			if(this.mLoginBonus.type == 4)
			{
				AddNewEquipmentCount(1);
			}
			
			// When the reply also carries the calendar, mLoginRewardInfo is rebuilt from it in the
			// same way as in OnGetLoginBonusUserLog. Without it, the old calendar stays.
			// ReLoginItemTimes and GetLoginItem are read only inside this block.
			if(json.ContainsKey("LoginBonusUserLog"))
			{
				this.mLoginRewardInfo = new CSApi.LoginRewardInfo();

				List<object> reward = (List<object>)json["LoginBonusUserLog"];
				
				CSApi.LoginReward[] rewardArray = new CSApi.LoginReward[reward.Count];
				
				for(int i=0; i<reward.Count; ++i)
				{
					Dictionary<string, object> rew = reward[i] as Dictionary<string, object>;
					rewardArray[i] = new CSApi.LoginReward();
					rewardArray[i].day = Utilities.LoadInt(rew["Days"]);
					rewardArray[i].isReceived = Utilities.LoadBool(rew["IsReceive"]);
					rewardArray[i].type = Utilities.LoadInt(rew["BonusType"]);
					rewardArray[i].itemID = Utilities.LoadInt(rew["Item"]);
					rewardArray[i].giveAmount = Utilities.LoadInt(rew["GiveAmount"]);
				}

				this.mLoginRewardInfo.rewards = rewardArray;
				
				if(json.ContainsKey("ReLoginItemTimes"))
				{
					this.mLoginRewardInfo.remainTime = Utilities.LoadInt(json["ReLoginItemTimes"]);
					Utilities.ScheduleTimer("LoginRewardInfo.remainTime", this.mLoginRewardInfo.remainTime);
				}
				if(json.ContainsKey("GetLoginItem"))
				{
					this.mLoginRewardInfo.canGetReward = Utilities.LoadBool(json["GetLoginItem"]);
				}
			}

			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}
	
	#endregion
	
	#region TOURNAMENT (#/apis/#)
	
	public void TournamentGrade(OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.TournamentGrade, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("TOK", (object)AccountManager.Instance.TOKEN);
		data.Add("UID", (object)AccountManager.Instance.UID);
		this.Request(CSApi.ApiType.TournamentGrade, data, this.OnTournamentGrade);
	}

	public CSApi.TournamentGradeInfo GetTournamentGradeInfo()
	{
		return CSApi.Instance.mTournamentGradeInfo;
	}

	private void OnTournamentGrade(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.TournamentGrade);
		object userData = (listenPack != null) ? listenPack.userData : null;
		
		// Reset before the check, so a failed call yields a default grade info.
		this.mTournamentGradeInfo = new CSApi.TournamentGradeInfo();
		if(isSuccess)
		{
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
			
			if(json.ContainsKey("TournamentGrade"))
			{
				// TournamentGrade holds a JSON string, so it is deserialized a second time to
				// reach GradeLevel.
				Dictionary<string, object> tournamentGrade = MiniJSON.Json.Deserialize(Utilities.LoadString(json["TournamentGrade"])) as Dictionary<string, object>;
				this.mTournamentGradeInfo.level = Utilities.LoadInt(tournamentGrade["GradeLevel"]);
				// A rank-up means the new level exceeds the locally stored one. Level 4 against a
				// stored 3 sets hasRankedUp and stores 4. An equal or lower level leaves the
				// stored value alone, so this path never lowers TournamentLevel.
				this.mTournamentGradeInfo.hasRankedUp = (this.mTournamentGradeInfo.level > AccountManager.Instance.TournamentLevel);

				if(this.mTournamentGradeInfo.hasRankedUp)
				{
					AccountManager.Instance.TournamentLevel = this.mTournamentGradeInfo.level;
				}
			}
			
			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}
	
	#endregion
	
	#region CERTIFICATE (#/apis/#)
	
	/// <summary>
	/// Requests the player's avatar consume counts, which are cached as a map from item id to
	/// amount.
	/// </summary>
	public void AvatarConsumeInfo(OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.AvatarConsumeInfo, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("TOK", AccountManager.Instance.TOKEN);
		data.Add("UID", AccountManager.Instance.UID);
		this.Request(CSApi.ApiType.AvatarConsumeInfo, data, this.OnAvatarConsumeInfo);
	}
	
	public Dictionary<int, int> GetCertificateInfo()
	{
		return this.mCertificateInfo;
	}

	private void OnAvatarConsumeInfo(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.AvatarConsumeInfo);
		object userData = (listenPack != null) ? listenPack.userData : null;
		
		if(isSuccess)
		{
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
			
			// The map is replaced only on success, and AvatarConsume must be present. A repeated
			// ItemID overwrites the earlier amount, so entries (7, 2) and (7, 5) leave 7 mapped to
			// 5.
			mCertificateInfo = new Dictionary<int, int>();
			List<object> arr = (List<object>)json["AvatarConsume"];
			for(int i=0; i<arr.Count; ++i)
			{
				Dictionary<string, object> cert = arr[i] as Dictionary<string, object>;
				int itemID = Utilities.LoadInt(cert["ItemID"]);
				int amo = Utilities.LoadInt(cert["Amount"]);
				mCertificateInfo[itemID] = amo;
			}
			
			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}
	
	#endregion
	
	/// <summary>
	/// Selects an equipment instance by its unique id. The handler only relays success and caches
	/// nothing.
	/// </summary>
	public void ChooseEquipV2(int equipUID, OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.ChooseEquip, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		data.Add("TOK", AccountManager.Instance.TOKEN);
		data.Add("EquipUID", equipUID);
		this.Request(CSApi.ApiType.ChooseEquip, data, this.OnChooseEquip);
	}
	
	private void OnChooseEquip(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.ChooseEquip);
		object userData = (listenPack != null) ? listenPack.userData : null;
		
		if(isSuccess)
		{
			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}
	
	#region TUTORIAL
	
	/// <summary>
	/// Sends the tutorial ids as an array under Novice. The reply goes to OnTutorial, which
	/// rebuilds TutorialList.
	/// </summary>
	public void Tutorial(string[] id, CSApi.OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.Novice, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		data.Add("Novice", id);
		this.Request(CSApi.ApiType.Novice, data, this.OnTutorial);
	}
	
	public void TutorialInfo(OnCallback callback, object userData = null)
	{
		// Registers under ApiType.Novice while requesting NoviceInfo, so OnTutorial, which looks
		// its pack up by Novice, finds this caller's callback. Both tutorial calls therefore
		// register under the same ApiType.
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.Novice, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		this.Request(CSApi.ApiType.NoviceInfo, data, this.OnTutorial);
	}
	
	private void OnTutorial(bool isSuccess, int errorCode, string responseData)
	{
		CSApi.ListenPack listenPack = this.GetListenPack(CSApi.ApiType.Novice);
		object userData = (listenPack != null) ? listenPack.userData : null;
		
		if(isSuccess)
		{
			// Cleared only on success and before parsing. A reply without Schedule leaves the list
			// empty, while a failure keeps the old list.
			TutorialList.Clear();
			
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
			
			if(json.ContainsKey("Schedule"))
			{
				List<object> arr = (List<object>)json["Schedule"];
				for(int i=0; i<arr.Count; ++i)
				{
					TutorialList.Add(Utilities.LoadInt(arr[i]));
				}
			}
			
			this.CallAction(listenPack, true, userData);
		}
		else
		{
			this.CallAction(listenPack, false, userData);
		}
	}
	
	#endregion
	
	#region BANNER
	
	/// <summary>
	/// Requests banners in the current Localization language, with the reply handled by
	/// OnBannerInfo. GetBannerInfos returns whatever mBannerInfos currently holds.
	/// </summary>
	public void BannerInfo(OnCallback callback, object userData = null)
	{
		CSApi.Instance.createListenPack(callback, CSApi.ApiType.BannerInfo, userData);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("UID", AccountManager.Instance.UID);
		data.Add("Language", Localization.GetLanguage());
		this.Request(CSApi.ApiType.BannerInfo, data, this.OnBannerInfo);
	}
	
	public CSApi.BannerInfos GetBannerInfos()
	{
		return this.mBannerInfos;
	}
	
	#endregion
}
