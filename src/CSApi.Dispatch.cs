/*
 * Queues server API calls and sends them one at a time. Request copies the parameters into a
 * RequestInfo, enqueues it, and starts NextRequest when no call is in flight. RequestNow either
 * replays a cached body, if the type's ApiInfo window is still open, or serializes the parameters
 * to JSON, encrypts them into the MSG post field and starts an async load. CallbackLoadComplete
 * decrypts the reply and hands it to Response. Response reads RET and ERR, lets CheckErrorPopup
 * show a message or navigate, calls the caller's callback, caches successful bodies, then clears
 * the current request and moves on. The file also holds the type-to-URL table, navigation helpers,
 * a listen-pack registry keyed by API type, and data records whose constructors fill -1, -99 or
 * empty markers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using System.Collections.Generic;
using MiniJSON;
using BraveRix;
using CheerySportsCommon;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class CSApi {
    /// <summary>
    /// Per-API-type record held in m_dictApiInfos: the relative or absolute URL, plus a cache of
    /// the last successful body. lastResponseEndTime is an absolute TimeHelper.realtimeSinceStartup
    /// value, not a duration.
    /// </summary>
    private class ApiInfo
    {
        public string requestURL;
        /// <summary>
        /// Seconds a successful body stays replayable. With 0 the window closes at the moment it
        /// opens, because IsValidLastResponse uses a strict less-than, so the type is always sent
        /// to the server.
        /// </summary>
        public float delayTime;
        public string lastResponse;
        public float lastResponseEndTime;

        public ApiInfo(string _requestURL, float _delayTime) {
            this.requestURL = _requestURL;
            delayTime = _delayTime;
        }

        /// <summary>
        /// The window is restarted only when the cache has expired or the body differs. With delay
        /// 5: body A at t=10 gives end 15; the same A again at t=12 leaves end at 15; a different
        /// body B at t=12 gives end 17. Identical replies therefore never stretch the window.
        /// </summary>
        public void Response(string response) {
            if (!IsValidLastResponse() || this.lastResponse != response) {
                this.lastResponse = response;
                this.lastResponseEndTime = TimeHelper.realtimeSinceStartup + delayTime;
            }
        }

        /// <summary>
        /// Zeroing the end time expires the cache once the clock is past zero, so the next
        /// RequestNow for this type goes to the server instead of replaying lastResponse.
        /// </summary>
        public void ResetLastResponseTime()
        {
            lastResponseEndTime = 0.0f;
        }

        /// <summary>
        /// Strict comparison: at exactly lastResponseEndTime the cache already counts as expired.
        /// </summary>
        public bool IsValidLastResponse() {
            return TimeHelper.realtimeSinceStartup < lastResponseEndTime;
        }
    }

    /// <summary>
    /// One queued call: the API type, its parameters and the caller's completion callback, kept
    /// until Response finishes with it.
    /// </summary>
    private class RequestInfo
    {
        public CSApi.ApiType type;
        public Dictionary<string, object> dictParam;
        public ResponseCallback responseCallback;

        public RequestInfo(CSApi.ApiType _type, Dictionary<string, object> _dictParam, ResponseCallback _responseCallback) {
            type = _type;
            // Copies the caller's dictionary so that later edits by the caller don't change what
            // is sent. The copy is shallow, so nested objects are still shared. A null dictionary
            // makes the Dictionary constructor throw ArgumentNullException.
            dictParam = new System.Collections.Generic.Dictionary<string, object>(_dictParam) as Dictionary<string, object>;
            responseCallback = _responseCallback;
        }
    }

    /// <summary>
    /// Builds the type-to-URL table and cache windows. Only CheckReceiveStaminaOnOff and
    /// ChallengeList get a 5-second replay window; every other type uses 0 and is never served from
    /// cache. Registering a type again keeps its first URL and only rewrites its delay (see
    /// RegisterApi).
    /// </summary>
    private void RegisterApis() {
        RegisterApi(CSApi.ApiType.VersionCheck, url_VersionCheck, 0f);
        RegisterApi(CSApi.ApiType.ResourceVersionCheck, url_ResourceVersionCheck, 0f);
        RegisterApi(CSApi.ApiType.Login, url_Login, 0f);
        RegisterApi(CSApi.ApiType.LoadFriendInfo, url_LoadFriendInfo, 0f);
        RegisterApi(CSApi.ApiType.StartGame, url_StartGame, 0f);
        RegisterApi(CSApi.ApiType.FinishGame, url_FinishGame, 0f);
        RegisterApi(CSApi.ApiType.BuyFinalMatchItem, url_BuyFinalMatchItem, 0f);
        RegisterApi(CSApi.ApiType.BuyChar, url_CharBuy, 0f);
        // A literal relative path; MakeURLFromBaseURL joins it to m_baseUrl like the url_ fields.
        RegisterApi(CSApi.ApiType.ChooseChar, "ChooseChar.aspx", 0f);
        RegisterApi(CSApi.ApiType.LevUpChar, url_LevUpChar, 0f);
        RegisterApi(CSApi.ApiType.BuyEquip, url_BuyEquip, 0f);
        RegisterApi(CSApi.ApiType.ChooseEquip, url_ChooseEquip, 0f);
        RegisterApi(CSApi.ApiType.RepairEquip, url_RepairEquip, 0f);
        RegisterApi(CSApi.ApiType.RestoreEquip, url_RestoreEquip, 0f);
        RegisterApi(CSApi.ApiType.LevUpEquip, url_LevUpEquip, 0f);
        RegisterApi(CSApi.ApiType.BuyConsumeItem, url_BuyConsumeItem, 0f);
        RegisterApi(CSApi.ApiType.SendStamina, url_SendStamina, 0f);
        RegisterApi(CSApi.ApiType.SendStamina, url_SendStamina, 0f);
        RegisterApi(CSApi.ApiType.ReceiveStaminaOnOff, url_ReceiveStaminaOnOff, 0f);
        RegisterApi(CSApi.ApiType.OpenProfileOnOff, url_OpenProfileOnOff, 0f);
        RegisterApi(CSApi.ApiType.RecommendMercenary, url_RecommendMercenary, 0f);
        RegisterApi(CSApi.ApiType.SummonMercenary, url_SummonMercenary, 0f);
        RegisterApi(CSApi.ApiType.LeaveGame, url_LeaveGame, 0f);
        RegisterApi(CSApi.ApiType.BuyStamina, url_BuyStamina, 0f);
        RegisterApi(CSApi.ApiType.BuyGameMoney, url_BuyGameMoney, 0f);
        RegisterApi(CSApi.ApiType.BuyMaxStamina, url_BuyMaxStamina, 0f);
        RegisterApi(CSApi.ApiType.SendGift, url_SendGift, 0f);
        RegisterApi(CSApi.ApiType.ReceiveGift, url_ReceiveGift, 0f);
        RegisterApi(CSApi.ApiType.FriendsLastWBScore, url_FriendsLastWBScore, 0f);
        RegisterApi(CSApi.ApiType.RecommendToFriend, url_RecommendToFriend, 0f);
        RegisterApi(CSApi.ApiType.BoastToFriend, url_BoastToFriend, 0f);
        RegisterApi(CSApi.ApiType.Profile, url_Profile, 0f);
        RegisterApi(CSApi.ApiType.GainGameMoneySocialPet, url_GainGameMoneySocialPet, 0f);
        RegisterApi(CSApi.ApiType.LevUpSocialPet, url_LevUpSocialPet, 0f);
        RegisterApi(CSApi.ApiType.GiftPointBoxList, url_GiftPointBoxList, 0f);
        RegisterApi(CSApi.ApiType.FriendEventRank, url_FriendEventRank, 0f);
        RegisterApi(CSApi.ApiType.WritedReview, url_WritedReview, 0f);
        RegisterApi(CSApi.ApiType.SelectGiftPointBox, url_SelectGiftPointBox, 0f);
        RegisterApi(CSApi.ApiType.GiftBoxList, url_Giftboxlist, 0f);
        RegisterApi(CSApi.ApiType.BuyRandBuff, url_BuyRandBuff, 0f);
        // A 5-second window: a repeat call within 5 s of a successful reply gets the cached body
        // without a network round trip.
        RegisterApi(CSApi.ApiType.CheckReceiveStaminaOnOff, url_CheckReceiveStaminaOnOff, 5f);
        RegisterApi(CSApi.ApiType.ReceiveChallengeOnOff, url_ReceiveChallengeOnOff, 0f);
        RegisterApi(CSApi.ApiType.ChallengeList, url_ChallengeList, 5f);
        RegisterApi(CSApi.ApiType.ReceiveChallengeList, url_ReceiveChallengeList, 0f);
        RegisterApi(CSApi.ApiType.CheckSendChallenge, url_CheckSendChallenge, 0f);
        RegisterApi(CSApi.ApiType.CheckReceiveChallengeOnOff, url_CheckReceiveChallengeOnOff, 0f);
        RegisterApi(CSApi.ApiType.BuyGacha, url_BuyGacha, 0f);
        RegisterApi(CSApi.ApiType.AdvanceReservation, url_AdvanceReservation, 0f);
        RegisterApi(CSApi.ApiType.CheckRecommendToFriend, url_CheckRecommendToFriend, 0f);
        RegisterApi(CSApi.ApiType.LoginFacebook, url_LoginFacebook, 0f);
        RegisterApi(CSApi.ApiType.ChooseSocialWallpaper, url_ChooseSocialWallpaper, 0f);
        RegisterApi(CSApi.ApiType.GlobalRanking, url_GlobalRanking, 0f);
        RegisterApi(CSApi.ApiType.GlobalRecord, url_GlobalRecord, 0f);
        RegisterApi(CSApi.ApiType.SportRanking, url_SportRanking, 0f);
        RegisterApi(CSApi.ApiType.ChooseCountry, url_ChooseCountry, 0f);
        RegisterApi(CSApi.ApiType.CheckGiftRouletteOnOff, url_CheckGiftRouletteOnOff, 0f);
        RegisterApi(CSApi.ApiType.RenewGiftRouletteReward, url_RenewGiftRouletteReward, 0f);
        RegisterApi(CSApi.ApiType.GainGiftRouletteReward, url_GainGiftRouletteReward, 0f);
        RegisterApi(CSApi.ApiType.TrainingProgress, url_TrainingProgress, 0f);
        RegisterApi(CSApi.ApiType.ShopInfo, url_ShopInfo, 0f);
        RegisterApi(CSApi.ApiType.BuyShopItem, url_BuyShopItem, 0f);
        RegisterApi(CSApi.ApiType.Firebase, url_Firebase, 0f);
        RegisterApi(CSApi.ApiType.BoastReward, url_BoastReward, 0f);
        RegisterApi(CSApi.ApiType.TournamentStart, url_TournamentStart, 0f);
        RegisterApi(CSApi.ApiType.TournamentGet, url_TournamentGet, 0f);
        RegisterApi(CSApi.ApiType.TournamentCancel, url_TournamentCancel, 0f);
        RegisterApi(CSApi.ApiType.TournamentFinish, url_TournamentFinish, 0f);
        RegisterApi(CSApi.ApiType.FriendlyMatchStart, url_FriendlyMatchStart, 0f);
        RegisterApi(CSApi.ApiType.FriendlyMatchJoin, url_FriendlyMatchJoin, 0f);
        RegisterApi(CSApi.ApiType.FriendlyMatchSearch, url_FriendlyMatchSearch, 0f);
        RegisterApi(CSApi.ApiType.FriendlyMatchGet, url_FriendlyMatchGet, 0f);
        RegisterApi(CSApi.ApiType.FriendlyMatchInvite, url_FriendlyMatchInvite, 0f);
        RegisterApi(CSApi.ApiType.FriendlyMatchCancel, url_FriendlyMatchCancel, 0f);
        RegisterApi(CSApi.ApiType.FriendlyMatchGameStart, url_FriendlyMatchGameStart, 0f);
        RegisterApi(CSApi.ApiType.FriendlyMatchFinish, url_FriendlyMatchFinish, 0f);
        RegisterApi(CSApi.ApiType.GiftBoxInfo, url_GiftBoxInfo, 0f);
        RegisterApi(CSApi.ApiType.GiftBoxStart, url_GiftBoxStart, 0f);
        RegisterApi(CSApi.ApiType.GiftBoxOpen, url_GiftBoxOpen, 0f);
        RegisterApi(CSApi.ApiType.GiftBoxTime, url_GiftBoxTime, 0f);

        RegisterApi(CSApi.ApiType.AvatarInfo, url_AvatarInfo, 0f);
        RegisterApi(CSApi.ApiType.AvatarSkill, url_AvatarSkill, 0f);
        RegisterApi(CSApi.ApiType.AvatarSet, url_AvatarSet, 0f);
        RegisterApi(CSApi.ApiType.EquipInfo, url_EquipInfo, 0f);
        RegisterApi(CSApi.ApiType.EquipSell, url_EquipSell, 0f);
        RegisterApi(CSApi.ApiType.RankingInfo, url_RankingInfo, 0f);

        RegisterApi(CSApi.ApiType.BuyCashShopOrder, url_BuyCashShopOrder, 0f);
        RegisterApi(CSApi.ApiType.BuyCashShopFinal, url_BuyCashShopFinal, 0f);

        RegisterApi(CSApi.ApiType.MergeShopInfo, url_MergeShopInfo, 0f);
        RegisterApi(CSApi.ApiType.BuyShopMerge, url_BuyShopMerge, 0f);

        RegisterApi(CSApi.ApiType.GetChallengeInfo, url_GetChallengeInfo, 0f);
        RegisterApi(CSApi.ApiType.GetChallengeBonus, url_GetChallengeBonus, 0f);

        RegisterApi(CSApi.ApiType.Equiplock, url_Equiplock, 0f);

        RegisterApi(CSApi.ApiType.MarqueeInfo, url_MarqueeInfo, 0f);

        RegisterApi(CSApi.ApiType.GetLoginBonusUserLog, url_GetLoginBonusUserLog, 0f);
        RegisterApi(CSApi.ApiType.GetLoginBonus, url_GetLoginBonus, 0f);

        RegisterApi(CSApi.ApiType.TournamentGrade, url_TournamentGrade, 0f);

        RegisterApi(CSApi.ApiType.AvatarConsumeInfo, url_AvatarConsumeInfo, 0f);
        RegisterApi(CSApi.ApiType.ChooseEquip, url_ChooseEquip, 0f);

        RegisterApi(CSApi.ApiType.Novice, url_Novice, 0f);
        RegisterApi(CSApi.ApiType.NoviceInfo, url_NoviceInfo, 0f);

        RegisterApi(CSApi.ApiType.BannerInfo, url_BannerInfo, 0f);

        // Uses the same path as ChooseChar, but as a separate type it has its own ApiInfo, cache
        // and listen-pack slot.
        RegisterApi(CSApi.ApiType.CheckChar, "ChooseChar.aspx", 0f);

        RegisterApi(CSApi.ApiType.DailyTasksInfo, url_DailyTasksInfo, 0f);
        RegisterApi(CSApi.ApiType.MissionGiveBonus, url_MissionGiveBonus, 0f);

        RegisterApi(CSApi.ApiType.CallAdvertisement, url_CallAdvertisement, 0f);
        RegisterApi(CSApi.ApiType.CallAdvertisementBonus, url_CallAdvertisementBonus, 0f);

        RegisterApi(CSApi.ApiType.GetRoulette, url_GetRoulette, 0f);
        RegisterApi(CSApi.ApiType.StartRoulette, url_StartRoulette, 0f);
        RegisterApi(CSApi.ApiType.RouletteOrder, url_RouletteOrder, 0f);
        RegisterApi(CSApi.ApiType.RouletteFinal, url_RouletteFinal, 0f);


        RegisterApi(CSApi.ApiType.MonthCardInfo, url_MonthCardInfo, 0f);
    }

    /// <summary>
    /// The first registration for a type fixes its URL. Later calls for the same type leave the URL
    /// and lastResponse untouched and only overwrite delayTime. For example, a second SendStamina
    /// entry with 0 leaves the record as it was.
    /// </summary>
    private void RegisterApi(CSApi.ApiType type, string url, float delayTime) {
        if (!m_dictApiInfos.ContainsKey(type)) {
            m_dictApiInfos.Add(type, new CSApi.ApiInfo(url, delayTime));
        }
        else {
            m_dictApiInfos[type].delayTime = delayTime;
        }
    }

    /// <summary>
    /// Keeps at most one request in flight. It returns early while m_currentRequestInfo is set, and
    /// Response clears that field before calling back in here.
    /// </summary>
    private void NextRequest() {
        if (m_currentRequestInfo != null)
            return;

        // The loading indicator is stopped only when the queue is fully drained, not after each
        // request.
        if (m_qRequestInfos.Count == 0) {
            NetworkLoading.Stop();
            return;
        }

        // The dequeued item becomes the current request before RequestNow, which reads it from
        // m_currentRequestInfo instead of taking a parameter.
        m_currentRequestInfo = m_qRequestInfos.Dequeue();
        RequestNow();
    }

    /// <summary>
    /// Entry point for every API call. Calls are served strictly in enqueue order, whatever their
    /// type.
    /// </summary>
    private void Request(ApiType type, Dictionary<string, object> dictParam, CSApi.ResponseCallback responseCallback) {
        CSApi.RequestInfo requestInfo = new CSApi.RequestInfo(type, dictParam, responseCallback);
        m_qRequestInfos.Enqueue(requestInfo);

        // When a call is already in flight, the new one waits; Response's closing NextRequest will
        // start it.
        if (m_currentRequestInfo == null)
            NextRequest();
    }

    /// <summary>
    /// Retries the current request in place. It stops the running load by its URL, resets
    /// WWWManager's timer, and sends the same RequestInfo again without queuing it a second time.
    /// It does nothing when no call is in flight.
    /// </summary>
    public void ReRequestNow() {
        if (m_currentRequestInfo == null)
            return;
        WWWManager.Instance.StopWWW(GetUrl(m_currentRequestInfo.type));
        WWWManager.Instance.ForceResetTimer();
        RequestNow();
    }

    /// <summary>
    /// Sends m_currentRequestInfo, or answers it from cache. Either way, the path ends in Response,
    /// which advances the queue.
    /// </summary>
    private void RequestNow() {
        if (m_currentRequestInfo == null)
            return;
        // A cached replay calls Response synchronously with success true. Response then dequeues
        // the next item, so a run of cached calls is answered within this one call stack without
        // any download.
        if (m_dictApiInfos[m_currentRequestInfo.type].IsValidLastResponse()) {
            Response(true, m_dictApiInfos[m_currentRequestInfo.type].lastResponse);
            return;
        }
        // The parameters are JSON-serialized, then encrypted, and placed on WWWManager's shared
        // WWWRequest as the MSG field before LoadWWWAsync is started for the type's URL.
        string strPostData = MiniJSON.Json.Serialize(m_currentRequestInfo.dictParam);
        WWWManager.Instance.WWWRequest.AddPostData("MSG", PacketEncryptor.Encrypt(strPostData));

        WWWManager.Instance.LoadWWWAsync(GetUrl(m_currentRequestInfo.type), true, CallbackLoadComplete);

        // These four types skip the loading indicator. They still reach NetworkLoading.Stop in
        // NextRequest when the queue empties.
        if (m_currentRequestInfo.type != ApiType.TournamentGet &&
            m_currentRequestInfo.type != ApiType.FriendlyMatchGet &&
            m_currentRequestInfo.type != ApiType.MarqueeInfo &&
            m_currentRequestInfo.type != ApiType.DailyTasksInfo) {

            NetworkLoading.Play();
        }


        // Logs the URL together with the plaintext JSON from before encryption.
        GalleTec.Utilities.DebugLog("CSApi Call : " + GetUrl(m_currentRequestInfo.type) + " - msg : " + strPostData);
    }

    /// <summary>
    /// Resolves a type to its full URL. An unregistered type makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    private string GetUrl(CSApi.ApiType type) {
        return MakeURLFromBaseURL(m_dictApiInfos[type].requestURL);
    }

    /// <summary>
    /// Absolute protocol paths pass through unchanged. Otherwise the join uses exactly one slash:
    /// base ".../api/" and "/ChooseChar.aspx" give ".../api/ChooseChar.aspx".
    /// </summary>
    private string MakeURLFromBaseURL(string url) {
        if (WWWManager.IsProtocolPath(url))
            return url;
        return m_baseUrl.TrimEnd('/') + "/" + url.TrimStart('/');
    }


    /// <summary>
    /// Completes the current request, whether the body came from the network or from the cache. On
    /// a failed download responseData is null, and the result stays false with error code 0.
    /// </summary>
    private void Response(bool isWWWSuccess, string responseData) {
        GalleTec.Utilities.DebugLog("Response = \n" + responseData);

        if (m_currentRequestInfo != null) {
            // The request is held in a local because m_currentRequestInfo is cleared later in this
            // method.
            CSApi.RequestInfo requestInfo = m_currentRequestInfo;


            bool bResult = false;
            int errorCode = 0;
            if (isWWWSuccess) {
                // The body must be a JSON object. RET has to be a JSON boolean for the cast below,
                // while ERR may be any numeric form.
                Dictionary<string, object> ret_parsed = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;

                if (ret_parsed.ContainsKey("RET")) {
                    bResult = (bool)ret_parsed["RET"];
                }

                if (ret_parsed.ContainsKey("ERR")) {
                    // MiniJSON returns whole numbers as long, so the value is converted, not unboxed.
                    errorCode = System.Convert.ToInt32(ret_parsed["ERR"]);
                }
            }

            // The error popup or navigation runs before the caller's callback, so any scene change
            // it starts has already been requested when the callback runs.
            CheckErrorPopup(isWWWSuccess, errorCode);


            // The callback receives the raw decrypted string, so callers parse their own fields. A
            // callback that calls Request during this call only enqueues, because the current
            // request is still set; that new call starts at the NextRequest below.
            if (requestInfo.responseCallback != null) {
                requestInfo.responseCallback.Invoke(bResult, errorCode, responseData);
            }

            // Only responses with RET true are offered to the type's cache. Failures never become
            // replayable.
            if (bResult) {
                m_dictApiInfos[requestInfo.type].Response(responseData);
            }
        }
        // Clearing the current request before NextRequest is what lets the queue advance. Without
        // it, NextRequest would return at once and the queue would stall.
        m_currentRequestInfo = null;
        NextRequest();
    }

    /// <summary>
    /// After a successful download, success and the codes in the first group show nothing, and
    /// code 0 falls through to a popup. Listed codes get a confirm action that goes to the title screen,
    /// the store page, a shop or tournaments. Outside popup scenes only that action runs, with no
    /// message. A failed download shows a generic message with no buttons.
    /// </summary>
    private void CheckErrorPopup(bool isWWWSuccess, int errorCode) {
        if (isWWWSuccess) {
            eErrorCode out_enum = (eErrorCode)errorCode;

            // Both actions start as null, so a code with no case below shows its message with null
            // buttons in popup scenes, and does nothing elsewhere.
            UnityEngine.Events.UnityAction confirm = null;
            UnityEngine.Events.UnityAction cancel = null;
            switch (errorCode) {
                case (int)CheerySportsCommon.eErrorCode.eErrorCode_Common_Successed:
                case (int)CheerySportsCommon.eErrorCode.ProfileIsOnClosed:             //프로필 데이터 없음 오류.
                case (int)CheerySportsCommon.eErrorCode.DownTick:                      //공격이 잘못됐으니 끊으라는 오류.
                case (int)CheerySportsCommon.eErrorCode.GamePause:                     //점검
                case (int)CheerySportsCommon.eErrorCode.GroupParticipated:             //이미 초대중이라 참가할 수 없음
                case (int)CheerySportsCommon.eErrorCode.GroupMangementFailure:         //그룹이 이미 없음(파괴되었음)
                case (int)CheerySportsCommon.eErrorCode.GroupOutOfLimit:               //그룹인원초과
                case (int)CheerySportsCommon.eErrorCode.NoExistSearchFriend:           //검색된 친구 없음
                case (int)CheerySportsCommon.eErrorCode.NotLogin:                      //로그인 인증 실패
                case (int)CheerySportsCommon.eErrorCode.GiftWallpaperAlreadyReceived:  //이미 보상 받았음
                case (int)CheerySportsCommon.eErrorCode.GroupCreateFailure:            //방만들기 실패
                case (int)CheerySportsCommon.eErrorCode.GroupMangementComplete:        //이미 모든 인원이 들어와 있음.
                case (int)CheerySportsCommon.eErrorCode.GroupParticipationFailure:     //방에 참가할 수 없음.
                case (int)CheerySportsCommon.eErrorCode.IncreaseStaminaPayCash:        //캐시로 결재하고 스테미나 회복 성공.    
                case (int)CheerySportsCommon.eErrorCode.IncreaseMaxStaminaPayCash:     //캐시 결재하고 최대 스테미나 증가 성공. 
                case (int)CheerySportsCommon.eErrorCode.RankingNotEnough:              //랭킹 소속력 범위 아님.
                case (int)CheerySportsCommon.eErrorCode.Error:                         //error
                case (int)CheerySportsCommon.eErrorCode.Fail:
                case (int)CheerySportsCommon.eErrorCode.AutoCharacterCreation:         //골드 캐릭터 조각 자동 생성.
                case (int)CheerySportsCommon.eErrorCode.TournamentChampion:
                    return;
                // These four codes reset to the title scene through GotoTitle, which routes
                // through the tutorial manager first.
                case (int)eErrorCode.ServerMaintenance: //Restart Title
                case (int)eErrorCode.NoUserProfile:     //Restart Title
                case (int)eErrorCode.OverlapLogin:      //Restart Title
                case (int)eErrorCode.IsExistenceReward:
                    confirm = new UnityEngine.Events.UnityAction(GotoTitle);
                    cancel = null;
                    break;
                case (int)eErrorCode.NeedUpdate:
                    confirm = new UnityEngine.Events.UnityAction(GoStore);
                    cancel = null;
                    break;
                case (int)eErrorCode.NoEnoughGameMoney:
                    confirm = new UnityEngine.Events.UnityAction(GoCoinShop);
                    cancel = null;

                    break;
                // NoEnoughCash and NoEnoughGold both open shop index 1, the same target as
                // GoGemShop.
                case (int)eErrorCode.NoEnoughCash:
                    //캐쉬 필요
                    confirm = new UnityEngine.Events.UnityAction(GoGemShop);
                    cancel = null;
                    break;
                case (int)eErrorCode.NoEnoughGold:
                    confirm = new UnityEngine.Events.UnityAction(GoGemShop);
                    cancel = null;
                    break;

                // Both tournament codes reopen the tournament panel by simulating its lobby
                // button.
                case (int)eErrorCode.LackFriendCondition: //tournamentTicket Error
                case (int)eErrorCode.TournamentAlreadyParticipating:
                    confirm = new UnityEngine.Events.UnityAction(GoTournament);
                    cancel = null;
                    break;
            }
            // The message text is looked up under the key "eErrorCode_" plus the number; code 12,
            // for instance, reads "eErrorCode_12" from the ErrorMessage table. The button array
            // passes confirm and cancel even when they are null.
            if (SceneManager.Instance.IsMessagePopupScene()) {
                GalleTec.Utilities.DebugLog("PlayMessage eErrorCode_" + errorCode + "-----------------------------" + GalleTec.Localization.GetString("ErrorMessage", "eErrorCode_" + errorCode));
                GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "system"), GalleTec.Localization.GetString("ErrorMessage", "eErrorCode_" + errorCode), new UnityAction[] { confirm, cancel });
            }
            else {
                // Outside popup scenes the user sees nothing; only a navigation action, if one was
                // chosen, runs.
                if (confirm != null)
                    confirm();
            }
        }
        else {
            // A download failure shows a fixed message with an empty action array, and only in
            // popup scenes; elsewhere it is silent.
            if(SceneManager.Instance.IsMessagePopupScene())
                GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "system"), GalleTec.Localization.GetString("Common", "MessageBox_WWWError"), new UnityAction[0]);
        }
    }

    /// <summary>
    /// Does not change scene itself. It hands GoTitle to TutorialManagerCles.Instance().ClesOut as
    /// a callback, so the title reset runs when that call invokes it.
    /// </summary>
    private void GotoTitle() {
        TutorialManagerCles.Instance().ClesOut(GoTitle);
    }

    private void GoUnregister() { 
    }

    /// <summary>
    /// Opens MainLobby's shop at index 1; GoCoinShop uses index 2.
    /// </summary>
    public void GoGemShop() {
        MainLobby.Instance.ShowShop(1);
    }

    public void GoCoinShop() {
        MainLobby.Instance.ShowShop(2);
    }

    /// <summary>
    /// Refreshes the token and clears the friend, pool and rank managers before starting the async
    /// load of the Title scene, so no cached lobby state carries into the new session.
    /// </summary>
    public void GoTitle() {
        GalleTec.API.RefreshToken();
        FriendManager.Instance.ClearAll();
        PoolManager.Instance.ClearAll();
        RankManager.Instance.Reset();
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
    }
    /// <summary>
    /// Reuses the lobby's click handler with the tournament button, so the panel opens exactly as a
    /// tap would open it.
    /// </summary>
    public void GoTournament() {
        MainLobby.Instance.RightLobby.OnClickFunction(MainLobby.Instance.RightLobby.Tournament_Btn);
    }
    /// <summary>
    /// Sends the user to an external download page through the platform browser, for NeedUpdate.
    /// </summary>
    private void GoStore() {
        Application.OpenURL("http://www.game-download.example/LTS/DownloadV1");
    }

    private void OnExitGame() { 
        Application.Quit();
    }

    /// <summary>
    /// Load completion callback passed to LoadWWWAsync. Only a successful load is decrypted; a
    /// failed one goes to Response with false and null, which skips parsing.
    /// </summary>
    private void CallbackLoadComplete(WWWManager.WWWObject wwwObject) {
        bool bResult = false;
        string strJson = null;
        if (WWWManager.IsSuccessWWWObject(wwwObject)) {
            bResult = true;
            strJson = PacketEncryptor.Decrypt(wwwObject.www.text);
        }
        Response(bResult, strJson);
    }






    #region Common Field
    ///////////////////////////////////////////////////////////////////
    //Fixed Parameter
    private static eStoreType StoreType { get { return BraveRix.eStoreType.eStoreType_Android; } }
    /// <summary>
    /// Always default_language_code; nothing here reads the device language.
    /// </summary>
    private static string LanguageCode { get { return default_language_code; } }
    ///////////////////////////////////////////////////////////////////
    #endregion







    #region Pack Flow

    private ListenPack createListenPack(CSApi.OnCallback callback, ApiType type) {
        // Same as the three-argument form with null user data.
        return createListenPack(callback, type, null);
    }

    /// <summary>
    /// Registers at most one pending listen pack per API type, keyed by the type's integer value,
    /// and records the scene current at creation. If one already exists, the pool is left
    /// unchanged, the loading indicator is stopped, and a fresh ListenPack that was neither filled
    /// nor stored is returned.
    /// </summary>
    private ListenPack createListenPack(CSApi.OnCallback callback, ApiType type, object userData) {
        ListenPack retPack = new ListenPack();
        if (GetListenPack(type) == null) {
            retPack.packID = (int)type;
            retPack.callback = callback;
            retPack.userData = userData;
            retPack.scene = SceneManager.Instance.CurrentScene;
            // The pool lives on the Instance singleton rather than on this object, and is created
            // on first use.
            if (Instance.listenPackPool == null) { Instance.listenPackPool = new Dictionary<int, ListenPack>(); }
            Instance.listenPackPool.Add(retPack.packID, retPack);
        } else {
            GalleTec.Utilities.DebugLog("Listen Pack already existed");
            NetworkLoading.Stop();
        }

        return retPack;
    }

    /// <summary>
    /// Returns null both when the pool has not been created yet and when no pack is registered for
    /// the type.
    /// </summary>
    private ListenPack GetListenPack(CSApi.ApiType type) {
        int packID = (int)type;
        if (Instance.listenPackPool == null || !Instance.listenPackPool.ContainsKey(packID)) { return null; }
        return Instance.listenPackPool[packID];
    }

    /// <summary>
    /// Tolerates a null pack, such as GetListenPack's result for an unregistered type, by doing
    /// nothing.
    /// </summary>
    private void CallAction(ListenPack pack, bool isSuccess, object userData) {
        if (pack == null) { return; }
        pack.callAction(isSuccess, userData);
    }

    #endregion

    #region Internal Class



    //----------------------------------------------------------------------
    // 이하 내부 class
    //----------------------------------------------------------------------

    //로그인 보상관련 정보
    public class UserBonusInfo {
        /// <summary>
        /// The parameterless constructor gives an empty array, never null. The array constructor
        /// keeps the caller's array itself, not a copy.
        /// </summary>
        public CSApi.UserBonus[] userBonusInfos;

        public UserBonusInfo() {
            this.userBonusInfos = new CSApi.UserBonus[]{};
        }

        public UserBonusInfo(CSApi.UserBonus[] tempBonus) {
            this.userBonusInfos = tempBonus;
        }
    }

    //보상내용의 단위
    public class UserBonus {
        public int level;
        public int exp;

        public int timeBonus;
        public int balloonBonus;
        public int boxBonus;

        /// <summary>
        /// -1 in every field marks a bonus that has not been filled from server data.
        /// </summary>
        public UserBonus() {
            level = -1;
            exp = -1;

            timeBonus = -1;
            balloonBonus = -1;
            boxBonus = -1;
        }
    }



    //////////////////////////////////////////////////
    //초대 받은메일 관련 어댑터.
    public class ReceiveMailInfo {
        /// <summary>
        /// Starts with an empty array, so callers can read Length without a null check.
        /// </summary>
        public CSApi.ReceiveMail[] receiveMailInfos;

        public ReceiveMailInfo() {
            this.receiveMailInfos = new CSApi.ReceiveMail[]{ };
        }
    }

    //단일 메일단위.
    public class ReceiveMail {
        //메일 공통 정보
        public int id;
        public int type;
        public int giveAmount;
        public int itemID;
        //보상 장비 여부
        public string equipName;
        //보상 상자 여부
        public string chestName;
        public int chestOpenID;

        public int quality;
        public int sportType;
        //메일 생성
        public ReceiveMail() {
            // All numeric fields start at -1 and the strings start empty; these mark a mail not
            // yet filled.
            this.id = -1;
            this.type = -1;
            this.giveAmount = -1;
            this.itemID = -1;
            this.equipName = string.Empty;
            this.chestName = string.Empty;
            this.chestOpenID = -1;
            this.quality = -1;
            this.sportType = -1;
        }
    }
    /////////////////////////////////////////////////

    public class InviteRewardInfo {
        /// <summary>
        /// Starts with an empty array rather than null.
        /// </summary>
        public CSApi.InviteReward[] inviteRewards; 
        public InviteRewardInfo() {
            this.inviteRewards = new CSApi.InviteReward[] { };
        }
    }

    public class InviteReward {
        public int target;
        public int gameMoney;
        public int cash;
        public int avatarTicket;
        public int equipQuality;

        /// <summary>
        /// Every reward amount starts at -1, which is distinct from a real 0 reward.
        /// </summary>
        public InviteReward() {
            this.target = -1;
            this.gameMoney = -1;
            this.cash = -1;
            this.avatarTicket = -1;
            this.equipQuality = -1;
        }
    }
    ////////////////////////////////////////////////
    //메일정보 어댑터
    public class MailInfo {
        /// <summary>
        /// Starts with an empty array rather than null.
        /// </summary>
        public CSApi.Mail[] mailInfos;

        public MailInfo() {
            this.mailInfos = new CSApi.Mail[] { };
        }
    }

    //단일 메일단위.
    public class Mail {
        //메일 공통 정보
        public int id;
        public string fromUID;
        public int type;
        public int giveAmount;
        /// <summary>
        /// A double, unlike the other integer fields; it starts at -1.
        /// </summary>
        public double remainTime;
        public int itemID;
        public string title;
        public string content;

        //보상 장비 여부
        public string equipName;
        public int equipQuality;
        public int sportType;
        //보상 상자 여부
        public int chestID;
        public string chestName;
        public int chestOpenID;

        //메일 생성
        public Mail() {
            // Numbers start at -1 and strings empty, for each of the common, equipment and chest
            // groups.
            this.id = -1;
            this.fromUID = string.Empty;
            this.type = -1;
            this.giveAmount = -1;
            this.remainTime = -1;
            this.itemID = -1;

            this.title = string.Empty;
            this.content = string.Empty;

            this.equipName = string.Empty;
            this.equipQuality = -1;
            this.sportType = -1;

            this.chestID = -1;
            this.chestName = string.Empty;
            this.chestOpenID = -1;
        }
    }
    ////////////////////////////////////////////////

    public class StartTournamentInfo {
        public int status;
        public StartTournamentInfo() {
            // -99 marks a status that has not been set from a reply.
            status = -99;
        }
    }
    public class TournamentInfo {
        public int maxParticipant;
        public string gameID;       //경기에 대한 GUID 얻어옴. 문자열로 떨어짐.
        public int level;
        public int status;
        public int sportType;       //팡 찾기 종류
        public int time;
        public bool isCancelled;

        public CSApi.TournamentPlayerInfo[] playerInfos;
        public CSApi.TournamentGiftInfo[] giftInfos;

        /// <summary>
        /// Status starts at -99 like StartTournamentInfo. The player and gift arrays start empty,
        /// and isCancelled starts false.
        /// </summary>
        public TournamentInfo() {
            maxParticipant = -1;
            gameID = string.Empty;
            level = -1;
            status = -99;
            sportType = -1;
            time = -1;
            isCancelled = false;
            playerInfos = new CSApi.TournamentPlayerInfo[] { };
            giftInfos = new CSApi.TournamentGiftInfo[] { };
        }
    }

    public class TournamentPlayerInfo {
        public string uid;
        public string name;
        public string profileURL;
        public int score;
        public string country;
        public int rank;
        public int charID;
        public int equipID;
        public int equip_quality;
        /// <summary>
        /// Score starts at -1, while rank and the character and equipment ids start at 0.
        /// </summary>
        public TournamentPlayerInfo() {
            uid = string.Empty;
            name = string.Empty;
            profileURL = string.Empty;
            score = -1;
            country = string.Empty;
            rank = 0;
            charID = 0;
            equipID = 0;
            equip_quality = 0;
        }
    }

    public class TournamentGiftInfo {
        public string name;
        public string spriteID;
        public int rank;
        public string id;
        public int score;
        public int grade;
        public TournamentGiftInfo() {
            name = string.Empty;
            spriteID = string.Empty;
            rank = -1;
            id = string.Empty;
            score = -1;
            grade = -1;
        }
    }

    public class FriendlyPlayerInfo {
        public string UID;
        public int Score;
        public string Name;
        public string ProfileURL;
        public int module_id;
        public int quality;
        public int Rank;
        public int avatar_id;
        public string country;
        public bool roomHost;
        /// <summary>
        /// Unlike the other records, ids, quality and rank start at concrete values instead of -1,
        /// so a player entry left unfilled still holds those values.
        /// </summary>
        public FriendlyPlayerInfo() {
            UID = string.Empty;
            Score = 0;
            Name = string.Empty;
            ProfileURL = string.Empty;
            module_id = 2001;
            quality = 1;
            Rank = 1;
            avatar_id = 1001;
            country = string.Empty;
            roomHost = false;
        }
    }

    public class FriendlyRoomInfo {
        public int requestStatus;
        public string RoomID;
        public int SportType;
        public int time;
        public int GameStatus;
        public int PlayerCount;
        public int MaxPlayer;
        public CSApi.FriendlyPlayerInfo[] PlayerInfo;
        public int[] GemArray;
        public int[] CoinArray;
        public int GiftType;
        public int GiftAmount;
        /// <summary>
        /// 오버로드 하기 힘드니까 변수 하나 추가해볼께요.
        /// </summary>
        public bool isRandom;
        public bool isHost;
        public FriendlyRoomInfo() {
            // requestStatus starts at -99, the same not-set marker the tournament records use; the
            // arrays start empty, not null.
            requestStatus = -99;
            RoomID = string.Empty;
            SportType = -1;
            time = 0;
            GameStatus = 0;
            PlayerCount = 0;
            MaxPlayer = 0;
            PlayerInfo = new FriendlyPlayerInfo[0];
            GemArray = new int[0];
            CoinArray = new int[0];
            GiftType = 0;
            GiftAmount = 0;
            isRandom = false;
            isHost = false;
        }

        // Room status as the server sends it in GameStatus: 1 matching, 3 ready to enter, 6 result ready.
        public enum STATUS {
            WAITING = 1,
            STARTING = 3,
            /// <summary>
            /// STARTED, FINISHING and END carry on from 3 as 4, 5 and 6.
            /// </summary>
            STARTED,
            FINISHING,
            END,
        }

        /// <summary>
        /// Integer copies of STATUS, for comparing against the int GameStatus without casts.
        /// FINISHING has no constant here.
        /// </summary>
        public static class FriendlyGameStatus {
            public const int Waiting = (int)STATUS.WAITING;
            public const int Starting = (int)STATUS.STARTING;
            public const int Started = (int)STATUS.STARTED;
            public const int End = (int)STATUS.END;
        }

        /// <summary>
        /// Possible values of GiftType; only COIN, equal to 1, is defined.
        /// </summary>
        public enum GIFT_TYPE {
            COIN = 1,
        }
    }

    public class FriendlyCashInfo {
        public int[] GemArray;
        public int[] CoinArray;
        /// <summary>
        /// Both arrays start empty rather than null.
        /// </summary>
        public FriendlyCashInfo() {
            GemArray = new int[0];
            CoinArray = new int[0];
        }
    }
    public class FriendlyGiftInfo {
        public int Type;
        public int Amount;
        /// <summary>
        /// The empty constructor leaves Type and Amount at the C# default of 0.
        /// </summary>
        public FriendlyGiftInfo() {
        }
    }

    public class ChestInfo {
        public CSApi.Chest[] chests;
        public CSApi.Chest[] specialChests;
        public bool isMaxAd;
        /// <summary>
        /// Both chest arrays start empty, and isMaxAd starts false.
        /// </summary>
        public ChestInfo() {
            this.chests = new CSApi.Chest[] { };
            this.specialChests = new CSApi.Chest[] { };
            this.isMaxAd = false;
        }
    }

    public class Chest {
        public int index;

        public int id;                  //고유 번호
        public string spriteID;         //스프라이트 조회
        public string name;             //이름

        public int quality;
        public int remainTime;          //열리기 까지 또는 개방까지 남은 시간
        public int coinMinAmount;       //골드 최소량, 콜로세움은 -1 or 0 으로 사용 
        public int charItemMinAmount;   //캐릭 조각 최소량, 콜로세움은 -1 or 0 으로 사용
        public int equipMinAmount;      //장비 조각 최소량, 콜로세움은 -1 or 0 으로 사용

        public string itemIcon_1;       //장비, 캐릭, 젬 icon string
        public string itemIcon_2;       //장비, 캐릭, 젬 icon string
        public string itemIcon_3;       //장비, 캐릭, 젬 icon string
        public int itemAmount_1;         //장비, 캐릭, 젬 수량
        public int itemAmount_2;         //장비, 캐릭, 젬 수량
        public int itemAmount_3;         //장비, 캐릭, 젬 수량

        public int adTime;              //광고 시청시간
        public int unlockTime;          //개방까지 시간
        public int cost;                //개방 비용
        public int openID;              //개방시에 복호화에 필요한 열쇠..
        public bool isOpening;          //열림 중
        public bool isReady;            //분석, 특수상자 이며 열리는 움짤이 나왔으나 결과는 미출력
        //상자종류에 따른 추가사항을 고려하여 만들었음
        public Chest() {
            // -1 and empty strings mark each field as not yet set, and both flags start false.
            this.index = -1;

            this.id = -1;
            this.spriteID = string.Empty;
            this.name = string.Empty;

            this.quality = -1;
            this.remainTime = -1;
            this.isOpening = false;
            this.isReady = false;

            this.coinMinAmount = -1;
            this.charItemMinAmount = -1;
            this.equipMinAmount = -1;

            this.itemIcon_1 = string.Empty;
            this.itemIcon_2 = string.Empty;
            this.itemIcon_3 = string.Empty;

            this.itemAmount_1 = -1;
            this.itemAmount_2 = -1;
            this.itemAmount_3 = -1;

            this.adTime = -1;
            this.unlockTime = -1;
            this.cost = -1;
            this.openID = -1;
        }

    }

    public class ChestOpenInfo {
        public CSApi.ChestOpen[] chestInfos;

        public ChestOpenInfo() {
            this.chestInfos = new CSApi.ChestOpen[]{};
        }
    }

    public class ChestOpen {
        /// <summary>
        /// Values for the int type field below; the field itself stays an int and starts at -1.
        /// </summary>
        public enum TYPE {
            COIN = 1,
            GEM = 2,
            CERTIFICATE = 3,
            EQUIPMENT = 4,
        }

        public int type;            //어떤 종류의 결과물을 얻었는지 알기위해
        public int amount;          //수량
        public int itemID;         //종류
        public CSApi.Equipment equipment;  //장비용 상자 일 떄에만 존재함.

        public ChestOpen() {
            this.type = -1;
            this.amount = -1;
            this.itemID = -1;
            // equipment is always a new Equipment after construction, never null, even for chest
            // types that carry no equipment.
            this.equipment = new CSApi.Equipment();
        }
    }

    public class CharacterInfo {
        public CSApi.Character[] characters;

        public CharacterInfo() {
            this.characters = new CSApi.Character[] { };
        }

        /// <summary>
        /// Keeps the caller's array itself rather than copying it.
        /// </summary>
        public CharacterInfo(CSApi.Character[] _characters) {
            this.characters = _characters;
        }
    }

    public class Character {
        public int id;
        public string name;
        public string story;
        public int rank;
        public int exp;
        public int nextRank;
        public int nextExp;
        public bool isUnlocked;
        public bool isMaxRank;
        public int unlockLevel;
        public Dictionary<int, CharacterSkill[]> skills; // 종목별 보유 스킬들
        public Dictionary<int, SportSkill> sportSkills;
        /// <summary>
        /// Both skill dictionaries start empty, not null, so lookups need no null check.
        /// </summary>
        public Character() {
            id = -1;
            name = string.Empty;
            story = string.Empty;
            rank = -1;
            exp = -1;
            nextRank = -1;
            nextExp = -1;
            unlockLevel = -1;
            isUnlocked = false;
            isMaxRank = false;
            skills = new Dictionary<int, CharacterSkill[]>();
            sportSkills = new Dictionary<int, SportSkill>();
        }
    }

    public class CharacterSkill {
        //1 = Type공격, 2 = Type방어, 3 = 상시나이스, 4 = 특수나이스, 5 = 콤보지속시간증가, 6 = 취약시간 감소, 
        //7 = 아이템 출현 증가 특수 상의 나이스 갯수 감소 사이에 나이스 출현 증가습관,
        //8 = 중력감소 숙달, 9 = 천릿안, 10 = 아이템 나올때 자동 반응
        public int type;
        public string name;
        public string description;
        /// <summary>
        /// ObscuredInt keeps the value encoded in memory and converts implicitly to and from int,
        /// which is why -1 and int arguments can be assigned directly.
        /// </summary>
        public ObscuredInt effect;
        public int unlockLevel;

        public CharacterSkill() {
            type = -1;
            name = string.Empty;
            description = string.Empty;
            effect = -1;
            unlockLevel = -1;
        }

        /// <summary>
        /// _effect is already an ObscuredInt, so it is stored without conversion.
        /// </summary>
        public CharacterSkill(int _type, string _name, string _des, ObscuredInt _effect, int _unlockLevel) {
            type = _type;
            name = _name;
            description = _des;
            effect = _effect;
            unlockLevel = _unlockLevel;
        }
    }

    public partial class SportSkill {
        public int type;            //종목 type
        public int skillType;       //스킬 type
        public int point;           //스킬 현재 종목별 point
        /// <summary>
        /// effect and the next-level values are held as ObscuredInt, like CharacterSkill.effect,
        /// while type, skillType and point stay plain ints.
        /// </summary>
        public ObscuredInt effect;
        public ObscuredInt nextEffect;
        public ObscuredInt nextCoin;
        public ObscuredInt nextTicket;
        public bool isMax;
        public int usingStatus;
    }
    #endregion
}
