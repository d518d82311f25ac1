/*
 * Runs the task, ad, roulette, banner and month-card server calls for CSApi and caches what each
 * returns. Each public request method first registers a ListenPack with createListenPack under an
 * ApiType. It then builds a dictionary holding the account's UID and TOK from AccountManager plus
 * its own arguments, and passes it to Request together with a private handler. Each handler gets
 * that pack back by ApiType, parses the JSON reply with MiniJSON into a cached field (mDailyTask,
 * mADInfo, mRouletteResult, mRouletteAllInfo, mOrderInfo or mMonthCard) and reports the outcome
 * through CallAction with the pack's userData. The Get methods only return those cached fields, so
 * they reflect the last handled reply and should be read from inside the success callback.
 */
using UnityEngine;
using MiniJSON;
using System;
using System.Collections.Generic;
using GalleTec;
using GalleTec.Data;


public partial class CSApi
{
    // /BannerInfo
    #region
    private void OnBannerInfo(bool isSuccess, int errorCode, string responseData)
    {
        // The pack is found by ApiType, so it must match the type passed to createListenPack. The
        // result can be null, which is why userData is read with ?. and then falls back to null.
        ListenPack pack = GetListenPack(ApiType.BannerInfo);
        object userData = pack?.userData;

        if (isSuccess)
        {
            // The reply must be a JSON object holding a "Banner" array of objects. A missing key
            // throws KeyNotFoundException and a different shape throws InvalidCastException, in
            // either case before CallAction runs.
            Dictionary<string, object> decData = (Dictionary<string, object>)Json.Deserialize(responseData);
            List<object> bannerList = (List<object>)decData["Banner"];

            // The whole array is replaced and sized to the list, so an empty "Banner" list leaves
            // an empty array rather than the banners from earlier.
            mBannerInfos.bannerInfos = new Banner[bannerList.Count];
            for (int i = 0; i < bannerList.Count; i++)
            {
                Dictionary<string, object> dic = (Dictionary<string, object>)bannerList[i];

                mBannerInfos.bannerInfos[i] = new Banner();
                // Times are read as doubles, while the id, display index and type are read as ints
                // through the Utilities loaders. Every key is required for each entry.
                mBannerInfos.bannerInfos[i].startTime = Utilities.LoadDouble(dic["StartBannerTime"]);
                mBannerInfos.bannerInfos[i].endTime = Utilities.LoadDouble(dic["EndBannerTime"]);
                mBannerInfos.bannerInfos[i].id = Utilities.LoadInt(dic["BannerID"]);
                mBannerInfos.bannerInfos[i].index = Utilities.LoadInt(dic["Index"]);
                mBannerInfos.bannerInfos[i].type = Utilities.LoadInt(dic["BannerType"]);
                mBannerInfos.bannerInfos[i].url = Utilities.LoadString(dic["URL"]);
            }

            CallAction(pack, true, userData);
        }
        else
        {
            CallAction(pack, false, userData);
        }
    }

