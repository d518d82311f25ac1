/*
 * Sends the friendly-match, tournament-finish, gift box and avatar requests and turns their JSON
 * replies into cached state on the shared Instance. Each public request method registers the
 * caller's callback with createListenPack under an ApiType. It then builds a dictionary holding
 * TOK, UID and its own parameters and passes it to Request along with a private handler. That
 * handler looks up the pack under the same ApiType, parses the reply with MiniJSON and updates
 * fields such as mFriendlyRoomInfo, mFriendlyCashInfo, mChestInfo, mChestOpenInfo and account
 * currency. It then calls CallAction. The getters return those cached fields, so callers read them
 * from inside the callback or after it.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using GalleTec;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class CSApi
{
#region 토너먼트 종료 신청
    /// <summary>
    /// Assigns a new TournamentInfo before checking success, so a failed reply leaves a default
    /// object in mTournamentInfo. FinishResult is read without a key check, so a successful reply
    /// must contain it. A value of 1 sets isCancelled, and any other value leaves it false.
    /// </summary>
    void OnTournamentFinish(bool isSuccess, int errorCode, string responseData)
    {
        // The pack is found under the same ApiType used at registration. If none is found,
        // userData stays null and CallAction receives a null pack.
        ListenPack pack = GetListenPack(ApiType.TournamentFinish);
        object userData = (pack != null ? pack.userData : null);

        mTournamentInfo = new TournamentInfo();
        if (isSuccess == true)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);

            mTournamentInfo.isCancelled = (Convert.ToInt32(dic["FinishResult"]) == 1 ? true : false);
            
            // 리스너 호출
            CallAction(pack, isSuccess, userData);
        }
        else
        {
            // 리스너 호출
            CallAction(pack, false, userData);
        }
    }
#endregion // 토너먼트 종료 신청

#region 친선전
    /// <summary>
    /// 친선전 베팅 금액 정보 얻기
    /// </summary>
    /// <returns>베팅 금액 정보</returns>
    public FriendlyCashInfo GetFriendlyCashInfo()
    {
        // mFriendlyCashInfo is assigned only in OnFriendlyMatchGet, and only when that reply has
        // both GameMoneyInfo and CashInfo. Otherwise this returns whatever an earlier call stored.
        return Instance.mFriendlyCashInfo;
    }


    /// <summary>
    /// 친선전 방 정보 얻기
    /// </summary>
    /// <returns>방 정보</returns>
    public FriendlyRoomInfo GetFriendlyRoomInfo()
    {
        // Start, join, search and get each replace this object whenever their reply arrives, even
        // on failure. Cancel and finish change it in place, so the reference returned can differ
        // after any of the first four responses.
        return Instance.mFriendlyRoomInfo;
    }

    // 게임 생성
    public void FriendlyMatchStart(int roomType, int bet, int sporttype, OnCallback callback, object userData = null)
    {
        // The callback has to be registered before Request, because OnFriendlyMatchStart fetches
        // it under ApiType.FriendlyMatchStart.
        Instance.createListenPack(callback, ApiType.FriendlyMatchStart, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);
        // Type carries roomType and Betting the stake. OnFriendlyMatchGet later reads the stake
        // type and amount back as BettingType and Betting.
        dic.Add("Type", roomType);
        dic.Add("Betting", bet);
        dic.Add("SportsType", sporttype);
        // Game.None still goes out as SportsType, paired with SportsRand 1. Any other value, such
        // as Soccer, sends SportsRand 0, which search and get later expose as isRandom.
        if (sporttype == (int)CommonDefine.Game.None)
        {
            // 랜덤으로 고른 종목을 서버에서 계산하는 부분의 값
            dic.Add("SportsRand", 1);
        }
        else
        {
            dic.Add("SportsRand", 0);
        }

        Request(ApiType.FriendlyMatchStart, dic, OnFriendlyMatchStart);
    }

    void OnFriendlyMatchStart(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.FriendlyMatchStart);
        object userData = (pack != null ? pack.userData : null);

        // Replaced before the success check, so after a failed reply GetFriendlyRoomInfo returns
        // default values rather than the previous room.
        mFriendlyRoomInfo = new FriendlyRoomInfo();
        if (isSuccess == true)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);

            // Without s1, requestStatus keeps its default. Only a status of 1 goes on to read
            // GameRoomNumber, which must then be present in the reply.
            if (dic.ContainsKey("s1") == true)
            {
                mFriendlyRoomInfo.requestStatus = Convert.ToInt32(dic["s1"]);
            }

            if (mFriendlyRoomInfo.requestStatus == 1)
            {
                // Start reads the room number from GameRoomNumber, while search reads it from
                // GameID. Both land in RoomID.
                mFriendlyRoomInfo.RoomID = Utilities.LoadString(dic["GameRoomNumber"], string.Empty);
            }
            
            // 리스너 호출
            CallAction(pack, isSuccess, userData);
        }
        else
        {
            // 리스너 호출
            CallAction(pack, false, userData);
        }
    }

    // 게임 조인
    public void FriendlyMatchJoin(string roomName, OnCallback callback, object userData = null)
    {
        Instance.createListenPack(callback, ApiType.FriendlyMatchJoin, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);
        dic.Add("GameRoomNumber", roomName);

        // Join sends the same room number key that start returns, GameRoomNumber.
        Request(ApiType.FriendlyMatchJoin, dic, OnFriendlyMatchJoin);
    }

    void OnFriendlyMatchJoin(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.FriendlyMatchJoin);
        object userData = (pack != null ? pack.userData : null);

        // The join reply only fills requestStatus. Every other room field stays at its default
        // until a later search or get fills it.
        mFriendlyRoomInfo = new FriendlyRoomInfo();
        if (isSuccess == true)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);

            if (dic.ContainsKey("s1") == true)
            {
                mFriendlyRoomInfo.requestStatus = Convert.ToInt32(dic["s1"]);
            }

            // 리스너 호출
            CallAction(pack, isSuccess, userData);
        }
        else
        {
            // 리스너 호출
            CallAction(pack, false, userData);
        }
    }

    // 방 검색
    public void FriendMatchSearch(string roomName, OnCallback callback, object userData = null)
    {
        // Registered under FriendlyMatchSearch even though the method name differs, because
        // OnFriendlyMatchSearch looks up that type.
        Instance.createListenPack(callback, ApiType.FriendlyMatchSearch, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);
        dic.Add("GameRoomNumber", roomName);

        Request(ApiType.FriendlyMatchSearch, dic, OnFriendlyMatchSearch);
    }


    void OnFriendlyMatchSearch(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.FriendlyMatchSearch);
        object userData = (pack != null ? pack.userData : null);

        // Reset before parsing, like start and join. A failed search clears any room stored
        // earlier.
        mFriendlyRoomInfo = new FriendlyRoomInfo();
        if (isSuccess == true)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);

            if (dic.ContainsKey("s1") == true)
            {
                mFriendlyRoomInfo.requestStatus = Convert.ToInt32(dic["s1"]);
            }

            // Room details are read only when s1 is 1, and each key inside is then read directly.
            // The second LoadInt argument is the fallback: Soccer for the sport, COIN for the gift
            // type, and 0 for the others.
            if (mFriendlyRoomInfo.requestStatus == 1)
            {
                mFriendlyRoomInfo.RoomID = Utilities.LoadString(dic["GameID"], string.Empty);
                mFriendlyRoomInfo.SportType = Utilities.LoadInt(dic["SportType"], (int)CommonDefine.Game.Soccer);
                mFriendlyRoomInfo.GameStatus = Utilities.LoadInt(dic["GameStatus"], 0);
                mFriendlyRoomInfo.PlayerCount = Utilities.LoadInt(dic["GameUsers"], 0);
                mFriendlyRoomInfo.GiftType = Utilities.LoadInt(dic["GameType"], (int)FriendlyRoomInfo.GIFT_TYPE.COIN);
                mFriendlyRoomInfo.GiftAmount = Utilities.LoadInt(dic["GameBetting"], 0);
                // SportsRand 1 gives isRandom true. Any other value, including the 0 fallback,
                // gives false.
                mFriendlyRoomInfo.isRandom = (Utilities.LoadInt(dic["SportsRand"], 0) == 1 ? true : false);
            }
        
            // 리스너 호출
            CallAction(pack, isSuccess, userData);
        }
        else
        {
            // 리스너 호출
            CallAction(pack, false, userData);
        }
    }

    // 방 정보
    public void FriendlyMatchGet(OnCallback callback, object userData = null)
    {
        // Sends only token and UID. The room is not named in the request, unlike join and search.
        Instance.createListenPack(callback, ApiType.FriendlyMatchGet, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.FriendlyMatchGet, dic, OnFriendlyMatchGet);
    }

    void OnFriendlyMatchGet(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.FriendlyMatchGet);
        object userData = (pack != null ? pack.userData : null);

        // Reset before parsing, so fields missing from this reply end up at their defaults rather
        // than keeping values from earlier calls.
        mFriendlyRoomInfo = new FriendlyRoomInfo();
        if (isSuccess == true)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);

            // Both arrays must be present; otherwise mFriendlyCashInfo is left untouched. When
            // they are present, each array is sized to its list and filled in order.
            if (dic.ContainsKey("GameMoneyInfo") == true && dic.ContainsKey("CashInfo") == true)
            {
                mFriendlyCashInfo = new FriendlyCashInfo();

                if (dic.ContainsKey("GameMoneyInfo") == true)
                {
                    List<object> arrList = (List<object>)dic["GameMoneyInfo"];
                    mFriendlyCashInfo.CoinArray = new int[arrList.Count];
                    for (int i = 0; i < arrList.Count; i++)
                    {
                        // Each entry goes through LoadInt with 0 as the fallback. For example,
                        // GameMoneyInfo [100, 500, 1000] gives CoinArray {100, 500, 1000}.
                        mFriendlyCashInfo.CoinArray[i] = Utilities.LoadInt(arrList[i], 0);
                    }
                }

                if (dic.ContainsKey("CashInfo") == true)
                {
                    List<object> arrList = (List<object>)dic["CashInfo"];
                    mFriendlyCashInfo.GemArray = new int[arrList.Count];
                    for (int i = 0; i < arrList.Count; i++)
                    {
                        mFriendlyCashInfo.GemArray[i] = Utilities.LoadInt(arrList[i], 0);
                    }
                }
            }

            if (dic.ContainsKey("s2") == true)
            {
                // s2 arrives as a JSON string nested inside the reply. It is converted to text and
                // deserialized a second time before its keys are read.
                Dictionary<string, object> info1 = (Dictionary<string, object>)Json.Deserialize(Convert.ToString(dic["s2"]));
                
                // endsec, SportType, gameid, NumberofPlayer and status are read with direct
                // indexing, so each must exist inside s2.
                mFriendlyRoomInfo.time = Utilities.LoadInt(info1["endsec"], 0);
                mFriendlyRoomInfo.SportType = Utilities.LoadInt(info1["SportType"], (int)CommonDefine.Game.Soccer);
                mFriendlyRoomInfo.RoomID = Utilities.LoadString(info1["gameid"], string.Empty);
                mFriendlyRoomInfo.MaxPlayer = Utilities.LoadInt(info1["NumberofPlayer"], 0);
                mFriendlyRoomInfo.GameStatus = Utilities.LoadInt(info1["status"], 0);

                // Without Users, PlayerInfo, PlayerCount and isHost keep their defaults from the
                // new FriendlyRoomInfo.
                if (info1.ContainsKey("Users") == true)
                {
                    List<object> arrList = (List<object>)info1["Users"];
                    mFriendlyRoomInfo.PlayerInfo = new FriendlyPlayerInfo[arrList.Count];

                    for (int i = 0; i < arrList.Count; i++)
                    {
                        Dictionary<string, object> playerList = (Dictionary<string, object>)arrList[i];

                        mFriendlyRoomInfo.PlayerInfo[i] = new FriendlyPlayerInfo();
                        // UID, Name, ProfileURL, LanguageCode and Score use Convert directly, with
                        // no fallback. The fields after these go through Utilities with a default.
                        mFriendlyRoomInfo.PlayerInfo[i].UID = Convert.ToString(playerList["UID"]);
                        mFriendlyRoomInfo.PlayerInfo[i].Name = Convert.ToString(playerList["Name"]);
                        mFriendlyRoomInfo.PlayerInfo[i].ProfileURL = Convert.ToString(playerList["ProfileURL"]);
                        mFriendlyRoomInfo.PlayerInfo[i].country = Convert.ToString(playerList["LanguageCode"]);
                        mFriendlyRoomInfo.PlayerInfo[i].Score = Convert.ToInt32(playerList["Score"]);

                        mFriendlyRoomInfo.PlayerInfo[i].avatar_id = Utilities.LoadInt(playerList["avatar_id"], 0);
                        mFriendlyRoomInfo.PlayerInfo[i].Rank = Utilities.LoadInt(playerList["Rank"], 0);
                        mFriendlyRoomInfo.PlayerInfo[i].module_id = Utilities.LoadInt(playerList["module_id"], 0);
                        mFriendlyRoomInfo.PlayerInfo[i].quality = Utilities.LoadInt(playerList["quality"], 0);
                        mFriendlyRoomInfo.PlayerInfo[i].roomHost = Utilities.LoadBool(playerList["RoomHost"], false);

                        // isHost is taken from the entry whose UID matches the signed-in account.
                        // If no entry matches, isHost stays at its default.
                        if (mFriendlyRoomInfo.PlayerInfo[i].UID == AccountManager.Instance.UID)
                        {
                            mFriendlyRoomInfo.isHost = mFriendlyRoomInfo.PlayerInfo[i].roomHost;
                        }
                    }

                    // PlayerCount is the length of the Users list, which may differ from MaxPlayer
                    // taken from NumberofPlayer.
                    mFriendlyRoomInfo.PlayerCount = arrList.Count;
                }

                // get reads the gift type and amount from BettingType and Betting, while search
                // reads them from GameType and GameBetting.
                mFriendlyRoomInfo.GiftType = Utilities.LoadInt(info1["BettingType"], (int)FriendlyRoomInfo.GIFT_TYPE.COIN);
                mFriendlyRoomInfo.GiftAmount = Utilities.LoadInt(info1["Betting"], 0);
                mFriendlyRoomInfo.isRandom = (Utilities.LoadInt(info1["SportsRand"], 0) == 1 ? true : false);
            }

            // 리스너 호출
            CallAction(pack, isSuccess, userData);
        }
        else
        {
            // 리스너 호출
            CallAction(pack, false, userData);
        }
    }
    
    // 친선전 초대
    public void FriendlyInvite(string friendUID, OnCallback callback, object userData = null)
    {
        Instance.createListenPack(callback, ApiType.FriendlyMatchInvite, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);
        // The single friend UID is wrapped in a one-element array, because x01 is sent as a list.
        string[] friendInfo = new string[1];
        friendInfo[0] = friendUID;
        dic.Add("x01", friendInfo);
        
        Request(ApiType.FriendlyMatchInvite, dic, OnFriendlyInvete);
    }

    /// <summary>
    /// No reply data is parsed. isSuccess is false on the second branch, so both branches pass the
    /// same value to CallAction.
    /// </summary>
    void OnFriendlyInvete(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.FriendlyMatchInvite);
        object userData = (pack != null ? pack.userData : null);

        if (isSuccess == true)
        {
            // 리스너 호출
            CallAction(pack, isSuccess, userData);
        }
        else
        {
            // 리스너 호출
            CallAction(pack, false, userData);
        }
    }

    // 친선전 취소
    public void FriendlyCancel(OnCallback callback, object userData = null)
    {
        Instance.createListenPack(callback, ApiType.FriendlyMatchCancel, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);
        
        Request(ApiType.FriendlyMatchCancel, dic, OnFriendlyCancel);
    }

    /// <summary>
    /// Unlike start, join, search and get, this handler keeps the existing mFriendlyRoomInfo and
    /// edits it in place. An earlier one of those calls must have assigned it.
    /// </summary>
    void OnFriendlyCancel(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.FriendlyMatchCancel);
        object userData = (pack != null ? pack.userData : null);

        if (isSuccess == true)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);

            if (dic.ContainsKey("s1") == true)
            {
                mFriendlyRoomInfo.requestStatus = Convert.ToInt32(dic["s1"]);
                // GameStatus is set to FINISHING locally whenever s1 is present, whatever value s1
                // holds.
                mFriendlyRoomInfo.GameStatus = (int)FriendlyRoomInfo.STATUS.FINISHING;
            }

                
            // 리스너 호출
            CallAction(pack, isSuccess, userData);
        }
        else
        {
            // 리스너 호출
            CallAction(pack, false, userData);
        }
    }

    // 친선전 게임 시작
    public void FriendlyGameStart(OnCallback callback, object userData = null)
    {
        Instance.createListenPack(callback, ApiType.FriendlyMatchGameStart, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);
        
        Request(ApiType.FriendlyMatchGameStart, dic, OnFriendlyMatchGameStart);
    }

    void OnFriendlyMatchGameStart(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.FriendlyMatchGameStart);
        object userData = (pack != null ? pack.userData : null);

        // Nothing from the reply is stored. The listener only learns whether the call succeeded.
        if (isSuccess == true)
        {
            // 리스너 호출
            CallAction(pack, isSuccess, userData);
        }
        else
        {
            // 리스너 호출
            CallAction(pack, false, userData);
        }
    }

    /// <summary>
    /// Finish sends only token and UID. The server result comes back as FinishResult.
    /// </summary>
    public void FriendlyFinish(OnCallback callback, object userData = null)
    {
        Instance.createListenPack(callback, ApiType.FriendlyMatchFinish, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.FriendlyMatchFinish, dic, OnFriendlyMatchFinish);
    }

    void OnFriendlyMatchFinish(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.FriendlyMatchFinish);
        object userData = (pack != null ? pack.userData : null);

        if (isSuccess == true)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);

            // FinishResult is written into requestStatus of the current room object, in place, so
            // start, join, search or get must have run first.
            if (dic.ContainsKey("FinishResult") == true)
            {
                mFriendlyRoomInfo.requestStatus = Convert.ToInt32(dic["FinishResult"]);
            }

            // 리스너 호출
            CallAction(pack, isSuccess, userData);
        }
        else
        {
            // 리스너 호출
            CallAction(pack, false, userData);
        }
    }
#endregion // 친선전

#region 뽑기
    /// <summary>
    /// Info, start, open and time all send their own ApiType but share OnGiftBox as the reply
    /// handler.
    /// </summary>
    public void GiftBoxInfo(OnCallback callback, object userData = null)
    {
        Instance.createListenPack(callback, ApiType.GiftBoxInfo, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.GiftBoxInfo, dic, OnGiftBox);
    }

    public void GiftBoxStart(int id, OnCallback callback, object userData = null)
    {
        // Registered under GiftBoxInfo rather than GiftBoxStart, because OnGiftBox looks up
        // GiftBoxInfo. Open and time do the same for the same reason.
        Instance.createListenPack(callback, ApiType.GiftBoxInfo, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);
        // c14 carries the chest id, the same key OnGiftBox reads into Chest.id.
        dic.Add("c14", id);

        Request(ApiType.GiftBoxStart, dic, OnGiftBox);
    }

    public void GiftBoxOpen(int id, OnCallback callback, object userData = null)
    {
        Instance.createListenPack(callback, ApiType.GiftBoxInfo, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);
        dic.Add("c14", id);

        Request(ApiType.GiftBoxOpen, dic, OnGiftBox);
    }

    public void GiftBoxTime(int id, int reductionType, OnCallback callback, object userData = null)
    {
        Instance.createListenPack(callback, ApiType.GiftBoxInfo, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);
        dic.Add("c14", id);
        // c20 carries reductionType alongside the chest id in c14.
        dic.Add("c20", reductionType);

        Request(ApiType.GiftBoxTime, dic, OnGiftBox);
    }

    public ChestInfo GetChestInfo()
    {
        return Instance.mChestInfo;
    }

    public void SetChestInfo(ChestInfo chestInfo)
    {
        // The stored object is replaced again by the next OnGiftBox reply, whether that reply
        // succeeds or fails.
        Instance.mChestInfo = chestInfo;
    }

    public ChestOpenInfo GetChestOpenInfo()
    {
        // mChestOpenInfo is replaced only when a reply contains ArrItem. Otherwise this returns
        // the results of an earlier open.
        return Instance.mChestOpenInfo;
    }

    /// <summary>
    /// Each section below runs only if its key is present. One reply can therefore update the chest
    /// list, cash, game money and opened items in a single pass.
    /// </summary>
    void OnGiftBox(bool isSuccess, int errorCode, string responseData)
    {
        ListenPack pack = GetListenPack(ApiType.GiftBoxInfo);
        object userData = (pack != null ? pack.userData : null);

        // Replaced before the success check, so a failed reply leaves an empty ChestInfo for
        // GetChestInfo.
        mChestInfo = new ChestInfo();
        if (isSuccess == true)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);

            if (dic.ContainsKey("ToDayAdvertisementMax") == true)
            {
                // Any nonzero ToDayAdvertisementMax sets isMaxAd; 0 clears it.
                mChestInfo.isMaxAd = (Utilities.LoadInt(dic["ToDayAdvertisementMax"], 0) == 0 ? false : true);
            }


            if (dic.ContainsKey("x35") == true)
            {
                List<object> arrList = (List<object>)dic["x35"];

                // When x35 is present the ChestInfo is rebuilt again; the isMaxAd value read just
                // above is carried over, and any other field set before this point must be set
                // again after it.
                var isMaxAd = mChestInfo.isMaxAd;
                mChestInfo = new ChestInfo();
                mChestInfo.isMaxAd = isMaxAd;
                List<Chest> list = new List<Chest>();
                List<Chest> specialList = new List<Chest>();
                for (int i = 0; i < arrList.Count; i++)
                {
                    Dictionary<string, object> item = (Dictionary<string, object>)arrList[i];

                    Chest data = new Chest();
                    data.index = Convert.ToInt32(item["c15"]);
                    data.id = Convert.ToInt32(item["c14"]);
                    data.spriteID = Convert.ToString(item["c16"]);
                    data.name = Convert.ToString(item["c17"]);
                    data.quality = Convert.ToInt32(item["c18"]);
                    data.isOpening = Convert.ToBoolean(item["v27"]);
                    data.remainTime = Utilities.LoadInt(item["c19"], 0);
                    // Only chests already opening start a timer, named Chest.remainTime, with the
                    // chest's remaining time as its length.
                    if (data.isOpening == true)
                    {
                        Utilities.ScheduleTimer("Chest.remainTime", data.remainTime);
                    }
                    data.isReady = Convert.ToBoolean(item["v28"]);
                    data.coinMinAmount = Utilities.LoadInt(item["CoinMinimumAmount"], 0);  
                    data.charItemMinAmount = Utilities.LoadInt(item["CharItemMinimumAmount"], 0);
                    data.equipMinAmount = Utilities.LoadInt(item["EquipMinimumAmount"], 0);
                    data.itemIcon_1 = Utilities.LoadString(item["ItemIcon_1"], string.Empty);
                    data.itemIcon_2 = Utilities.LoadString(item["ItemIcon_2"], string.Empty);
                    data.itemIcon_3 = Utilities.LoadString(item["ItemIcon_3"], string.Empty);
                    data.itemAmount_1 = Utilities.LoadInt(item["ItemAmount_1"], 0);
                    data.itemAmount_2 = Utilities.LoadInt(item["ItemAmount_2"], 0);
                    data.itemAmount_3 = Utilities.LoadInt(item["ItemAmount_3"], 0);
                    data.adTime = Utilities.LoadInt(item["AdvertisementBonus"], 0);
                    data.unlockTime = Utilities.LoadInt(item["GiftboxUnLockTime"], 0);
                    data.cost = Utilities.LoadInt(item["PurchaseCash"], 0);
                    data.openID = Utilities.LoadInt(item["OpenID"], 0);

                    // GetGiftBoxType 1 puts the chest in chests; any other value, including the 0
                    // fallback, puts it in specialChests.
                    int specialType = Utilities.LoadInt(item["GetGiftBoxType"], 0);
                    if (specialType == 1)
                    {
                        list.Add(data);
                    }
                    else
                    {
                        specialList.Add(data);
                    }
                }

                mChestInfo.chests = list.ToArray();
                mChestInfo.specialChests = specialList.ToArray();
                // ChestCount counts regular chests only. For example, entries with types 1, 2 and
                // 1 give two chests, one special chest and a ChestCount of 2.
                AccountManager.Instance.ChestCount = mChestInfo.chests.Length;
            }

            // If a reply has both c21 and RemainCash, the cash value from RemainCash is the one
            // kept, because it is applied second.
            if (dic.ContainsKey("c21") == true)
            {
                int cash = Convert.ToInt32(dic["c21"]);
                AccountManager.Instance.SetCash(cash);
            }

            if (dic.ContainsKey("RemainCash") == true)
            {
                int cash = Utilities.LoadInt(dic["RemainCash"], 0);
                AccountManager.Instance.SetCash(cash);
            }

            if (dic.ContainsKey("RemainGameMoney") == true)
            {
                int gameMoney = Utilities.LoadInt(dic["RemainGameMoney"], 0);
                // Passes false as the second argument of SetGameMoney, as this file's only call of
                // it.
                AccountManager.Instance.SetGameMoney(gameMoney, false);
            }

            // The lobby top bar is refreshed after the cash and money updates above, and only
            // while the main menu scene is current.
            if (SceneManager.Instance.CurrentScene == SceneManager.Scene.Mainmenu)
            {
                MainLobby.Instance.UpdateTopInfo();
            }

            if (dic.ContainsKey("ArrItem") == true)
            {
                List<object> arrList = (List<object>)dic["ArrItem"];

                mChestOpenInfo = new ChestOpenInfo();
                mChestOpenInfo.chestInfos = new ChestOpen[arrList.Count];
                for (int i = 0; i < arrList.Count; i++)
                {
                    Dictionary<string, object> item = (Dictionary<string, object>)arrList[i];
                    mChestOpenInfo.chestInfos[i] = new ChestOpen();
                    mChestOpenInfo.chestInfos[i].type = Utilities.LoadInt(item["Type"], 0);

                    // Only COIN, GEM, CERTIFICATE and EQUIPMENT fill more than the type. Any other
                    // type value keeps just its type.
                    switch (mChestOpenInfo.chestInfos[i].type)
                    {
                        case (int)(ChestOpen.TYPE.COIN):
                        case (int)(ChestOpen.TYPE.GEM):
                            mChestOpenInfo.chestInfos[i].amount = Utilities.LoadInt(item["Amount"], 0);

                            if (mChestOpenInfo.chestInfos[i].type == (int)ChestOpen.TYPE.COIN)
                            {
                                // Coin rewards are logged as GAME_COIN and gem rewards as
                                // STORE_COIN, each with the amount as a string.
                                GalleTec.API.EventLog("GAME_COIN", new string[] { "3", mChestOpenInfo.chestInfos[i].amount.ToString() });
                            }
                            else if (mChestOpenInfo.chestInfos[i].type == (int)ChestOpen.TYPE.GEM)
                            {
                                GalleTec.API.EventLog("STORE_COIN", new string[] { "3", mChestOpenInfo.chestInfos[i].amount.ToString(), "Chest", "0" });
                            }
                            break;
                        case (int)(ChestOpen.TYPE.CERTIFICATE):
                            mChestOpenInfo.chestInfos[i].itemID = Utilities.LoadInt(item["Item"], 0);
                            mChestOpenInfo.chestInfos[i].amount = Utilities.LoadInt(item["Amount"], 0);
                            // The amount is added to the existing count for that certificate id.
                            // For example, 4 held plus Amount 2 gives 6, and the id must already
                            // be a valid index there.
                            mCertificateInfo[mChestOpenInfo.chestInfos[i].itemID] += mChestOpenInfo.chestInfos[i].amount;
                            break;
                        case (int)(ChestOpen.TYPE.EQUIPMENT):
                            CSApi.Equipment item_equipment = new CSApi.Equipment();
                            item_equipment.uid = Convert.ToInt32(item["EquipUID"]);
                            item_equipment.id = Convert.ToInt32(item["EquipID"]);
                            item_equipment.sportType = Convert.ToInt32(item["EquipSportsType"]);
                            item_equipment.quality = Convert.ToInt32(item["EquipQuality"]);
                            item_equipment.baseScore = Convert.ToInt32(item["EquipBaseScore"]);
                            item_equipment.maxAttack = Convert.ToInt32(item["EquipMaxAttack"]);
                            item_equipment.minAttack = Convert.ToInt32(item["EquipMinAttack"]);
                            item_equipment.spriteID = Utilities.LoadInt(item["module_id"], 0);
                            // Each equipment reward adds one to the new-equipment count before its
                            // skills are read.
                            AddNewEquipmentCount(1);

                            if (item.ContainsKey("EquipSkill") == true)
                            {
                                List<object> items = (List<object>)item["EquipSkill"];

                                // skills is allocated only when EquipSkill is present. Otherwise
                                // it keeps whatever a new Equipment starts with.
                                item_equipment.skills = new EquipmentSkill[items.Count];

                                for (int j = 0; j < items.Count; j++)
                                {
                                    Dictionary<string, object> data = (Dictionary<string, object>)items[j];

                                    int skillID = Convert.ToInt32(data["SkillID"]);
                                    int skillEffect = Convert.ToInt32(data["SkillEffect"]);

                                    item_equipment.skills[j] = new EquipmentSkill(skillID, skillEffect);
                                }
                            }
                            // The new equipment joins the list indexed by its sport type and is
                            // also linked from the open result, so both refer to the same object.
                            mEquipmentInfo.equipments[item_equipment.sportType].Add(item_equipment);
                            AccountManager.Instance.EquipHaveCount++;

                            mChestOpenInfo.chestInfos[i].equipment = item_equipment;
                            break;
                    }
                }
            }

            // 리스너 호출
            CallAction(pack, isSuccess, userData);
        }
        else
        {
            // 리스너 호출
            CallAction(pack, false, userData);
        }
    }
#endregion // 뽑기

#region 캐릭터

    #region Avatar
    public void AvatarInfo(OnCallback callback, object userData = null)
    {
        // Info, skill and set all pass OnAvatarInfo as the handler.
        Instance.createListenPack(callback, ApiType.AvatarInfo, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.AvatarInfo, dic, OnAvatarInfo);
    }

    /// <summary>
    /// 아바타(캐릭터) 스킬선택 메소드
    /// </summary>
    public void AvatarSkill(int characterID, CommonDefine.Game sportType, OnCallback callback, object userData = null)
    {
        // Registered under AvatarInfo rather than AvatarSkill, so that OnAvatarInfo, which all
        // three avatar requests share, receives this callback.
        Instance.createListenPack(callback, ApiType.AvatarInfo, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);
        // c22 carries the character id and c33 the sport type as its int value.
        dic.Add("c22", characterID);
        dic.Add("c33", (int)sportType);

        Request(ApiType.AvatarSkill, dic, OnAvatarInfo);
    }

    /// <summary>
    /// 아바타(캐릭터) 설정
    /// </summary>
    public void AvatarSet(int characterID, OnCallback callback, object userData = null)
    {
        // Registered under AvatarInfo for the same reason as AvatarSkill. c45 carries the
        // character to set.
        Instance.createListenPack(callback, ApiType.AvatarInfo, userData);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("TOK", AccountManager.Instance.TOKEN);
        dic.Add("UID", AccountManager.Instance.UID);
        dic.Add("c45", characterID);

        Request(ApiType.AvatarSet, dic, OnAvatarInfo);
    }
    #endregion // Avatar

    /// <summary>
    /// 현재 보유한 캐릭터 개수. 캐릭터가 없으면 0을 리턴한다.
    /// </summary>
    public int CurrentCharacterCount()
    {
        // Counts entries whose isUnlocked is true. For example, 5 characters with 2 unlocked
        // returns 2, and an empty array returns 0. It reads mCharacterInfo directly rather than
        // through Instance.
        int count = 0;
        for (int i = 0; i < mCharacterInfo.characters.Length; ++i)
        {
            if (mCharacterInfo.characters[i].isUnlocked ==  true)
            {
                ++count;
            }
        }

        return count;
    }

    public int MaxCharacterCount()
    {
        // The length includes locked characters, so CurrentCharacterCount never exceeds this
        // value.
        return mCharacterInfo.characters.Length;
    }

    public CharacterInfo GetCharacterInfo()
    {
        return Instance.mCharacterInfo;
    }

    public void SetCharacterInfo(CharacterInfo characterInfo)
    {
        // Replaces the object that both count methods and GetCharacterInfo read.
        Instance.mCharacterInfo = characterInfo;
    }

    public CharacterSkill UnpackCharacterSkill(object data)
    {
        Dictionary<string, object> dic = (Dictionary<string, object>)data;

        // Each missing key gets its own default: -1 for characterID and charItemId, an empty
        // string for name and spriteID, and 0 for open. For example, a dictionary holding only c29
        // = 7 yields (7, "", "", -1, 0).
        int characterID = dic.ContainsKey("c29") == true ? Convert.ToInt32(dic["c29"]) : -1;
        string name = dic.ContainsKey("c30") == true ? Convert.ToString(dic["c30"]) : string.Empty;
        string spriteID = dic.ContainsKey("c31") == true ? Convert.ToString(dic["c31"]) : string.Empty;
        // A present but unreadable c32 gives LoadInt's fallback of 0, which differs from the -1
        // used when the key is absent.
        int charItemId = dic.ContainsKey("c32") == true ? Utilities.LoadInt(dic["c32"], 0) : -1;
        int open = dic.ContainsKey("AvatarSkillOpen") == true ? Utilities.LoadInt(dic["AvatarSkillOpen"], 0) : 0;

        return new CharacterSkill(characterID, name, spriteID, charItemId, open);
    }

    #endregion // 캐릭터
}
