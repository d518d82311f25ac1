/*
 * Holds the game's shared definitions: enums that number sports, grades, gifts, challenges, shop
 * and gacha items; a nested ContentsDefine whose tuning values are mostly copied from
 * CheerySportsCommon.ContentsDefine; Unity tag strings; gameplay constants, many served through
 * ObscuredFloat or ObscuredInt properties from the Anti-Cheat library; and a few small helpers.
 * Many enums use -1 for "none" and end with a Count member, so the members numbered 0 to Count-1
 * can index arrays such as the tables in SpriteNames. Members declared after Count, such as
 * Game.IceHockey, fall outside that range. The static field item_max_percent reads CSApi bonus
 * data while the class's statics are initialized, so CSApi.Instance must already be usable before
 * CommonDefine's static fields are first read.
 */
using System;
using System.IO;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class CommonDefine
{
    /// <summary>
    /// Numbered S=0, A=1, B=2, C=3, SS=4, with Count 5. SpriteNames.s_characterGrades follows this
    /// order entry by entry, so reordering these members changes which icon each grade shows.
    /// </summary>
    public enum CharGrade
    {
        None = -1,
        Grade_S,
        Grade_A,
        Grade_B,
        Grade_C,
        Grade_SS,
        Count,
    }

    public enum StoreType
    {
        Invalid = -1,
        Android = 0,
        IOS,
        Tstore,
        Count,
    }

    /// <summary>
    /// BasketBall through Curling are 0 to 15 and index s_sportname and the SpriteNames tables,
    /// which have sixteen entries each. All is 16 and Game_Count is 17. IceHockey (18) and Cricket
    /// (19) come after Game_Count, so loops bounded by Game_Count skip them, and array lookups with
    /// any value from All upward go past those tables.
    /// </summary>
    public enum Game
    {
        None = -1,
        BasketBall = 0,
        Bowling,
        ClayShooting,
        Dart,
        TableTennis,
        Baseball,
        Soccer,
        Hurdle,
        Figure,
        Boxing,
        Golf,
        AFootball,
        Tennis,
        Archery,
        SkiJump,
        Curling,
        All,
        Game_Count,
        IceHockey,
        Cricket,
    }

    public enum ItemType
    {
        None = -1,
        AddCoin = 0,
        AddScoreBonus,
        AddTimeLimit,
        AddFeverPoint,
        EventItem,
        AddSuperScoreBonus,
        /// <summary>
        /// type_count equals EventItem, which is 4, so it counts only AddCoin to AddFeverPoint.
        /// EventItem and AddSuperScoreBonus (5) lie at or past it.
        /// </summary>
        type_count = EventItem,
        /// <summary>
        /// Coin, COIN and ADDCOIN are aliases of AddCoin (0). Because the values are equal,
        /// ToString on any of them may print any of these names.
        /// </summary>
        Coin = AddCoin,
        COIN = AddCoin,
        ADDCOIN = AddCoin,
    }

    public enum DailyAttendanceRewardType
    {
        Invalid = -1,
        GameMoney = 0,
        ConsumeItem,
        Cash,
        Count,
    }

    /// <summary>
    /// The explicit numbers here differ from DailyAttendanceRewardType, where GameMoney is 0 and
    /// ConsumeItem is 1, so a value cannot be cast between the two enums unchanged.
    /// </summary>
    public enum SocialPetRewardType
    {
        None = -1,
        ConsumeItem = 0,
        GameMoney = 1,
        Cash = 2,
        Char = 3,
        Stamina = 4,
        Count,
    }

    public enum GameSportLeague
    {
        None = -1,
        Beginner = 0,
        Amateur,
        Pro,
        AllStar,
        Special,
        Tournament,
        Challenge,
        Friend,

        Count
    }

    public enum ChallengeState
    {
        None = -1,
        ChallengeIng = 0,
        ChallengeEnd,
        Count,
        /// <summary>
        /// ChallengeIdle is 255, well past Count (2), so it is not covered by Count-bounded loops.
        /// ChallengeProgress is only another name for ChallengeIng (0).
        /// </summary>
        ChallengeIdle = 0xFF,
        ChallengeProgress = ChallengeIng,
    }

    public enum ChallengeType
    {
        None = -1,
        Normal = 0,
        NewChallenge,
        ReChallenge,
        Accept,
        Mission,
        Count
    }
    public enum ChallengeResult
    {
        None = -1,
        Draw = 0,
        Win,
        Lose,
        Count
    }
    public enum ChallengeMissionState
    {
        None = -1,
        Ing = 0,
        Completed = 1,
        End = 2,
        Count,
        /// <summary>
        /// NotCompleted is an alias of Ing (0), so a mission still in progress and one not
        /// completed share one value.
        /// </summary>
        NotCompleted = Ing,
    }

    public enum ChallengeMissionGrade
    {
        None = -1,
        MissionGrade_1, // 높은 목표
        MissionGrade_2, // 보통
        MissionGrade_3, // 낮은
        Count
    }

    /// <summary>
    /// The fields are static and writable. Only the first six are set by literals here; the rest
    /// are copied from CheerySportsCommon.ContentsDefine once, when this class's statics are
    /// initialized, so a later assignment on either side is not mirrored on the other.
    /// </summary>
    public class ContentsDefine
    {
        public static int i32GiftBoxMaxCnt = 50;
        /// <summary>
        /// 4320 matches the three days in its comment only when counted in minutes (3 × 24 × 60).
        /// </summary>
        public static int i32GiftDeleteTime = 4320;     // 3days (무료/돈비싼선물이 모두 삭제되는 시간. 이후 돈싼선물이 작동.)
        public static string strGMFromUID = "text_pnixgames";

        public static int btUserMaxLev = 99;

        public static int btBonusBuffGradeMin = 0;
        public static int btBonusBuffGradeMax = 5;

        public static int i32GiftPoint_Recommend = CheerySportsCommon.ContentsDefine.i32GiftPoint_Recommend;
        public static int i32GiftPoint_Boast = CheerySportsCommon.ContentsDefine.i32GiftPoint_Boast;
        public static int i32GiftPoint_SendStamina = CheerySportsCommon.ContentsDefine.i32GiftPoint_SendStamina;
        public static int i32GiftPoint_EashSportsPlay = CheerySportsCommon.ContentsDefine.i32GiftPoint_EashSportsPlay;

        public static int btDailyLimitCnt_Recommend = CheerySportsCommon.ContentsDefine.btDailyLimitCnt_Recommend;
        public static int btDailyLimitCnt_Boast = CheerySportsCommon.ContentsDefine.btDailyLimitCnt_Boast;
        public static int btDailyLimitCnt_SendStamina = CheerySportsCommon.ContentsDefine.btDailyLimitCnt_SendStamina;
        public static int btDailyLimitCnt_EashSportsPlay = CheerySportsCommon.ContentsDefine.btDailyLimitCnt_EashSportsPlay;

        public static int i32GainSaveGameMoneyMax = CheerySportsCommon.ContentsDefine.i32GainSaveGameMoneyMax;

        public static int i32SocialPetExp_Recommend = CheerySportsCommon.ContentsDefine.i32SocialPetExp_Recommend;
        public static int i32SocialPetExp_Boast = CheerySportsCommon.ContentsDefine.i32SocialPetExp_Boast;
        public static int i32SocialPetExp_SendStamina = CheerySportsCommon.ContentsDefine.i32SocialPetExp_SendStamina;

        public static int i32SpendGiftPointForReward = CheerySportsCommon.ContentsDefine.i32SpendGiftPointForReward;
        public static int i32SelectGiftPointBoxMaxCnt = CheerySportsCommon.ContentsDefine.i32SelectGiftPointBoxMaxCnt;
        public static int i32SummonMercenaryPoint = CheerySportsCommon.ContentsDefine.i32SummonMercenaryPoint;
        public static int i32MercenaryCoolTime = CheerySportsCommon.ContentsDefine.i32MercenaryCoolTime;
        public static int i32StaminaRecoverySec = CheerySportsCommon.ContentsDefine.i32StaminaRecoverySec;
        public static int i32SendStaminaDelayTime = CheerySportsCommon.ContentsDefine.i32SendStaminaDelayTime;
        public static int i16DefaultStaminaCnt = CheerySportsCommon.ContentsDefine.i16DefaultStaminaCnt;
        public static int i16MaxStaminaCnt = CheerySportsCommon.ContentsDefine.i16MaxStaminaCnt;
        public static int i32CashShop_IncrementMaxStaminaCashCost = CheerySportsCommon.ContentsDefine.i32CashShop_IncrementMaxStaminaCashCost;

        public static int btBuyChar_DefaultLev = CheerySportsCommon.ContentsDefine.btBuyChar_DefaultLev;
        public static int btBuyEquip_DefaultLev = CheerySportsCommon.ContentsDefine.btBuyEquip_DefaultLev;

        public static int i32EquipDurabilityMax = CheerySportsCommon.ContentsDefine.i32EquipDurabilityMax;
        public static int i32EquipRepairGameMoney = CheerySportsCommon.ContentsDefine.i32EquipRepairGameMoney;

        public static int btDailyLimitCnt_SendGift = CheerySportsCommon.ContentsDefine.btDailyLimitCnt_SendGift;
        /// <summary>
        /// These casts read shared integers as this file's GiftItemID and CostType, so the shared
        /// numbering must match these enums. A number with no member stays as that raw value
        /// instead of failing.
        /// </summary>
        public static GiftItemID sendGiftItemID = (GiftItemID)CheerySportsCommon.ContentsDefine.sendGiftItemID;
        public static int i32SendGiftItemCnt_My = CheerySportsCommon.ContentsDefine.i32SendGiftItemCnt_My;
        public static int i32SendGiftItemCnt_Friend = CheerySportsCommon.ContentsDefine.i32SendGiftItemCnt_Friend;
        public static int i32SendGiftItemCnt_DormantUser = CheerySportsCommon.ContentsDefine.i32SendGiftItemCnt_DormantUser;

        public static int i32RecommendDefaultStaminaCnt = CheerySportsCommon.ContentsDefine.i32RecommendDefaultStaminaCnt;
        public static int i32RecommendBonusStaminaCnt = CheerySportsCommon.ContentsDefine.i32RecommendBonusStaminaCnt;
        public static int i32RecommendBonusFriendCnt = CheerySportsCommon.ContentsDefine.i32RecommendBonusFriendCnt;


        public static int i32FinalMatchItemGameMoney = CheerySportsCommon.ContentsDefine.i32FinalMatchItemGameMoney;
        public static int i32FinalMatchItemCash = CheerySportsCommon.ContentsDefine.i32FinalMatchItemCash;

        public static GiftItemID LastWeeklyRankRewardType_Rank1 = (GiftItemID)CheerySportsCommon.ContentsDefine.LastWeeklyRankRewardType_Rank1;
        public static int i32LastWeeklyRankRewardAmount_Rank1 = CheerySportsCommon.ContentsDefine.i32LastWeeklyRankRewardAmount_Rank1;
        public static GiftItemID LastWeeklyRankRewardType_Rank2 = (GiftItemID)CheerySportsCommon.ContentsDefine.LastWeeklyRankRewardType_Rank2;
        public static int i32LastWeeklyRankRewardAmount_Rank2 = CheerySportsCommon.ContentsDefine.i32LastWeeklyRankRewardAmount_Rank2;
        public static GiftItemID LastWeeklyRankRewardType_Rank3 = (GiftItemID)CheerySportsCommon.ContentsDefine.LastWeeklyRankRewardType_Rank3;
        public static int i32LastWeeklyRankRewardAmount_Rank3 = CheerySportsCommon.ContentsDefine.i32LastWeeklyRankRewardAmount_Rank3;

        public static int i32ChallengeWinRewardGameMoney = CheerySportsCommon.ContentsDefine.i32ChallengeWinRewardGameMoney;
        public static int i32ReChallengeRewardGameMoney  = CheerySportsCommon.ContentsDefine.i32ReChallengeRewardGameMoney;

        public static int i32ChallengeEqualWinLadderScore       = CheerySportsCommon.ContentsDefine.i32ChallengeEqualWinLadderScore;
        public static int i32ChallengeEqualLoseLadderScore      = CheerySportsCommon.ContentsDefine.i32ChallengeEqualLoseLadderScore;
        public static int i32ChallengeThanHighWinLadderScore    = CheerySportsCommon.ContentsDefine.i32ChallengeThanHighWinLadderScore;
        public static int i32ChallengeThanHighLoseLadderScore   = CheerySportsCommon.ContentsDefine.i32ChallengeThanHighLoseLadderScore;
        public static int i32ChallengeThanLowWinLadderScore     = CheerySportsCommon.ContentsDefine.i32ChallengeThanLowWinLadderScore;
        public static int i32ChallengeThanLowLoseLadderScore    = CheerySportsCommon.ContentsDefine.i32ChallengeThanLowLoseLadderScore;

        public static CostType gacha_Char_Normal_1_CostType = (CostType)CheerySportsCommon.ContentsDefine.gacha_Char_Normal_1_CostType;
        public static int i32Gacha_Char_Normal_1_Cost = CheerySportsCommon.ContentsDefine.i32Gacha_Char_Normal_1_Cost;
        public static CostType gacha_Char_Special_1_CostType = (CostType)CheerySportsCommon.ContentsDefine.gacha_Char_Special_1_CostType;
        public static int i32Gacha_Char_Special_1_Cost = CheerySportsCommon.ContentsDefine.i32Gacha_Char_Special_1_Cost;
    }

    /// <summary>
    /// Stamina is 0 through RankCurrency 18, and Count is 19. GiftItemType and the casts in
    /// ContentsDefine share these numbers, so inserting a member shifts every later id.
    /// </summary>
    public enum GiftItemID
    {
        None = -1,
        Stamina = 0,
        GameMoney,
        Cash,
        IncrementTime,
        FeverSpeedUp,
        ItemBoxUp,
        FeverStart,
        SpecializeSports,
        PreventLevDown,
        AssistLevUp,
        GiftPoint,
        Char,
        Equip,
        GiftCash,
        ScoreBonus,
        ExperienceBonus, // 경험치 보너스
        GameMoneyBonus, // 겜머니 보너스
        GiftRoulette_BuffBundle, //선물룰렛용 버프 합체 아이템
        RankCurrency, // 랭킹 게임에서 사용하는 화폐
        Count,
    }

    /// <summary>
    /// The mail box's names for gift item ids, numbered as GiftItemID. PROFILE_URL_UPDATE is the id
    /// whose entry in MailBoxSlot.spriteIconName is empty; STAMINA_3 follows the server's ids.
    /// </summary>
    public enum GiftItemType
    {
        /// <summary>
        /// 7 is also GiftItemID.SpecializeSports's number, so a cast between the two enums turns
        /// one into the other.
        /// </summary>
        PROFILE_URL_UPDATE = 7,
        CHARACTER = GiftItemID.Char,
        EQUIPMENT = GiftItemID.Equip,
        /// <summary>
        /// 20 lies past GiftItemID.Count (19), so it has no GiftItemID counterpart.
        /// </summary>
        STAMINA_3 = 20,
    }

    /// <summary>
    /// Ids of the one-time hints kept in the account's tutorial list; TutorialManager.TutorialID
    /// names the same ids.
    /// </summary>
    public class TutorialID
    {
        /// <summary>
        /// Because these are const, each value is copied into the using code at compile time, and
        /// TutorialContentID's sums are fixed then too. Changing a value means rebuilding every
        /// assembly that reads it.
        /// </summary>
        public const int ChatInput = 110;
        public const int FirstReward = 120;
        public const int FirstBuySuperItem = 130;
        public const int FacebookLogin = 140;
        public const int SocialPetAppear = 150;
        public const int SpinWheel = 1200;
        public const int SpinWheelResult = 1300;
    }

    /// <summary>
    /// "Tutorial" string ids of the hints' text: the tutorial id plus one, as the invite hint 500
    /// shows "501".
    /// </summary>
    public enum TutorialContentID
    {
        SpinWheel = TutorialID.SpinWheel + 1,
        SpinWheelResult = TutorialID.SpinWheelResult + 1,
    }

    public enum SupporterType
    {
        Friend = 0,
        Recommend,
        Special,
        Count,
        /// <summary>
        /// Invalid is 255, not -1 as in most enums here, and lies past Count (3). OtherUser is an
        /// alias of Recommend (1).
        /// </summary>
        Invalid = 255,
        OtherUser = Recommend,
    }

    public enum SendGiftCheckType
    {
        eSendGiftCheckType_Invalid = -1,
        eSendGiftCheckType_Exceed_WBScore = 0,
        eSendGiftCheckType_Exceed_SpecificScore,
        eSendGiftCheckType_NoCheck,
        eSendGiftCheckType_Count,
    }

    /// <summary>
    /// Each kind (Char, Equip, Pet) has four members in the order Normal_1, Special_1, Normal_11,
    /// Special_11. For example, Equip_Normal_11 is 6: 6 / 4 = 1 picks Equip, and 6 % 4 = 2 picks
    /// Normal_11.
    /// </summary>
    public enum GachaType
    {
        None = -1,
        Char_Normal_1,
        Char_Special_1,
        Char_Normal_11,
        Char_Special_11,
        Equip_Normal_1,
        Equip_Special_1,
        Equip_Normal_11,
        Equip_Special_11,
        Pet_Normal_1,
        Pet_Special_1,
        Pet_Normal_11,
        Pet_Special_11,
        Count,
    }

    public enum CostType
    {
        None = -1,
        GameMoney = 0,
        Cash,
        Selected,
    }

    /// <summary>
    /// Character grades here run upward from C=2 to SS=6, while CharGrade puts S at 0 and C at 3,
    /// so values cannot be cast between the two enums directly.
    /// </summary>
    public enum GachaItemID
    {
        None = -1,
        Cash = 0,
        GameMoney,
        Char_C_Grade,
        Char_B_Grade,
        Char_A_Grade,
        Char_S_Grade,
        Char_SS_Grade,
        Count,
    }

    public enum HotDealType
    {
        None    = -1,
        Shop    = 0,
        Default = 1,
        Package = 2,
        Count,
    }
    public enum HotDealConditionType
    {
        None = -1,
        Base = 0,
        FirstBuy,
        GameEnd1,
        GameEnd2,
        RankUp,
        LevelUp,
        SportRankUp,
        LoseChallenge,
        Count,
        /// <summary>
        /// Upper10 (9) and Lower10 (10) come after Count (8), so Count-bounded loops never reach
        /// them.
        /// </summary>
        Upper10,
        Lower10,
    }
    public enum SalesType
    {
        None = -1,
        Everyday = 0,
        Limit,
    }

    public enum PurchaseType
    {
        None = -1,
        Me = 0,
        Gift,
        Count,
    }

    /// <summary>
    /// The names shared with GiftItemID are numbered 0 to 4 here but 3 to 7 there. For example,
    /// FeverStart is 3 here and 6 in GiftItemID.
    /// </summary>
    public enum StoreConsumeItemID
    {
        None = -1,
        IncrementTime = 0,
        FeverSpeedUp,
        ItemBoxUp,
        FeverStart,
        SpecializeSports,
        SuperItem,
        SpinWheel10,
        SpinWheel30,
        SpinWheel50,
        SpinWheel100,
        Count,
    }

    public enum StoreItemCondition
    {
        /// <summary>
        /// Unlike most enums here, numbering starts at 0 for None, and there is no -1 member.
        /// </summary>
        None = 0,
        New = 1,
        NewSale = 2,
        Sale = 3,
    }

    public enum CashShopType
    {
        None = -1,
        GameMoney = 0,
        Cash,
        Stamina,
        Item,
        Count,
    }

    public enum CashShopPriceType
    {
        None = -1,
        Won = 0,
        Dollor,
        Count,
    }

    public enum SkillType
    {
        None = -1,
        NoneZero = 0,
        GoldBonus,
        ExpBonus,
        FeverUp,
        TimeIncrease,
        AtkBonus,
        CriRateUp,
        CriDamgeUp,
        GolfScoreBonus,
        BasketballScoreBonus,
        BowlingScoreBonus,
        ArcheryScoreBonus,
        ShootingScoreBonus,
        FootballScoreBonus,
        DartScoreBonus,
        BaseballScoreBonus,
        AllSportScoreBonus,
        Count,
    }

    public enum GiftDeleteType
    {
        None = -1,
        False = 0,
        True,
        Count,
    }

    /// <summary>
    /// Numbers start at 1, and no member has the value 0.
    /// </summary>
    public enum GCMPushType
    {
        None = -1,
        Ranking = 1,   // 신기록!
        Challenge = 2, // 도전장!
    }

    /// <summary>
    /// sportmode_pro_frinedcnt returns this constant as well, so changing it also changes that
    /// count.
    /// </summary>
    public const int applicationFrameLate = 60;

    //Tags
    public const string tag_backboard = "backboard";
    /// <summary>
    /// Each tag string in this group must match a tag defined in Unity's Tag Manager exactly, case
    /// included. "Player" is Unity's built-in tag name.
    /// </summary>
    public const string tag_ring = "ring";
    public const string tag_bottom = "bottom";

    public const string tag_ball = "ball";
    public const string tag_item = "item";
    public const string tag_item_coin = "item_coin";
    public const string tag_player = "Player";

    public const string tag_goalline1 = "goalline1";
    public const string tag_goalline2 = "goalline2";

    public const string tag_goallineonlyscore1 = "goallineonlyscore1";
    public const string tag_goallineonlyscore2 = "goallineonlyscore2";

    public const string tag_balldeadline = "balldeadline";

    public const string tag_pin = "pin";
    public const string tag_jump = "jump";

    public const string tag_gutter = "gutter";

    public const string tag_hurdle = "hurdle";

    public const string tag_slowtimezone = "slowtimezone";

    public const string tag_soccer_target1 = "soccer_target1";
    public const string tag_soccer_target2 = "soccer_target2";
    public const string tag_soccer_target3 = "soccer_target3";
    public const string tag_soccer_targetnormal = "soccer_targetnormal";

    //Server Constant
    public const int max_fever = 4;

    public const int totalscore_sport_count = 6;

    public const float item_delay_time = 5f;
    public const float item_default_percent = 0.1f;
    /// <summary>
    /// Worked example: a boxBonus of 20 in userBonusInfos[1] gives 0.5 + 20 / 100 = 0.7. The value
    /// is computed once during static initialization, so later bonus changes are not reflected. Any
    /// exception raised here surfaces as a TypeInitializationException whenever CommonDefine's
    /// static fields are used.
    /// </summary>
    public static float item_max_percent = 0.5f + CSApi.Instance.GetUserBonusInfo().userBonusInfos[1].boxBonus / 100f;

    public const float item_box_livetime = 5f;                  // 아이템 박스 생존 시간. [초]
    public const float item_coin_time = 10f;                    // 코인 아이템의 지속 시간. [초]
    public const int item_coin_count = 9;                       // 코인 모을 때 쓰는 아이템의 개수.

    /// <summary>
    /// Each getter builds a new ObscuredFloat from its literal on every read. ObscuredFloat keeps
    /// the value encoded in memory and converts back to a plain float when used as one.
    /// </summary>
    public static ObscuredFloat item_scorebonus { get {return (ObscuredFloat)700f;} }         // 점수 보너스 : 아이템으로 받음.
    public static ObscuredFloat item_superscorebonus { get {return (ObscuredFloat)900f;} }    // 점수 보너스 : 상점에서 현금이나 캐쉬로 구입.
    public static ObscuredFloat item_scorebonus_time { get { return (ObscuredFloat)20f; } }         // 점수 보너스 시간. [초]
    /// <summary>
    /// This is tied to item_coin_time, so the super score bonus lasts 10 seconds, and changing the
    /// coin duration changes it too.
    /// </summary>
    public static ObscuredFloat item_superscorebonus_time { get { return (ObscuredFloat)item_coin_time; } }    // 점수 보너스 시간. [초]
    public static ObscuredFloat item_feverpointbonus { get { return (ObscuredFloat)100f; } }  // 피버타임 올리는 아이템.
    public static ObscuredFloat item_timebonus { get { return (ObscuredFloat)5f; } }          // 시간 올려주는 아이템. [초]
    public static ObscuredFloat finalfever_timebonus { get { return (ObscuredFloat)5f; } }    // 파이널 피버를 발동했을 때 올라가는 시간 보너스. [초]

    public static ObscuredFloat activeskill_score_time { get { return (ObscuredFloat) 5f; } }    // 점수보너스 발동시간.

    public static ObscuredFloat one_coin_gamemoney { get { return (ObscuredFloat)9000f; } }

    public static ObscuredFloat score_gamemoney { get { return (ObscuredFloat)9500f; } }
    /// <summary>
    /// It has the same 9500 as score_gamemoney, so both read equal until one of them is edited.
    /// </summary>
    public static ObscuredFloat score_default_gamemoney { get { return (ObscuredFloat)9500f; } }

    public static ObscuredFloat default_limited_time { get { return (ObscuredFloat)60f; } }


    /// <summary>
    /// The gain per game equals the requirement per level, 12000 each.
    /// </summary>
    public static ObscuredFloat one_level_exp { get { return (ObscuredFloat)12000f; } } //필요한 경험치량.
    public static ObscuredFloat one_game_exp { get { return (ObscuredFloat)12000f; } }  //획득하는 경험치량.

    public static ObscuredInt sportmode_amature_frinedcnt { get { return (ObscuredInt)30; } }
    /// <summary>
    /// Pro reads applicationFrameLate (60), while amateur is a fixed 30.
    /// </summary>
    public static ObscuredInt sportmode_pro_frinedcnt     { get { return (ObscuredInt)applicationFrameLate; } }

    //Sport Name (To_int[(int)Game])
    public static string[] s_sportname = {"BasketBall", "Bowling", "ClayShooting", "Dart", "TableTennis", "Baseball", "Soccer", "Hurdle" , "Figure" , "Boxing", "Golf" , "AFootball", "Tennis", "Archery", "SkiJump","Curling"};

    public const int activeskill_max_play_count = 1;
    public const int final_fever_min_level = 5;              // 파이널 피버 보너스 게임 노출 레벨.
    public const int tutorial_play_count = 2;            // 튜투리얼 실행 회차.
    public const int activeskill_tutorial_play_count = 2;    // 액티브 스킬 튜투리얼 실행 회차.
    public const int friend_supporter_count = 15;            // 친구 도전용 응원 숫자.
    public const int writereview_level = 5;                  // 평가해주시겠습니까? 팝업 등장 기준 레벨.

    public const string shopitem_gold = "Shop_ItemGold";     // 이벤트 상품 겜머니 리소스 이름.
    public const string shopitem_cash = "Shop_ItemDiamond";  // 이벤트 상품 캐쉬 리소스 이름.
    public const string shopitem_stamina = "Shop_ItemStamina";  // 이벤트 상품 스태미나 리소스 이름.

    public const string shopitem_giftcash = "Shop_ItemDiamond";  // 이벤트 상품 선물캐쉬 리소스 이름.

    public const string shopitem_event = "Event_ItemStamina";   // 이벤트 상품 특별 리소스 이름.

    public const int inviteSeasonRewardEquipCnt = 40;

    public const int showNewMissionCnt = 3;

    public const string bundleId = "com.sports";

    public const string url_NoticeList      = "http://203.0.113.10:8088/web/LTS_INGAME/rank.html#";          // 공지사항 페이지(임시)
    public const string url_notice          = "http://ReserveNoticePage/";          // 예약 가능 공지사항.
    public const string url_eventnotice     = "http://EventNoticePage/";            // 이벤트 공지사항.
    public const string url_goldstarevent   = "http://EventPage/";                  // 이벤트 페이지.
    public const string url_rankbannerimg   = "http://RankBannerImgae/";            // 랭킹 배너용 이미지.
    public const string url_support_mail    = "http://Inquiry/";                    // 문의하기 페이지.
    public const string url_writereview     = "market://ReviewPage/";               // 평가해주시겠습니까? 리뷰페이지

    public const string url_versionerror    = "http://UpdatePage/";               // 버전 에러 페이지.
    public const string url_download_move   = "market://CrossPromotion/";             // 마켓 이동 페이지.

    public const string url_game_eula       = "http://GameEula/";                     // EULA동의.
    public const string url_personal_eula   = "http://PersonalEula/";                 // 개인정보 사용 동의.

    public const string url_community       = "http://Community/";                 // 게임 커뮤니티 가기.
    public const string url_advance_reservation = "http://ReservationPage/";               // 사전예약 페이지.

    /// <summary>
    /// It returns url_support_mail unchanged, with no platform or locale choice.
    /// </summary>
    public static string GetSupportMail()
    {
        return url_support_mail;
    }

    /// <summary>
    /// This is a plain cast with no range check. For example, 5 gives AddSuperScoreBonus, but 99
    /// gives an ItemType of 99 with no named member instead of an error.
    /// </summary>
    public static ItemType ItemIndexToType(int idx)
    {
        return (ItemType)idx;
    }

    /// <summary>
    /// Aliases collapse here: Coin, COIN and ADDCOIN all give 0.
    /// </summary>
    public static int ItemTypeToIndex(ItemType itemType)
    {
        return (int)itemType;
    }

    /// <summary>
    /// Every game, including None and All, gets the same default_limited_time of 60 seconds.
    /// </summary>
    public static float GetLimitTime(Game game)
    {
        float a = (float)default_limited_time;

        return a;
    }

    public const string rankbannerimg       = "rankbannerimg";
    /// <summary>
    /// Path.Combine joins Unity's per-app writable persistent data directory with the name
    /// "rankbannerimg", so the path stays the same between runs on one device.
    /// </summary>
    public static string GetRankBannerImagePath()
    {
        return Path.Combine(Application.persistentDataPath, rankbannerimg);
    }

    /// <summary>
    /// It returns Android on every platform, so IOS and Tstore never come from this method.
    /// </summary>
    public static StoreType GetStoreType()
    {
        return StoreType.Android;
    }
}