    /// <summary>
    /// Fills mBannerInfos with six fixed banners, overwriting any parsed from the server. All six
    /// share one start/end window, and slot n gets id and type n+1. The index field is never set,
    /// so it keeps the Banner default.
    /// </summary>
    private void MakeFakeBannerData()
    {
        mBannerInfos.bannerInfos = new Banner[6];

        mBannerInfos.bannerInfos[0] = new Banner();
        mBannerInfos.bannerInfos[0].startTime = 1060618303;
        mBannerInfos.bannerInfos[0].endTime = 1061144640;
        mBannerInfos.bannerInfos[0].id = 1;
        mBannerInfos.bannerInfos[0].type = 1;
        mBannerInfos.bannerInfos[0].url = "https://static.juksy.com/files/articles/47177/567a913cc31e5.jpg?m=widen&i=600&q=75";

        mBannerInfos.bannerInfos[1] = new Banner();
        mBannerInfos.bannerInfos[1].startTime = 1060618303;
        mBannerInfos.bannerInfos[1].endTime = 1061144640;
        mBannerInfos.bannerInfos[1].id = 2;
        mBannerInfos.bannerInfos[1].type = 2;
        mBannerInfos.bannerInfos[1].url = "http://mstory.me/wp-content/uploads/2015/10/20151013-1444696042.jpg";

        mBannerInfos.bannerInfos[2] = new Banner();
        mBannerInfos.bannerInfos[2].startTime = 1060618303;
        mBannerInfos.bannerInfos[2].endTime = 1061144640;
        mBannerInfos.bannerInfos[2].id = 3;
        mBannerInfos.bannerInfos[2].type = 3;
        mBannerInfos.bannerInfos[2].url = "http://img.appledaily.com.tw/images/ReNews/20150407/640_cc171f62a0db0f80e88879c829e9c531.jpg";

        mBannerInfos.bannerInfos[3] = new Banner();
        mBannerInfos.bannerInfos[3].startTime = 1060618303;
        mBannerInfos.bannerInfos[3].endTime = 1061144640;
        mBannerInfos.bannerInfos[3].id = 4;
        mBannerInfos.bannerInfos[3].type = 4;
        mBannerInfos.bannerInfos[3].url = "http://news.cts.com.tw/photo/cts/201706/20170629-363368_bm.jpg";

        mBannerInfos.bannerInfos[4] = new Banner();
        mBannerInfos.bannerInfos[4].startTime = 1060618303;
        mBannerInfos.bannerInfos[4].endTime = 1061144640;
        mBannerInfos.bannerInfos[4].id = 5;
        mBannerInfos.bannerInfos[4].type = 5;
        mBannerInfos.bannerInfos[4].url = "http://i1.mopimg.cn/img/tt/2017-01/1330/20170123100616222.jpeg790x600.jpeg";

        mBannerInfos.bannerInfos[5] = new Banner();
        mBannerInfos.bannerInfos[5].startTime = 1060618303;
        mBannerInfos.bannerInfos[5].endTime = 1061144640;
        mBannerInfos.bannerInfos[5].id = 6;
        mBannerInfos.bannerInfos[5].type = 6;
        mBannerInfos.bannerInfos[5].url = "https://static.ettoday.net/images/1744/1744834.jpg";
    }
    #endregion
    // /CheckChar
    #region
    public void CheckChar(int AvatarId, int sportType, OnCallback callback, object userData = null)
    {
        // Sends the chosen avatar and sports type with the account credentials, and the handler
        // answers with success or failure only.
        CSApi.Instance.createListenPack(callback, ApiType.CheckChar, userData);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("UID", AccountManager.Instance.UID);
        data.Add("TOK", AccountManager.Instance.TOKEN);
        data.Add("Avatar", AvatarId);
        data.Add("SportsType", sportType);
        Request(ApiType.CheckChar, data, OnCheckChar);
    }
    /// <summary>
    /// The reply body is ignored; only isSuccess decides which result CallAction reports.
    /// </summary>
    private void OnCheckChar(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.CheckChar);
        object userData = pack?.userData;

