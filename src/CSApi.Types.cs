/*
 * Declares the nested types of the partial CSApi class: a record for each pending request, the
 * callback delegates, an enum naming the server calls, and plain data holders for response values.
 * A ListenPack removes its own entry from the shared CSApi.Instance.listenPackPool by packID
 * whenever it finishes. It passes the result to its callback only if the scene stored at creation
 * is still SceneManager's current scene. Many data classes start numeric fields at -1 and strings
 * at string.Empty, while others start at 0, so a value that was never set depends on the class.
 * Several values such as attack, price and skill effect are ObscuredInt, the anti-cheat library
 * type that keeps the raw number from sitting plainly in memory.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;
using SPORTSGAME.DAO;

using CheerySportsCommon;

public partial class CSApi
{
    /// <summary>
    /// Holds what is needed to finish one request: the pool key, the callback, the caller's data
    /// and the scene that was active at creation.
    /// </summary>
    private class ListenPack
    {
        /// <summary>
        /// Both callAction and callNoAction use this key to remove the entry from
        /// CSApi.Instance.listenPackPool, so it must equal the key the entry was stored under.
        /// </summary>
        public int packID;
        public OnCallback callback;
        public object userData;
        /// <summary>
        /// Compared with SceneManager.Instance.CurrentScene in callAction so that results arriving
        /// after a scene change are dropped.
        /// </summary>
        public SceneManager.Scene scene;

        /// <summary>
        /// Removes the entry first and then calls back, so the entry is gone even when the callback
        /// is skipped. The userData parameter hides the field of the same name, so the callback
        /// receives the argument passed in, not the stored field.
        /// </summary>
        public void callAction(bool isSuccess, object userData)
        {
            // If the pool is null, removal is skipped but the callback below can still run.
            if (CSApi.Instance.listenPackPool != null)
                CSApi.Instance.listenPackPool.Remove(packID);

            // Example: a pack created while scene A is current gets its answer after a switch to
            // scene B; the entry is removed and the callback is not invoked.
            if (callback != null && scene == SceneManager.Instance.CurrentScene)
                callback(isSuccess, userData);
        }

        /// <summary>
        /// Removes the entry without notifying anyone.
        /// </summary>
        public void callNoAction()
        {
            if (CSApi.Instance.listenPackPool != null)
                CSApi.Instance.listenPackPool.Remove(packID);
        }
    }

    /// <summary>
    /// Carries the raw outcome of a call: a success flag, a numeric error code and the response
    /// body as a string.
    /// </summary>
    public delegate void ResponseCallback(bool isSuccess, int errorCode, string responseData);
    /// <summary>
    /// The signature stored in ListenPack.callback and invoked by callAction.
    /// </summary>
    public delegate void OnCallback(bool isSuccess, object userData);

    /// <summary>
    /// No member has an explicit value, so each one's integer is its position: VersionCheck is 0,
    /// ResourceVersionCheck 1 and Login 2. Inserting a member anywhere but the end shifts the value
    /// of every member after it.
    /// </summary>
    private enum ApiType
    {
        VersionCheck,
        ResourceVersionCheck,
        Login,
        LoadFriendInfo,
        StartGame,
        FinishGame,
        BuyFinalMatchItem,
        BuyChar,
        ChooseChar,
        LevUpChar,
        BuyEquip,
        RepairEquip,
        RestoreEquip,
        LevUpEquip,
        BuyConsumeItem,
        SendStamina,
        ReceiveStaminaOnOff,
        OpenProfileOnOff,
        RecommendMercenary,
        SummonMercenary,
        BuyStamina,
        BuyGameMoney,
        BuyMaxStamina,
        SendGift,
        ReceiveGift,
        FriendsLastWBScore,
        RecommendToFriend,
        BoastToFriend,
        Profile,
        GainGameMoneySocialPet,
        LevUpSocialPet,
        GiftPointBoxList,
        SelectGiftPointBox,
        LeaveGame,
        WritedReview,
        FriendEventRank,
        GiftBoxList,
        BuyRandBuff,
        CheckReceiveStaminaOnOff,
        ReceiveChallengeOnOff,
        ChallengeList,
        ReceiveChallengeList,
        CheckSendChallenge,
        CheckReceiveChallengeOnOff,
        CheckRecommendToFriend,
        BuyGacha,
        AdvanceReservation,
        LoginFacebook,
        ChooseSocialWallpaper,
        GlobalRanking,
        GlobalRecord,
        SportRanking,
        ChooseCountry,
        CheckGiftRouletteOnOff,
        RenewGiftRouletteReward,
        GainGiftRouletteReward,
        TrainingProgress,
        ShopInfo,
        BuyShopItem,
        Firebase,
        BoastReward,
        TournamentStart,
        TournamentGet,
        TournamentCancel,
        TournamentFinish,
        FriendlyMatchStart,
        FriendlyMatchSearch,
        FriendlyMatchJoin,
        FriendlyMatchGet,
        FriendlyMatchInvite,
        FriendlyMatchCancel,
        FriendlyMatchGameStart,
        FriendlyMatchFinish,
        GiftBoxInfo,
        GiftBoxStart,
        GiftBoxOpen,
        GiftBoxTime,
        AvatarInfo,
        AvatarSkill,
        AvatarSet,
        EquipInfo,
        EquipSell,
        RankingInfo,
        BuyCashShopOrder,
        BuyCashShopFinal,
        MergeShopInfo,
        BuyShopMerge,
        GetChallengeInfo,
        GetChallengeBonus,
        Equiplock,
        MarqueeInfo,
        GetLoginBonusUserLog,
        GetLoginBonus,
        TournamentGrade,
        AvatarConsumeInfo,
        ChooseEquip,
        Novice,
        NoviceInfo,
        BannerInfo,
        CheckChar,
        DailyTasksInfo,
        MissionGiveBonus,
        CallAdvertisement,
        CallAdvertisementBonus,
        GetRoulette,
        StartRoulette,
        RouletteOrder,
        RouletteFinal,
        MonthCardInfo
    }

    public partial class SportSkill
    {
        /// <summary>
        /// Copies each argument into the field of the same name. Effect, next effect and the next
        /// coin and ticket costs stay ObscuredInt rather than being turned into plain ints.
        /// </summary>
        public SportSkill(int _type, int _skillType, int _point, ObscuredInt _effect, ObscuredInt _nextEffect, ObscuredInt _nextCoin, ObscuredInt _nextTicket, bool _isMax, int _usingStatus)
        {
            this.type = _type;
            this.skillType = _skillType;
            this.point = _point;
            this.effect = _effect;
            this.nextEffect = _nextEffect;
            this.nextCoin = _nextCoin;
            this.nextTicket = _nextTicket;
            this.isMax = _isMax;
            this.usingStatus = _usingStatus;
        }
    }

    /// <summary>
    /// Pairs the last used equipment and character with int-keyed maps of current equipment and
    /// characters. The references start null, so callers must check them before use.
    /// </summary>
    public class CurrentInfo
    {
        public Equipment lastUsedEquip = null;
        public Character lastUsedChar = null;
        public Dictionary<int, Equipment> currentEquip = new Dictionary<int, Equipment>();
        public Dictionary<int, Character> currentChar = new Dictionary<int, Character>();
    }

    public class EquipmentInfo
    {
        /// <summary>
        /// Each int key maps to a list, so one key can hold several Equipment entries.
        /// </summary>
        public Dictionary<int, List<Equipment>> equipments = new Dictionary<int, List<Equipment>>();
    }

    /// <summary>
    /// Fields start at -1 and flags at false until filled.
    /// </summary>
    public class Equipment
    {
        public int uid = -1;
        public int id = -1;
        public int sportType = -1;
        public ObscuredInt quality = -1;
        public ObscuredInt baseScore = -1;
        public ObscuredInt minAttack = -1;
        public ObscuredInt maxAttack = -1;
        public int spriteID = -1;
        public ObscuredInt price = -1;
        public int obtainedTime = -1;
        public int equipStatus = -1;
        public bool isLocked = false;
        public bool isNew = false;
        /// <summary>
        /// Starts as an empty array, not null, so code can loop over skills on an unfilled
        /// Equipment.
        /// </summary>
        public EquipmentSkill[] skills = new EquipmentSkill[0];
    }

    public class EquipmentSkill
    {
        public int id;
        public ObscuredInt effect;

        /// <summary>
        /// Pairs a skill id with its effect value, which stays an ObscuredInt.
        /// </summary>
        public EquipmentSkill(int _id, ObscuredInt _effect)
        {
            this.id = _id;
            this.effect = _effect;
        }
    }

    public class AllRankInfo
    {
        public int rankLevel = -1;
        public int globalRankCount = -1;
        public int friendRankCount = -1;
        /// <summary>
        /// One RankInfo array per RankingType.
        /// </summary>
        public Dictionary<RankingType, RankInfo[]> rankInfo = new Dictionary<RankingType, RankInfo[]>();
        /// <summary>
        /// Two levels: a RankingType, then an int key, leading to a HofRankInfo that holds its own
        /// RankInfo arrays per RankingType.
        /// </summary>
        public Dictionary<RankingType, Dictionary<int, HofRankInfo>> hofRankInfo = new Dictionary<RankingType, Dictionary<int, HofRankInfo>>();
    }

    public class HofRankInfo
    {
        public int sportType = -1;
        public int count = -1;
        public Dictionary<RankingType, RankInfo[]> rankInfo = new Dictionary<RankingType, RankInfo[]>();
    }

    public class RankInfo
    {
        public int rank = -1;
        public string name = string.Empty;
        public string profileURL = string.Empty;
        public string country = string.Empty;
        public int score = -1;
        public int characterID = -1;
        public int equipmentID = -1;
        public int equipQuality = -1;
        public int equipSpriteID = -1;
        public int sportType = -1;
        public bool isSelf = false;
    }

    public class AllShopInfo
    {
        /// <summary>
        /// Groups Shop arrays under an int key. Offers are a separate flat array that starts empty.
        /// </summary>
        public Dictionary<int, Shop[]> shopInfos = new Dictionary<int, Shop[]>();
        public Offer[] offerInfos = new Offer[0];
    }

    public class Shop
    {
        public int shopID = -1;
        public int shopType = -1;
        public int shopIndex = -1;
        public string productID = string.Empty;
        public string iconID = string.Empty;
        public int itemType = -1;
        public int itemID = -1;
        public int giveAmount = -1;
        public int rank = -1;
        public int userLevel = -1;
        public int endTime = -1;
        public int payType = -1;
        public int payAmount = -1;
        /// <summary>
        /// Price is a string paired with a currency string. The int payAmount and payType describe
        /// a separate payment value.
        /// </summary>
        public string currency = string.Empty;
        public string price = string.Empty;
        public int sellAmount = -1;
        public int buyAmount = -1;
        /// <summary>
        /// shopName and shopDesc have no initializer, so they are null rather than string.Empty
        /// until set.
        /// </summary>
        public string shopName;
        public string shopDesc;

        /// <summary>
        /// Each Shop gets its own new Chest, so chest data is never shared between shops.
        /// </summary>
        public Chest chestInfo = new Chest();
    }

    public class Offer
    {
        public int id = -1;
        public int type = -1;
        public int gradeRate = -1;
        public int itemID = -1;
        public string iconID = string.Empty;
        public int giveAmount = -1;
        public int endTime = -1;
        public int payType = -1;
        public int payAmount = -1;
        /// <summary>
        /// Has no initializer, so it starts at 0, unlike the -1 of the fields around it.
        /// </summary>
        public int payAllAmount;
        public int sellAmount = -1;
        public int buyAmount = -1;

        public Chest chestInfo = new Chest();
    }

    public class OrderInfo
    {
        public string purchaseToken = string.Empty;
    }

    public class PurchaseInfo
    {
        public string purchaseToken = string.Empty;
        public int remainCash = -1;
        public int remainGameMoney = -1;
        public int itemID = -1;
        public int giveAmount = -1;
        public int giftType = -1;
        /// <summary>
        /// Starts at 0, not -1 like the other ints here.
        /// </summary>
        public int openid = 0;
    }

    public class BuyShopMergeInfo
    {
        public int type = -1;
        public int itemID = -1;
        public int certificateSingle = -1;
        public int certificateAll = -1;
    }

    public class ChallengeInfo
    {
        public string uid = string.Empty;
        public string name = string.Empty;
        public string country = string.Empty;
        public string profileURL = string.Empty;
        public int score = -1;
        public int charID = -1;
        public int equipID = -1;
        public int equipQuality = -1;
        public int equipSpriteID = -1;
    }

    public class ChallengeBonus
    {
        public int itemID = -1;
    }

    public class Marquee
    {
        public string[] marqueeInfos = new string[0];
    }

    public class LoginRewardInfo
    {
        /// <summary>
        /// A double starting at -1.0. canGetReward starts false and rewards starts as an empty
        /// array.
        /// </summary>
        public double remainTime = -1.0d;
        public bool canGetReward = false;
        public LoginReward[] rewards = new LoginReward[0];
    }

    public class LoginReward
    {
        public int day = -1;
        public bool isReceived = false;
        public int type = -1;
        public int itemID = -1;
        public int giveAmount = -1;
    }

    public class LoginBonus
    {
        public int type = -1;
        public int itemID = -1;
        public int giveAmount = -1;
        public int quality = -1;
        public int sportType = -1;
    }

    public class TournamentGradeInfo
    {
        public bool hasRankedUp = false;
        public int level = -1;
    }

    public class BannerInfos
    {
        public Banner[] bannerInfos = new Banner[0];
    }

    public class Banner
    {
        /// <summary>
        /// Start and end times are doubles starting at -1.0.
        /// </summary>
        public double startTime = -1.0d;
        public double endTime = -1.0d;
        public int id = -1;
        public int index = -1;
        public int type = -1;
        public string url = string.Empty;
    }

    /// <summary>
    /// Counts and bonus values start at 0. Tasks are kept in four separate lists, each starting
    /// empty.
    /// </summary>
    public class DailyTask
    {
        public int surplusSeconds = 0;
        public int completeCount = 0;
        public int totalCount = 0;
        public int bonusType = 0;
        public int bonusItem = 0;
        public int bonusAmount = 0;

        public List<Task> mTask = new List<Task>();
        public List<Task> mAchievement = new List<Task>();
        public List<Task> mActivity = new List<Task>();
        public List<Task> mRegular = new List<Task>();       
    }

    public class Task
    {
        public int missionID = -1;
        public int missionType = -1;
        public int MissionsportLeague = -1;
        public int sportType = -1;
        public int reach_Point = 0;
        public int complete_Point = 0;
        public int reward_Type = 0;
        public int reward_Item = 0;
        public int reward_Amount = 0;
        /// <summary>
        /// The only field with a real default: a sprite name used until the server supplies
        /// another.
        /// </summary>
        public string mission_SpriteID = "missionicon_1";
        public string mission_Name = string.Empty;
        public string mission_Desc = string.Empty;
        public int mission_Index = 0;
        /// <summary>
        /// An int flag, not a bool, starting at 0.
        /// </summary>
        public int isReceive = 0;
    }

    public class ADInfo
    {
        public int ADID = 0;
        public int ADType = 0;
        public string ADToken = string.Empty;
        public int CDTime = 0;
        public int BonusType = 0;
        public int ItemID = 0;
        public string BonusIcon = string.Empty;
        public int GiveAmount = 0;
        public string ADBonusName = string.Empty;
        public string ADBonusDesc = string.Empty;
        public int ADShow = 0;
        public int GetBonusCount = 0;
        public int TodayBonusCount = 0;
        public int EquipSpriteID = 0;
        public string EquipName = string.Empty;
        public int EquipQuality = 0;
        public int EquipSportsType = 0;
        public int GiftBoxID = 0;
        public string GiftBoxName = string.Empty;
        public int OpenID = 0;
    }

    public class RouletteAllInfo
    {
        /// <summary>
        /// Holds RouletteInfo entries, not RouletteTypeInfo; each entry carries its own
        /// RouletteTypeInfo list.
        /// </summary>
        public List<RouletteInfo> mRolettTypeInfo = new List<RouletteInfo>();
        public bool ShowRoulette = false;
    }

    public class RouletteTypeInfo
    {
        public int Type = 0;
        public int Item = 0;
        public string BonusIcon = string.Empty;
        public string ADBonusName = string.Empty;
        public int GiveAmount = 0;
        public int SpecialEffect = 0;
        public int Index = 0;
    }

    public class RouletteInfo
    {
        public int RouletteType = 0;
        public string ProductID = string.Empty;
        public int PayAmount_Game = 0;
        public int PayType = 0;
        public int AssignItem = 0;
        public int SellAmount = 0;
        /// <summary>
        /// The field has the same name as its element type, which C# allows. Inside RouletteInfo,
        /// the name refers to the field unless a type is expected.
        /// </summary>
        public List<RouletteTypeInfo> RouletteTypeInfo = new List<RouletteTypeInfo>();
    }

    /// <summary>
    /// Two reward slots, marked by the suffixes _1 and _2, each with a bonus type, an item and an
    /// amount. remainTime is a double starting at 0.
    /// </summary>
    public class MonthCard
    {
        public int bonusBox = 0;
        public int todayUsingBox = 0;
        public int bonusType_1 = 0;
        public int item_1 = 0;
        public int giveAmount_1 = 0;
        public int bonusType_2 = 0;
        public int item_2 = 0;
        public int giveAmount_2 = 0;
        public double remainTime = 0d;
        public bool isUsing = false;
    }
}
