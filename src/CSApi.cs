/*
 * A singleton client that turns each game action into a dictionary of short wire keys and passes
 * it, tagged with an ApiType, to Request along with a response callback. The constructor points
 * the client at the start host, which also hands the two cash-purchase step URLs to InAppManager,
 * and then calls RegisterApis. Most calls read the session token and user ID from AccountManager
 * when they are invoked, while the version checks and the login calls send their own values.
 * StopAll drops the pending queue. ReceiveGift differs from the rest: it stores the caller's
 * callback through createListenPack and routes the server reply to OnReceiveGift.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BraveRix;
using GalnevexUtil;
using CheerySportsCommon;
using Random = UnityEngine.Random;

public partial class CSApi
{
    /// <summary>
    /// A bare host with no scheme, used as the starting base URL. The page names below are combined
    /// with whatever base is current, so SetBaseUrl can move them all to another host.
    /// </summary>
    private const string start_server_url = "lts2-lb.cyredex.com";

    /// <summary>
    /// This is the only endpoint written as a full address with a scheme. It does not depend on the
    /// base URL that SetBaseUrl stores.
    /// </summary>
    private const string url_VersionCheck = "http://lts2-lb.cyredex.com/VersionCheck.aspx";
    private const string default_language_code = "ko";
    /// <summary>
    /// From here on the names are relative page names, joined to m_baseUrl. url_CheckChar is set to
    /// the same page name as url_ChooseChar.
    /// </summary>
    private const string url_ResourceVersionCheck = "ResourceVersionCheck.aspx";
    private const string url_Login = "Login.aspx";
    private const string url_LoadFriendInfo = "FriendsInfo.aspx";
    private const string url_StartGame = "StartGame.aspx";
    private const string url_FinishGame = "FinishGame.aspx";
    private const string url_BuyFinalMatchItem = "BuyFinalMatchItem.aspx";
    private const string url_CharBuy = "BuyChar.aspx";
    private const string url_ChooseChar = "ChooseChar.aspx";
    private const string url_LevUpChar = "LevUpChar.aspx";
    private const string url_BuyEquip = "BuyEquip.aspx";
    private const string url_RepairEquip = "RepairEquip.aspx";
    private const string url_RestoreEquip = "RestoreEquip.aspx";
    private const string url_LevUpEquip = "LevUpEquip.aspx";
    private const string url_BuyConsumeItem = "BuyConsumeItem.aspx";
    private const string url_SendStamina = "SendStamina.aspx";
    private const string url_ReceiveStaminaOnOff = "ReceiveStaminaOnOff.aspx";
    private const string url_OpenProfileOnOff = "OpenProfileOnOff.aspx";
    private const string url_RecommendMercenary = "RecommendMercenary.aspx";
    private const string url_SummonMercenary = "SummonMercenary.aspx";
    private const string url_LeaveGame = "LeaveGame.aspx";
    private const string url_BuyStamina = "BuyStamina.aspx";
    private const string url_BuyGameMoney = "BuyGameMoney.aspx";
    private const string url_BuyMaxStamina = "BuyMaxStamina.aspx";
    private const string url_SendGift = "SendGift.aspx";
    private const string url_ReceiveGift = "ReceiveGift.aspx";
    private const string url_FriendsLastWBScore = "FriendsLastWBScore.aspx";
    private const string url_RecommendToFriend = "RecommendToFriend.aspx";
    private const string url_BoastToFriend = "BoastToFriend.aspx";
    private const string url_Profile = "Profile.aspx";
    private const string url_GainGameMoneySocialPet = "GainGameMoneySocialPet.aspx";
    private const string url_LevUpSocialPet = "LevUpSocialPet.aspx";
    private const string url_GiftPointBoxList = "GiftPointBoxList.aspx";
    private const string url_FriendEventRank = "FriendEventRank.aspx";
    private const string url_WritedReview = "WritedReview.aspx";
    private const string url_SelectGiftPointBox = "SelectGiftPointBox.aspx";
    private const string url_Giftboxlist = "GiftBoxList.aspx";
    private const string url_BuyRandBuff = "BuyRandBuff.aspx";
    private const string url_CheckReceiveStaminaOnOff = "CheckReceiveStaminaOnOff.aspx";
    private const string url_ReceiveChallengeOnOff = "ReceiveChallengeOnOff.aspx";
    private const string url_ChallengeList = "ChallengeList.aspx";
    private const string url_ReceiveChallengeList = "ReceiveChallengeList.aspx";
    private const string url_CheckSendChallenge = "CheckSendChallenge.aspx";
    private const string url_CheckReceiveChallengeOnOff = "CheckReceiveChallengeOnOff.aspx";
    private const string url_BuyGacha = "BuyGacha.aspx";
    private const string url_AdvanceReservation = "AdvanceReservation.aspx";
    private const string url_CheckRecommendToFriend = "CheckRecommendToFriend.aspx";
    private const string url_BuyCash_Step1 = "BuyCash_Step1.aspx";
    private const string url_BuyCash_Final = "BuyCash_Final.aspx";
    private const string url_LoginFacebook = "LoginFacebook.aspx";
    private const string url_ChooseSocialWallpaper = "ChooseSocialWallpaper.aspx";
    private const string url_GlobalRanking = "GlobalRanking.aspx";
    private const string url_GlobalRecord = "GlobalRecord.aspx";
    private const string url_SportRanking = "SportRanking.aspx";
    private const string url_ChooseCountry = "ChooseCountry.aspx";
    private const string url_CheckGiftRouletteOnOff = "CheckGiftRouletteOnOff.aspx";
    private const string url_RenewGiftRouletteReward = "RenewGiftRouletteReward.aspx";
    private const string url_GainGiftRouletteReward = "GainGiftRouletteReward.aspx";
    private const string url_TrainingProgress = "TrainingProgress.aspx";
    private const string url_ShopInfo = "ShopInfo.aspx";
    private const string url_BuyShopItem = "BuyShopItem.aspx";
    private const string url_Firebase = "Firebase.aspx";
    private const string url_BoastReward = "BoastReward.aspx";
    private const string url_TournamentStart = "TournamentStart.aspx";
    private const string url_TournamentGet = "TournamentGet.aspx";
    private const string url_TournamentCancel = "TournamentCancel.aspx";
    private const string url_TournamentFinish = "TournamentFinish.aspx";
    private const string url_FriendlyMatchStart = "FriendlyMatchStart.aspx";
    private const string url_FriendlyMatchJoin = "FriendlyMatchJoin.aspx";
    private const string url_FriendlyMatchSearch = "FriendlyMatchSearch.aspx";
    private const string url_FriendlyMatchGet = "FriendlyMatchGet.aspx";
    private const string url_FriendlyMatchInvite = "FriendlyMatchInvite.aspx";
    private const string url_FriendlyMatchCancel = "FriendlyMatchCancel.aspx";
    private const string url_FriendlyMatchGameStart = "FriendlyMatchGameStart.aspx";
    private const string url_FriendlyMatchFinish = "FriendlyMatchFinish.aspx";
    private const string url_GiftBoxInfo = "GiftBoxInfo.aspx";
    private const string url_GiftBoxStart = "GiftBoxStart.aspx";
    private const string url_GiftBoxOpen = "GiftBoxOpen.aspx";
    private const string url_GiftBoxTime = "GiftBoxTime.aspx";
    private const string url_AvatarInfo = "AvatarInfo.aspx";
    private const string url_AvatarSkill = "AvatarSkill.aspx";
    private const string url_AvatarSet = "AvatarSet.aspx";
    private const string url_EquipInfo = "EquipInfo.aspx";
    private const string url_EquipSell = "EquipSell.aspx";
    private const string url_RankingInfo = "RankingInfo.aspx";
    private const string url_BuyCashShopOrder = "BuyCashShopOrder.aspx";
    private const string url_BuyCashShopFinal = "BuyCashShopFinal.aspx";
    private const string url_MergeShopInfo = "MergeShopInfo.aspx";
    private const string url_BuyShopMerge = "BuyShopMerge.aspx";
    private const string url_GetChallengeInfo = "GetChallengeInfo.aspx";
    private const string url_GetChallengeBonus = "GetChallengeBonus.aspx";
    private const string url_Equiplock = "Equiplock.aspx";
    private const string url_MarqueeInfo = "MarqueeInfo.aspx";
    private const string url_GetLoginBonusUserLog = "GetLoginBonusUserLog.aspx";
    private const string url_GetLoginBonus = "GetLoginBonus.aspx";
    private const string url_TournamentGrade = "TournamentGrade.aspx";
    private const string url_AvatarConsumeInfo = "AvatarConsumeInfo.aspx";
    private const string url_ChooseEquip = "ChooseEquip.aspx";
    private const string url_Novice = "Novice.aspx";
    private const string url_NoviceInfo = "NoviceInfo.aspx";
    private const string url_BannerInfo = "BannerInfo.aspx";
    private const string url_CheckChar = "ChooseChar.aspx";
    private const string url_DailyTasksInfo = "DailyTasksInfo.aspx";
    private const string url_MissionGiveBonus = "MissionGiveBonus.aspx";
    private const string url_CallAdvertisement = "CallAdvertisement.aspx";
    private const string url_CallAdvertisementBonus = "CallAdvertisementBonus.aspx";
    private const string url_GetRoulette = "GetRoulette.aspx";
    private const string url_StartRoulette = "StartRoulette.aspx";
    private const string url_RouletteOrder = "RouletteOrder.aspx";
    private const string url_RouletteFinal = "RouletteFinal.aspx";
    private const string url_MonthCardInfo = "MonthCardInfo.aspx";

    /// <summary>
    /// Public, and nothing in this part of the class assigns it, so it stays null until other code
    /// sets it.
    /// </summary>
    public Dictionary<int, int> GetLevelNeedExpList;
    /// <summary>
    /// Static, so every CSApi object shares it, not only the singleton.
    /// </summary>
    public static string m_RoomInfo;

    /// <summary>
    /// These two have no initializer, unlike most cached fields here, so they are null until
    /// assigned.
    /// </summary>
    private FriendlyCashInfo mFriendlyCashInfo;
    private FriendlyRoomInfo mFriendlyRoomInfo;

    //보상 정보
    private UserBonusInfo mUserBonusInfo   = new UserBonusInfo();    

    private ReceiveMailInfo mReceiveMailInfo   = new ReceiveMailInfo(); //리스트가 있어서 **CS
    
    private InviteRewardInfo mInviteRewardInfo = new InviteRewardInfo();

    //미확인 우편
    private MailInfo mMailInfo = new MailInfo();//리스트 있음 **CS
    
    //잠시 후 대전 상대 조회 : 토너먼트 신청
    private StartTournamentInfo mStartTournamentInfo = new StartTournamentInfo();
    
    //토너먼트 상대 받기 정보
    private TournamentInfo mTournamentInfo = new TournamentInfo();
    
    //상자상점 화면 진입시
    private ChestInfo mChestInfo = new ChestInfo();
    
    //상자를 열었을 때
    private ChestOpenInfo mChestOpenInfo = new ChestOpenInfo();
    
    //상점화면일때
    private CharacterInfo mCharacterInfo = new CharacterInfo();
    
    //현재 보유량 정보
    private CurrentInfo mCurrentInfo = new CurrentInfo();

    //장비 목록 정보 **CS
    private EquipmentInfo mEquipmentInfo = new EquipmentInfo();

    //신규 장비 표시 갱신 값
    private int mNewEquipmentCount;

    /// <summary>
    /// Defaults to false, and mNewEquipmentCount above defaults to 0, until responses set them.
    /// </summary>
    private bool mShouldQueryShop;

    //전체 순위 정보
    private AllRankInfo mAllRankInfo = new AllRankInfo();
    
    //종목별 순위 정보
    private Dictionary<int, RankInfo> mSelfRankInfo = new Dictionary<int, RankInfo>();

    //상점 전체 정보
    private AllShopInfo mAllShopInfo = new AllShopInfo();

    private OrderInfo mOrderInfo = new OrderInfo();
    
    private PurchaseInfo mPurchaseInfo = new PurchaseInfo();

    //조합상점 정보
    private BuyShopMergeInfo mBuyShopMergeInfo = new BuyShopMergeInfo();

    //=======================================
    // 도전과제 정보
    //=======================================
    private ChallengeInfo mChallengeInfo = new ChallengeInfo();
    
    //도전과제 받기 정보
    private ChallengeBonus mChallengeBonus = new ChallengeBonus();
    
    //마퀴 정보 셋
    private Marquee mMarquee = new Marquee();

    //=======================================
    // 출석 보상 정보
    //=======================================
    //이벤트 정보 1월/8월 등 현재달의 총 출석일수
    private LoginRewardInfo mLoginRewardInfo = new LoginRewardInfo();
    
    //출석 보상 받기 12h
    private LoginBonus mLoginBonus = new LoginBonus();
    
    //대회 유저정보
    private TournamentGradeInfo mTournamentGradeInfo = new TournamentGradeInfo();
    
    //보유 보상
    private Dictionary<int, int> mCertificateInfo = new Dictionary<int, int>();
    
    //튜토리얼 리스트
    public List<int> TutorialList = new List<int>();
    
    //배너 리스트
    private BannerInfos mBannerInfos = new BannerInfos();
    
    //데일리 미션 정보
    private DailyTask mDailyTask = null;
    
    //광고 정보
    private ADInfo mADInfo = null;

    /// <summary>
    /// The roulette and month-card caches start as null. Readers must expect null before the first
    /// matching response arrives.
    /// </summary>
    private RouletteAllInfo mRouletteAllInfo;
    private RouletteTypeInfo mRouletteResult;
    private MonthCard mMonthCard;

    /// <summary>
    /// Keyed by int and holding ListenPack entries, which createListenPack builds for callers such
    /// as ReceiveGift.
    /// </summary>
    private Dictionary<int, ListenPack> listenPackPool;
    
    /// <summary>
    /// The constructor must run SetBaseUrl before RegisterApis, so that a base URL and the purchase
    /// URLs exist before any API is set up.
    /// </summary>
    public CSApi()
    {
        SetBaseUrl(start_server_url);
        RegisterApis();
    }

    private static CSApi m_instance;
    /// <summary>
    /// Created lazily on first access. Every later access returns the same object, and the static
    /// accessors below work on its fields.
    /// </summary>
    public static CSApi Instance { get { if (m_instance == null) m_instance = new CSApi(); return m_instance; } }
    
    /// <summary>
    /// One ApiInfo per ApiType. Request looks entries up here by the ApiType each API method passes
    /// in.
    /// </summary>
    private Dictionary<ApiType, ApiInfo> m_dictApiInfos = new Dictionary<ApiType, ApiInfo>();
    /// <summary>
    /// Requests wait here in order. StopAll empties this queue together with m_currentRequestInfo.
    /// </summary>
    private Queue<RequestInfo> m_qRequestInfos = new Queue<RequestInfo>();
    private RequestInfo m_currentRequestInfo;
    
    /// <summary>
    /// Set only through SetBaseUrl, starting with start_server_url from the constructor.
    /// </summary>
    private string m_baseUrl;

    /// <summary>
    /// Can be called again to switch servers. Each call stores the new base and sends InAppManager
    /// a fresh pair of purchase URLs.
    /// </summary>
    public void SetBaseUrl(string url)
    {
        // This is assigned before the purchase URLs are built on the next lines.
        m_baseUrl = url;

        var inApp = InAppManager.Instance;
        // url_BuyCash_Step1 and url_BuyCash_Final go to InAppManager in that order, as the first
        // and final purchase steps.
        inApp.SetURL(MakeURLFromBaseURL(url_BuyCash_Step1), MakeURLFromBaseURL(url_BuyCash_Final));
    }

    /// <summary>
    /// Forgets the current request and drops all queued ones. The queued requests' callbacks are
    /// not called from here.
    /// </summary>
    public void StopAll()
    {
        m_currentRequestInfo = null;
        m_qRequestInfos.Clear();
    }

    #region APIs
    /// <summary>
    /// This check and the resource check send no token or user ID, so they can run before a login.
    /// </summary>
    public void VersionCheck(int clientVersion, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("a61", clientVersion);
        // StoreType is cast to int, as every enum in these requests is, so the server gets a
        // number rather than an enum name.
        req.Add("StoreType", (int)StoreType);

        Request(ApiType.VersionCheck, req, responseCallback);
    }

    /// <summary>
    /// Same shape as VersionCheck, but it sends the resource version under its own key and uses the
    /// relative ResourceVersionCheck page.
    /// </summary>
    public void ResourceVersionCheck(int resourceVersion, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("a62", resourceVersion);
        req.Add("StoreType", (int)StoreType);

        Request(ApiType.ResourceVersionCheck, req, responseCallback);
    }

    /// <summary>
    /// The caller supplies the user ID and token directly because AccountManager may not hold them
    /// yet at login.
    /// </summary>
    public void Login(string uid, string name, string profileURL, string token, string language, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("UID", uid);
        req.Add("a67", name);
        req.Add("StoreType", (int)StoreType);
        req.Add("a02", language);
        req.Add("a66", profileURL);
        // Dictionary.Add throws on a repeated key, so each key appears only once in every request
        // builder here.
        req.Add("TOK", token);

        Request(ApiType.Login, req, responseCallback);
    }
    
    /// <summary>
    /// Reads the singleton's field even when called on another CSApi object.
    /// </summary>
    public UserBonusInfo GetUserBonusInfo()
    {
        return Instance.mUserBonusInfo;
    }
 
    /// <summary>
    /// Replaces the singleton's cached bonus info with the caller's object. The object is stored,
    /// not copied, so later changes to it show here.
    /// </summary>
    public void SetUserBonusInfo(UserBonusInfo info)
    {    
        Instance.mUserBonusInfo = info;
    }
   
    /// <summary>
    /// The token is an int here, not a string as in Login. Unlike Login, no StoreType or language
    /// is sent, but an app ID and a separate social ID are.
    /// </summary>
    public void LoginFacebook(string uid, string name, string profileURL, int token, string appID, string fbID, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", token);
        req.Add("AppID", appID);
        req.Add("UID", uid);
        req.Add("a54", fbID);
        req.Add("a67", name);
        req.Add("a66", profileURL);

        Request(ApiType.LoginFacebook, req, responseCallback);
    }

    /// <summary>
    /// Like LoginFacebook, the user ID and int token come from the caller, not from AccountManager.
    /// </summary>
    public void ChooseSocialWallpaper(string uid, int token, CommonDefine.Game game, int CharId, eSocialWallpaperType type, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", token);
        req.Add("UID", uid);
        req.Add("a34", (int)type);
        req.Add("a39", (int)game);
        req.Add("a40", CharId);

        Request(ApiType.ChooseSocialWallpaper, req, responseCallback);
    }

    /// <summary>
    /// Passing a null array throws from the List constructor before any request is queued.
    /// </summary>
    public void LoadFriendInfo(string[] friendUIDs, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        var friendArray = new List<string>(friendUIDs);
        // An empty friend list leaves out the x01 key entirely rather than sending an empty list.
        if (friendArray.Count > 0)
        {
            req.Add("x01", friendArray);
        }

        Request(ApiType.LoadFriendInfo, req, responseCallback);
    }

    /// <summary>
    /// itemArray must not be null, because its Length is read. An empty array leaves out x08.
    /// </summary>
    public void StartGame(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague, string[] itemArray, int charID, int equipUID, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a39", (int)game);
        req.Add("b83", (int)sportLeague);
        req.Add("c22", charID);
        req.Add("EquipUID", equipUID);
        if (itemArray.Length > 0)
        {
            // The items go out as the string array itself, while friend IDs elsewhere are wrapped
            // in a List<string>.
            req.Add("x08", itemArray);
        }

        Request(ApiType.StartGame, req, responseCallback);
    }

    /// <summary>
    /// Records the end of a normal game. gameToken goes under b33 and ties this call to the game
    /// the server started.
    /// </summary>
    public void FinishGame(int gameToken, CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague, int score, int addExp, int gameMoney, string[] friendUIDs, bool isUsedFriendMercenary, string mercenaryUID, int eventItemOffset, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("b33", gameToken);
        req.Add("a39", (int)game);
        req.Add("b83", (int)sportLeague);
        req.Add("a13", score);
        req.Add("a04", addExp);
        req.Add("a09", gameMoney);
        // The mercenary flag and UID are always sent, even when no friend mercenary was used.
        req.Add("v06", isUsedFriendMercenary);
        req.Add("b36", mercenaryUID);
        req.Add("b70", eventItemOffset);
        // The score is sent twice, under a13 and under Score, and both carry the same value.
        req.Add("Score", score);
        // As in LoadFriendInfo, a null friendUIDs throws, and an empty one omits x01.
        var friendArray = new List<string>(friendUIDs);
        if (friendArray.Count > 0)
        {
            req.Add("x01", friendArray);
        }

        Request(ApiType.FinishGame, req, responseCallback);
    }

    /// <summary>
    /// This uses the same ApiType.FinishGame endpoint as FinishGame but sends no b83 league key.
    /// Challenge keys are added according to challengeType.
    /// </summary>
    public void FinishGameChallenge(int gameToken, CommonDefine.Game game, int score, int addExp, int gameMoney, string[] friendUIDs, bool isUsedFriendMercenary, string mercenaryUID, int eventItemOffset, CommonDefine.ChallengeType challengeType, int challengeId, string challengeTargetUID, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("b33", gameToken);
        req.Add("a39", (int)game);
        req.Add("a13", score);
        req.Add("a04", addExp);
        req.Add("a09", gameMoney);
        req.Add("v06", isUsedFriendMercenary);
        req.Add("b36", mercenaryUID);
        req.Add("b70", eventItemOffset);
        req.Add("Score", score);
        // New and repeated challenges send only the type and the target UID. For example,
        // ReChallenge against a target UID adds b62 and b63, and no challenge ID.
        if (challengeType == CommonDefine.ChallengeType.NewChallenge || challengeType == CommonDefine.ChallengeType.ReChallenge)
        {
            req.Add("b62", (int)challengeType);
            req.Add("b63", challengeTargetUID);
        }       
        else if (challengeType == CommonDefine.ChallengeType.Accept)
        {
            // Accepting a challenge also sends challengeId under b65, along with the target.
            req.Add("b62", (int)challengeType);
            req.Add("b65", challengeId);
            req.Add("b63", challengeTargetUID);
        }
        else if(challengeType == CommonDefine.ChallengeType.Mission)
        {
            // A mission sends challengeId under b74 instead of b65 and sends no target UID. Any
            // other challengeType adds none of these keys.
            req.Add("b62", (int)challengeType);
            req.Add("b74", challengeId);
        }        

        Request(ApiType.FinishGame, req, responseCallback);
    }

    /// <summary>
    /// The cost type is sent as an int under a78.
    /// </summary>
    public void BuyFinalMatchItem(CommonDefine.CostType costType, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a78", (int)costType);

        Request(ApiType.BuyFinalMatchItem, req, responseCallback);
    }

    /// <summary>
    /// BuyChar, BuyEquip and BuyConsumeItem all send the condition-check type under the same a81
    /// key, next to an ID key that differs for each.
    /// </summary>
    public void BuyChar(int characterID, eConditionCheckType conditionType, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a40", characterID);
        req.Add("a81", (int)conditionType);

        Request(ApiType.BuyChar, req, responseCallback);
    }

    /// <summary>
    /// ChooseChar and LevUpChar send the same fields. Only the ApiType, and so the endpoint,
    /// differs.
    /// </summary>
    public void ChooseChar(int characterID, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a40", characterID);

        Request(ApiType.ChooseChar, req, responseCallback);
    }

    public void LevUpChar(int characterID, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a40", characterID);

        Request(ApiType.LevUpChar, req, responseCallback);
    }

    /// <summary>
    /// Equipment calls share the a49 key for the equipment ID.
    /// </summary>
    public void BuyEquip(int equipID, eConditionCheckType conditionType, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a49", equipID);
        req.Add("a81", (int)conditionType);

        Request(ApiType.BuyEquip, req, responseCallback);
    }

    public void ChooseEquip(int equipID, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a49", equipID);

        Request(ApiType.ChooseEquip, req, responseCallback);
    }

    public void RepairEquip(int equipID, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a49", equipID);

        Request(ApiType.RepairEquip, req, responseCallback);
    }

    public void RestoreEquip(ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.RestoreEquip, req, responseCallback);
    }

    /// <summary>
    /// The two bool options are sent as they are under v01 and v02, and false is sent too, not left
    /// out.
    /// </summary>
    public void LevUpEquip(int equipID, bool checkPreventLevDown, bool checkAssistLevUp, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a49", equipID);
        req.Add("v01", checkPreventLevDown);
        req.Add("v02", checkAssistLevUp);

        Request(ApiType.LevUpEquip, req, responseCallback);
    }

    /// <summary>
    /// The consume-item enum value is cast to int and sent as the item ID under a79.
    /// </summary>
    public void BuyConsumeItem(ConsumeItemManager.ConsumeItemType storeConsumeItemID, eConditionCheckType conditionType, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a79", (int)storeConsumeItemID);
        req.Add("a81", (int)conditionType);

        Request(ApiType.BuyConsumeItem, req, responseCallback);
    }

    public void SendStamina(string ToUID, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a70", ToUID);

        Request(ApiType.SendStamina, req, responseCallback);
    }

    public void ReceiveStaminaOnOff(bool isReceiveStamina, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("v04", isReceiveStamina);

        Request(ApiType.ReceiveStaminaOnOff, req, responseCallback);
    }

    public void OpenProfileOnOff(bool isOepnProfile, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("v05", isOepnProfile);

        Request(ApiType.OpenProfileOnOff, req, responseCallback);
    }

    /// <summary>
    /// Only the game is sent. Unlike the other calls in this block, no token or user ID is
    /// attached.
    /// </summary>
    public void RecommendMercenary(CommonDefine.Game game, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("a39", (int)game);

        Request(ApiType.RecommendMercenary, req, responseCallback);
    }

    /// <summary>
    /// This sends the supporter's character and equipment along with their levels, so the server
    /// gets the values the client holds for that supporter.
    /// </summary>
    public void SummonMercenary(CommonDefine.Game game, CommonDefine.SupporterType supporterType, string supporterUID, int charID, int charLevel, int equipID, int equipLevel, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a39", (int)game);
        req.Add("a98", (int)supporterType);
        req.Add("a97", supporterUID);
        req.Add("a40", charID);
        req.Add("b02", charLevel);
        req.Add("a49", equipID);
        req.Add("b03", equipLevel);

        Request(ApiType.SummonMercenary, req, responseCallback);
    }

    /// <summary>
    /// LeaveGame, BuyMaxStamina and RestoreEquip send only the session credentials.
    /// </summary>
    public void LeaveGame(ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.LeaveGame, req, responseCallback);
    }

    /// <summary>
    /// BuyStamina and BuyGameMoney send a product ID string under ProductID and differ only by
    /// ApiType.
    /// </summary>
    public void BuyStamina(string productId, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("ProductID", productId);

        Request(ApiType.BuyStamina, req, responseCallback);
    }

    public void BuyGameMoney(string productId, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("ProductID", productId);

        Request(ApiType.BuyGameMoney, req, responseCallback);
    }

    public void BuyMaxStamina(ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);

        Request(ApiType.BuyMaxStamina, req, responseCallback);
    }

    /// <summary>
    /// Same fields as SendStamina, with the target's UID under a70.
    /// </summary>
    public void SendGift(string ToUID, ResponseCallback responseCallback)
    {
        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a70", ToUID);

        Request(ApiType.SendGift, req, responseCallback);
    }

    /// <summary>
    /// This takes an OnCallback and optional userData instead of a ResponseCallback, so the caller
    /// never gets the raw response directly.
    /// </summary>
    public void ReceiveGift(int giftId, OnCallback callback, object userData = null)
    {
        // The caller's callback and userData are stored through createListenPack before the
        // request is queued.
        Instance.createListenPack(callback, ApiType.ReceiveGift, userData);

        var req = new Dictionary<string, object>();
        req.Add("TOK", AccountManager.Instance.TOKEN);
        req.Add("UID", AccountManager.Instance.UID);
        req.Add("a53", giftId);

        // The reply goes to OnReceiveGift rather than to the caller.
        Request(ApiType.ReceiveGift, req, OnReceiveGift);
    }
    #endregion

    #region PopupReceiveGift

    /// <summary>
    /// Returns the cached mail info object itself, not a copy.
    /// </summary>
    public ReceiveMailInfo GetReceiveMailInfo()
    {
        return mReceiveMailInfo;
    }

    #endregion
}