        if (isSuccess)
        {
            CallAction(pack, true, userData);
        }
        else
        {
            CallAction(pack, false, userData);
        }
    }
    #endregion
    // /DailyTasksInfo
    #region
    public void MissionGiveBonus(int missionid, OnCallback callback, object userData = null)
    {
        // The pack is registered under DailyTasksInfo, not MissionGiveBonus, because the reply is
        // routed to OnDailyTasksInfo. That handler looks the pack up by DailyTasksInfo, so the
        // caller's callback fires and the bonus reply is parsed as a full daily-task response.
        CSApi.Instance.createListenPack(callback, ApiType.DailyTasksInfo, userData);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("UID", AccountManager.Instance.UID);
        data.Add("TOK", AccountManager.Instance.TOKEN);
        data.Add("MissionID", missionid);
        Request(ApiType.MissionGiveBonus, data, OnDailyTasksInfo);
    }
    /// <summary>
    /// The callback is optional here, so this can be called only to refresh mDailyTask.
    /// </summary>
    public void DailyTasksInfo(OnCallback callback = null, object userData = null)
    {
        CSApi.Instance.createListenPack(callback, ApiType.DailyTasksInfo, userData);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("UID", AccountManager.Instance.UID);
        data.Add("TOK", AccountManager.Instance.TOKEN);
        Request(ApiType.DailyTasksInfo, data, OnDailyTasksInfo);   
    }
    private void OnDailyTasksInfo(bool isSuccess, int errorCode, string responseData)
    {
        // Shared by DailyTasksInfo and MissionGiveBonus. Either request's reply rebuilds the whole
        // task state from the same fields.
        ListenPack pack = GetListenPack(ApiType.DailyTasksInfo);
        object userData = pack?.userData;

        if (isSuccess)
        {
            Dictionary<string, object> resultData = (Dictionary<string, object>)Json.Deserialize(responseData);
            // A new DailyTask replaces the cached one on each success, so the previous instance
            // and its lists are dropped rather than appended to. On failure the old one stays.
            mDailyTask = new DailyTask();
            // SurplusSeconds, CompleteCount and TotalCount are required, and the bonus keys below
            // are optional. When a bonus key is absent, that field keeps its DailyTask default.
            mDailyTask.surplusSeconds = Utilities.LoadInt(resultData["SurplusSeconds"]);
            mDailyTask.completeCount = Utilities.LoadInt(resultData["CompleteCount"]);
            mDailyTask.totalCount = Utilities.LoadInt(resultData["TotalCount"]);
            if (resultData.ContainsKey("BonusType"))
            {
                mDailyTask.bonusType = Utilities.LoadInt(resultData["BonusType"]);
            }
            if (resultData.ContainsKey("BonusItem"))
            {
                mDailyTask.bonusItem = Utilities.LoadInt(resultData["BonusItem"]);
            }
            if (resultData.ContainsKey("BonusAmount"))
            {
                mDailyTask.bonusAmount = Utilities.LoadInt(resultData["BonusAmount"]);
            }
            // When present, the remaining balances overwrite AccountManager's values rather than
            // being added to them.
            if (resultData.ContainsKey("RemainCash"))
            {
                int remainCash = Utilities.LoadInt(resultData["RemainCash"]);
                AccountManager.Instance.SetCash(remainCash);
            }
            if (resultData.ContainsKey("RemainGameMoney"))
            {
                int amount = Utilities.LoadInt(resultData["RemainGameMoney"]);
                AccountManager.Instance.SetGameMoney(amount);
            }
            // The lobby's top info is refreshed only while the current scene is Mainmenu.
            // MainLobby.Instance is not touched in any other scene.
            if (SceneManager.Instance.CurrentScene == SceneManager.Scene.Mainmenu)
            {
                MainLobby.Instance.UpdateTopInfo();
            }
            // "DailyTasksArray" is required. Each element must be an object holding every key read
            // below.
            List<object> taskList = (List<object>)resultData["DailyTasksArray"];
            for (int i = 0; i < taskList.Count; i++)
            {
                Dictionary<string, object> dic = (Dictionary<string, object>)taskList[i];
                Task task = new Task();
                task.missionID = Utilities.LoadInt(dic["MissionID"]);
                task.missionType = Utilities.LoadInt(dic["MissionType"]);
                task.MissionsportLeague = Utilities.LoadInt(dic["GamePlay"]);
                task.sportType = Utilities.LoadInt(dic["SportsType"]);
                task.reach_Point = Utilities.LoadInt(dic["Schedule"]);
                task.complete_Point = Utilities.LoadInt(dic["Complete"]);
                task.reward_Type = Utilities.LoadInt(dic["Type"]);
                task.reward_Item = Utilities.LoadInt(dic["Item"]);
                task.reward_Amount = Utilities.LoadInt(dic["GiveAmount"]);
                task.mission_SpriteID = Utilities.LoadString(dic["MissionIcon"]);
                task.mission_Name = Utilities.LoadString(dic["MissionName"]);
                task.mission_Desc = Utilities.LoadString(dic["MissionDesc"]);
                task.mission_Index = Utilities.LoadInt(dic["Index"]);
                task.isReceive = Utilities.LoadInt(dic["IsReceive"]);
                // A task counts as claimable when its progress has reached the goal and it has not
                // been received. For example, Schedule 5, Complete 5 and IsReceive 0 turn on the
                // mission tip and set tempgetmission, but only in Mainmenu. Nothing here turns the
                // tip back off.
                if(task.reach_Point >= task.complete_Point && task.isReceive == 0 && SceneManager.Instance.CurrentScene == SceneManager.Scene.Mainmenu)
                {
                    MainLobby.Instance.mTopPanel.missionTip_obj.SetActive(true);
                    MainLobby.Instance.tempgetmission = true;
                }
                // Sorts each task by missionType: 1 and 4 go to mTask, 2 to mAchievement and 3 to
                // mActivity. Any other type is parsed but kept nowhere.
                switch (task.missionType)
                {
                    case 1:
                    case 4:
                        mDailyTask.mTask.Add(task);
                        break;
                    case 2:
                        mDailyTask.mAchievement.Add(task);
                        break;
                    case 3:
                        mDailyTask.mActivity.Add(task);
                        break;
                }
            }
            CallAction(pack, true, userData);
        }
        else
        {
            CallAction(pack, false, userData);
        }
    }

    /// <summary>
    /// Returns the DailyTask built by the last successful reply to DailyTasksInfo or
    /// MissionGiveBonus.
    /// </summary>
    public DailyTask GetDailyTaskInfo()
    {
        return this.mDailyTask;
    }
    #endregion
    // /CallAdvertisement
    #region
    public ADInfo GetADInfo()
    {
        return this.mADInfo;
    }
    public void CallAdvertisement(int ADID, OnCallback callback, object userData = null)
    {
        CSApi.Instance.createListenPack(callback, ApiType.CallAdvertisement, userData);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("UID", AccountManager.Instance.UID);
        data.Add("TOK", AccountManager.Instance.TOKEN);
        data.Add("ADID", ADID);
        Request(ApiType.CallAdvertisement, data, OnCallAdvertisement);
    }
    /// <summary>
    /// Parses the reply describing the ad and its reward into mADInfo.
    /// </summary>
    private void OnCallAdvertisement(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.CallAdvertisement);
        object userData = pack?.userData;
        // mADInfo is replaced before success is checked. A failed call therefore leaves a blank
        // ADInfo, not the previous ad's data.
        mADInfo = new ADInfo();
        if (isSuccess)
        {
            Dictionary<string, object> resultData = (Dictionary<string, object>)Json.Deserialize(responseData);
            mADInfo.ADID = Utilities.LoadInt(resultData["ADID"]);
            mADInfo.ADType = Utilities.LoadInt(resultData["ADType"]);
            mADInfo.ADToken = Utilities.LoadString(resultData["ADToken"]);
            mADInfo.BonusType = Utilities.LoadInt(resultData["BonusType"]);
            mADInfo.ItemID = Utilities.LoadInt(resultData["Item"]);
            mADInfo.BonusIcon = Utilities.LoadString(resultData["BonusIcon"]);
            mADInfo.GiveAmount = Utilities.LoadInt(resultData["GiveAmount"]);
            mADInfo.ADBonusName = Utilities.LoadString(resultData["ADBonusName"]);
            mADInfo.ADBonusDesc = Utilities.LoadString(resultData["ADBonusDesc"]);
            mADInfo.GetBonusCount = Utilities.LoadInt(resultData["GetBonusCount"]);
            mADInfo.TodayBonusCount = Utilities.LoadInt(resultData["TodayBonusCount"]);
            // Only BonusType 4 reads the equipment keys and only 5 reads the gift box keys. For
            // any other type those fields keep their ADInfo defaults, and the keys are not
            // required.
            switch (mADInfo.BonusType)
            {
                case 4:
                    mADInfo.EquipSpriteID = Utilities.LoadInt(resultData["ModuleID"]);
                    mADInfo.EquipName = Utilities.LoadString(resultData["EquipName"]);
                    mADInfo.EquipQuality = Utilities.LoadInt(resultData["EquipQuality"]);
                    mADInfo.EquipSportsType = Utilities.LoadInt(resultData["EquipSportsType"]);
                    break;
                case 5:
                    mADInfo.GiftBoxID = Utilities.LoadInt(resultData["GiftBoxID"]);
                    mADInfo.GiftBoxName = Utilities.LoadString(resultData["GiftBoxName"]);
                    mADInfo.OpenID = Utilities.LoadInt(resultData["OpenID"]);
                    break;
            }
            CallAction(pack, true, userData);
        }
        else
        {
            CallAction(pack, false, userData);
        }
    }
    #endregion
    // /CallAdvertisementBonus
    #region
    public void CallAdvertismentBonus(int ADID, OnCallback callback, object userData = null)
    {
        CSApi.Instance.createListenPack(callback, ApiType.CallAdvertisementBonus, userData);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("UID", AccountManager.Instance.UID);
        data.Add("TOK", AccountManager.Instance.TOKEN);
        data.Add("ADID", ADID);
        Request(ApiType.CallAdvertisementBonus, data, OnCallAdvertisementBonus);
    }
    private void OnCallAdvertisementBonus(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.CallAdvertisementBonus);
        object userData = pack?.userData;

        if (isSuccess)
        {
            Dictionary<string, object> resultData = (Dictionary<string, object>)Json.Deserialize(responseData);
            // Writes into the mADInfo built by OnCallAdvertisement, so CallAdvertisement has to
            // have completed first for these counts to sit beside the right ad's data.
            mADInfo.GetBonusCount = Utilities.LoadInt(resultData["GetBonusCount"]);
            mADInfo.TodayBonusCount = Utilities.LoadInt(resultData["TodayBonusCount"]);
            CallAction(pack, true, userData);
        }
        else
        {
            CallAction(pack, false, userData);
        }
    }
    #endregion
    // /StartRoulette
    #region
    public RouletteTypeInfo GetRouletteResult()
    {
        return this.mRouletteResult;
    }
    /// <summary>
    /// Spins the roulette of the given type. The handler stores the landed reward and any balance
    /// changes.
    /// </summary>
    public void StartRoulette(int RouletteType, OnCallback callback, object userData = null)
    {
        CSApi.Instance.createListenPack(callback, ApiType.StartRoulette, userData);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("RouletteType", RouletteType);
        data.Add("UID", AccountManager.Instance.UID);
        data.Add("TOK", AccountManager.Instance.TOKEN);

        Request(ApiType.StartRoulette, data, OnStartRoulette);
    }
    private void OnStartRoulette(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.StartRoulette);
        object userData = pack?.userData;

        // A reply with error code 40 counts as a failure even when isSuccess is true.
        if (isSuccess && errorCode != 40)
        {
            // A new result is built only on success, so after a failure GetRouletteResult still
            // returns the previous spin.
            mRouletteResult = new RouletteTypeInfo();
            Dictionary<string, object> resultData = (Dictionary<string, object>)Json.Deserialize(responseData);
            mRouletteResult.Type = Utilities.LoadInt(resultData["Type"]);
            mRouletteResult.Item = Utilities.LoadInt(resultData["Item"]);
            mRouletteResult.BonusIcon = Utilities.LoadString(resultData["BonusIcon"]);
            mRouletteResult.ADBonusName = Utilities.LoadString(resultData["ADBonusName"]);
            mRouletteResult.GiveAmount = Utilities.LoadInt(resultData["GiveAmount"]);
            mRouletteResult.SpecialEffect = Utilities.LoadInt(resultData["SpecialEffect"]);
            mRouletteResult.Index = Utilities.LoadInt(resultData["Index"]);
            // Balance keys are optional. When present they overwrite the cash and game money held
            // by AccountManager.
            if (resultData.ContainsKey("RemainCash"))
            {
                int remainCash = Utilities.LoadInt(resultData["RemainCash"]);
                AccountManager.Instance.SetCash(remainCash);
            }
            if (resultData.ContainsKey("RemainGameMoney"))
            {
                int amount = Utilities.LoadInt(resultData["RemainGameMoney"]);
                AccountManager.Instance.SetGameMoney(amount);
            }
            CallAction(pack, true, userData);
        }
        else
        {
            CallAction(pack, false, userData);
        }
    }

    /// <summary>
    /// Returns the roulette setup from the last successful GetRoulette reply.
    /// </summary>
    public RouletteAllInfo GetRouletteInfo()
    {
        return this.mRouletteAllInfo;
    }

    /// <summary>
    /// Fetches the roulette configuration: whether it is shown, and each roulette type with its
    /// price and reward slots.
    /// </summary>
    public void GetRoulette(OnCallback callback, object userData = null)
    {
        CSApi.Instance.createListenPack(callback, ApiType.GetRoulette, userData);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("UID", AccountManager.Instance.UID);
        data.Add("TOK", AccountManager.Instance.TOKEN);

        Request(ApiType.GetRoulette, data, OnGetRoulette);
    }
    private void OnGetRoulette(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.GetRoulette);
        object userData = pack?.userData;

        if(isSuccess)
        {
            // A fresh RouletteAllInfo is built on success only, so a failed call keeps the older
            // setup.
            mRouletteAllInfo = new RouletteAllInfo();
            Dictionary<string, object> resultData = (Dictionary<string, object>)Json.Deserialize(responseData);
            mRouletteAllInfo.ShowRoulette = Utilities.LoadBool(resultData["ShowRoulette"]);
            // Nested parse of the reply. Each "RouletteInfo" element describes one roulette, and
            // its own "RouletteTypeInfo" array lists that roulette's reward slots. For example,
            // two roulettes with eight slots each give two RouletteInfo entries holding eight
            // RouletteTypeInfo entries apiece.
            List<object> rouletteInfo = (List<object>)resultData["RouletteInfo"];
            for (int i = 0; i < rouletteInfo.Count; i++)
            {
                RouletteInfo info = new RouletteInfo();
                Dictionary<string, object> dic = (Dictionary<string, object>)rouletteInfo[i];
                info.RouletteType = Utilities.LoadInt(dic["RouletteType"]);
                info.PayType = Utilities.LoadInt(dic["PayType"]);
                info.AssignItem = Utilities.LoadInt(dic["AssignItem"]);
                info.PayAmount_Game = Utilities.LoadInt(dic["PayAmount_Game"]);
                info.ProductID = Utilities.LoadString(dic["ProductID"]);
                info.SellAmount = Utilities.LoadInt(dic["SellAmount"]);

                List<object> subRouletteInfo = (List<object>)dic["RouletteTypeInfo"];
                for (int j = 0; j < subRouletteInfo.Count; j++)
                {
                    Dictionary<string, object> subdic = (Dictionary<string, object>)subRouletteInfo[j];
                    // Slot entries use the same RouletteTypeInfo type as spin results, but
                    // SpecialEffect is not read here and keeps its default.
                    RouletteTypeInfo subRouletteType = new RouletteTypeInfo();
                    subRouletteType.Type = Utilities.LoadInt(subdic["Type"]);
                    subRouletteType.Item = Utilities.LoadInt(subdic["Item"]);
                    subRouletteType.BonusIcon = Utilities.LoadString(subdic["BonusIcon"]);
                    subRouletteType.ADBonusName = Utilities.LoadString(subdic["ADBonusName"]);
                    subRouletteType.GiveAmount = Utilities.LoadInt(subdic["GiveAmount"]);
                    subRouletteType.Index = Utilities.LoadInt(subdic["Index"]);
                    info.RouletteTypeInfo.Add(subRouletteType);
                }
                mRouletteAllInfo.mRolettTypeInfo.Add(info);
            }
            CallAction(pack, true, userData);
        }
        else
        {
            CallAction(pack, false, userData);
        }
    }
    #endregion
    // /RouletteOrder
    #region
    public void RouletteOrder(int RouletteType, OnCallback callback, object userData = null)
    {
        CSApi.Instance.createListenPack(callback, ApiType.RouletteOrder, userData);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("RouletteType", RouletteType);
        data.Add("UID", AccountManager.Instance.UID);
        data.Add("TOK", AccountManager.Instance.TOKEN);

        Request(ApiType.RouletteOrder, data, OnRouletteOrder);
    }
    private void OnRouletteOrder(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.RouletteOrder);
        object userData = pack?.userData;

        if (isSuccess)
        {
            Dictionary<string, object> resultData = (Dictionary<string, object>)Json.Deserialize(responseData);
            // The token is kept in mOrderInfo, which is replaced only on success. RouletteFinal
            // later sends a PurchaseToken alongside a RouletteType.
            mOrderInfo = new OrderInfo();
            mOrderInfo.purchaseToken = Utilities.LoadString(resultData["PurchaseToken"]);
            CallAction(pack, true, userData);
        }
        else
        {
            CallAction(pack, false, userData);
        }
    }
    #endregion
    // /RouletteFinal
    #region
    public void RouletteFinal(int RouletteType, string purchaseToken, OnCallback callback, object userData = null)
    {
        CSApi.Instance.createListenPack(callback, ApiType.RouletteFinal, userData);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("RouletteType", RouletteType);
        data.Add("PurchaseToken", purchaseToken);
        data.Add("UID", AccountManager.Instance.UID);
        data.Add("TOK", AccountManager.Instance.TOKEN);

        Request(ApiType.RouletteFinal, data, OnRouletteFinal);
    }
    private void OnRouletteFinal(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.RouletteFinal);
        object userData = pack?.userData;

        // Same rules as OnStartRoulette: error code 40 counts as failure, and the result and
        // balances change only on success.
        if (isSuccess && errorCode != 40)
        {
            // Overwrites the same mRouletteResult as StartRoulette, so GetRouletteResult serves
            // both free and paid spins.
            mRouletteResult = new RouletteTypeInfo();
            Dictionary<string, object> resultData = (Dictionary<string, object>)Json.Deserialize(responseData);
            mRouletteResult.Type = Utilities.LoadInt(resultData["Type"]);
            mRouletteResult.Item = Utilities.LoadInt(resultData["Item"]);
            mRouletteResult.BonusIcon = Utilities.LoadString(resultData["BonusIcon"]);
            mRouletteResult.ADBonusName = Utilities.LoadString(resultData["ADBonusName"]);
            mRouletteResult.GiveAmount = Utilities.LoadInt(resultData["GiveAmount"]);
            mRouletteResult.SpecialEffect = Utilities.LoadInt(resultData["SpecialEffect"]);
            mRouletteResult.Index = Utilities.LoadInt(resultData["Index"]);
            if (resultData.ContainsKey("RemainCash"))
            {
                int remainCash = Utilities.LoadInt(resultData["RemainCash"]);
                AccountManager.Instance.SetCash(remainCash);
            }
            if (resultData.ContainsKey("RemainGameMoney"))
            {
                int amount = Utilities.LoadInt(resultData["RemainGameMoney"]);
                AccountManager.Instance.SetGameMoney(amount);
            }
            CallAction(pack, true, userData);
        }
        else
        {
            CallAction(pack, false, userData);
        }
    }
    #endregion
    // /MonthCardInfo
    #region
    public void MonthCardInfo(OnCallback callback, object userData = null)
    {
        CSApi.Instance.createListenPack(callback, ApiType.MonthCardInfo, userData);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("UID", AccountManager.Instance.UID);
        data.Add("TOK", AccountManager.Instance.TOKEN);

        Request(ApiType.MonthCardInfo, data, OnMonthCardInfo);
    }
    public MonthCard GetMonthCard()
    {
        return this.mMonthCard;
    }
    private void OnMonthCardInfo(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.MonthCardInfo);
        object userData = pack?.userData;
        if(isSuccess)
        {
            // The cached MonthCard is replaced only on success. Every key read below is required,
            // and a missing one throws before CallAction.
            mMonthCard = new MonthCard();
            Dictionary<string, object> resultData = (Dictionary<string, object>)Json.Deserialize(responseData);
            mMonthCard.bonusBox = Utilities.LoadInt(resultData["BonusBox"]);
            mMonthCard.todayUsingBox = Utilities.LoadInt(resultData["TodayUsingBox"]);
            // Bonus type, item and amount are stored as two fixed numbered pairs, _1 and _2,
            // copied field by field.
            mMonthCard.bonusType_1 = Utilities.LoadInt(resultData["BonusType_1"]);
            mMonthCard.item_1 = Utilities.LoadInt(resultData["Item_1"]);
            mMonthCard.giveAmount_1 = Utilities.LoadInt(resultData["GiveAmount_1"]);
            mMonthCard.bonusType_2 = Utilities.LoadInt(resultData["BonusType_2"]);
            mMonthCard.item_2 = Utilities.LoadInt(resultData["Item_2"]);
            mMonthCard.giveAmount_2 = Utilities.LoadInt(resultData["GiveAmount_2"]);
            // Timeleft is read as a double and handed to Utilities.ScheduleTimer under the fixed
            // key "MonthCardInfo.remainTime". This happens before Using is read.
            mMonthCard.remainTime = Utilities.LoadDouble(resultData["Timeleft"]);
            Utilities.ScheduleTimer("MonthCardInfo.remainTime", mMonthCard.remainTime);
            mMonthCard.isUsing = Utilities.LoadBool(resultData["Using"]);            
            CallAction(pack, true, userData);
        }
        else
        {
            CallAction(pack, false, userData);
        }
    }
    #endregion
}
