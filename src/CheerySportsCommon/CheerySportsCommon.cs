/*
 * Declares shared enumerations for sports, grades, shop items, gifts, challenges, gacha draws and
 * error codes. Most of them follow one pattern: an Invalid member at -1, real members numbered
 * from 0 by position, and a trailing Count equal to the number of real members, usable as a loop
 * bound or array length. Several break that pattern by putting Invalid at 0 or 255, placing a
 * member after Count, having no Count, or aliasing values. Since almost every value is implicit,
 * inserting or reordering a member renumbers every member after it.
 */
using BraveRix;

namespace CheerySportsCommon
{
	/// <summary>
	/// Count is 6, one per real grade from 0 to 5, and the value rises with the grade, so a higher
	/// grade compares greater.
	/// </summary>
	public enum eBonusBuffGrade
	{	
		eBonusBuffGrade_Invalid = -1,				//[2016-09-28] 추가
		eBonusBuffGrade_0 = 0,						// F등급~D등급
		eBonusBuffGrade_1,							// C등급
		eBonusBuffGrade_2,							// B등급
		eBonusBuffGrade_3,							// A등급
		eBonusBuffGrade_4,							// S등급
		eBonusBuffGrade_5,							// SS등급(즉, 무지개달)
		eBonusBuffGrade_Count,
	}

	public enum eCashShopType
	{
		eCashShopType_Invalid = -1,					//[2016-09-28] 추가
		eCashShopType_GameMoney = 0,				//게임재화 상점(구. 장터)
		eCashShopType_Cash,							//유료재화 상점
		eCashShopType_Stamina,						//스태미나 상점
		eCashShopType_Count,
	}

	/// <summary>
	/// The value is one less than the number in the name: eChallengeMissionGrade_1 is 0 and
	/// eChallengeMissionGrade_3 is 2.
	/// </summary>
	public enum eChallengeMissionGrade
	{
		eChallengeMissionGrade_Invalid = -1,		//[2016-09-28] 추가		
		eChallengeMissionGrade_1 = 0,
		eChallengeMissionGrade_2,
		eChallengeMissionGrade_3,
		eChallengeMissionGrade_Count,
	}

	public enum eChallengeMissionState
	{
		eChallengeMissionState_Invalid = -1,		//[2016-09-28] 추가
		eChallengeMissionState_Ing = 0,
		eChallengeMissionState_Completed,
		eChallengeMissionState_End,
		eChallengeMissionState_Count,
	}

	/// <summary>
	/// Draw is 0, so a default-initialized result reads as Draw rather than Invalid.
	/// </summary>
	public enum eChallengeResult
	{
		eChallengeResult_Invalid = -1,				//[2016-09-28] 추가
		eChallengeResult_Draw = 0,
		eChallengeResult_Win,
		eChallengeResult_Lose,
		eChallengeResult_Count,
	}

	public enum eChallengeState
	{
		eChallengeState_Invalid = -1,				//[2016-09-28] 추가
		eChallengeState_Ing = 0,
		eChallengeState_End,
		eChallengeState_Count,
		
		/// <summary>
		/// Idle lies outside the 0 to Count range and fits in one byte, so a loop bounded by Count
		/// (2) never reaches it; the default value is Ing (0), not Idle.
		/// </summary>
		eChallengeState_Idle = 255,					//대결중이 아닐때.
	}

	public enum eChallengeType
	{
		eChallengeType_Invalid = -1,				//[2016-09-28] 추가		
		eChallengeType_Normal = 0,					//대결 재출전
		eChallengeType_NewChallenge,				//대결 새로신청
		eChallengeType_ReChallenge,					//대결 재출전; 새로신청후 상대방이 대결을 거부한 경우
		eChallengeType_Accept,						//대결 수락
		eChallengeType_Mission,						//대결 미션
		eChallengeType_Count,
	}

	/// <summary>
	/// Values do not follow rank: S is 0, A 1, B 2, C 3 and SS 4, so comparing values does not
	/// order grades.
	/// </summary>
	public enum eCharGrade
	{
		eCharGrade_Invalid = -1,					//[2016-09-28] 추가		
		eCharGrade_S_Grade = 0,
		eCharGrade_A_Grade,
		eCharGrade_B_Grade,
		eCharGrade_C_Grade,
		eCharGrade_SS_Grade,
		eCharGrade_Count,
	}

	public enum eConditionCheckType
	{
		eConditionCheckType_Invalid = -1,					//[2016-09-28] 추가		
		eConditionCheckType_Check = 0,
		eConditionCheckType_Ignore,
		eConditionCheckType_Count,
		/// <summary>
		/// SUCCESS and LIMITED_LEVEL are aliases for 0 and 1; a switch cannot list an alias and its
		/// original as separate cases, and ToString on such a value may return either name.
		/// </summary>
		SUCCESS = eConditionCheckType_Check,
		LIMITED_LEVEL = eConditionCheckType_Ignore,
	}

	public enum eConditionLogic
	{
		eConditionLogic_Invalid = -1,					//[2016-09-28] 추가			
		eConditionLogic_And = 0,
		eConditionLogic_Or,
		eConditionLogic_Count,
	}

	/// <summary>
	/// Each _Upgrade member is its base item plus 4 (IncrementTime 0 to IncrementTime_Upgrade 4,
	/// FeverStart 3 to FeverStart_Upgrade 7); the _Rare items and SpecializeSports follow at 8 to
	/// 11, giving Count 12.
	/// </summary>
	public enum eConsumeItemID
	{
		eConsumeItemID_Invalid = -1,					//[2016-09-28] 추가		
		eConsumeItemID_IncrementTime = 0,
		eConsumeItemID_FeverSpeedUp,
		eConsumeItemID_ItemBoxUp,
		eConsumeItemID_FeverStart,
		eConsumeItemID_IncrementTime_Upgrade,
		eConsumeItemID_FeverSpeedUp_Upgrade,
		eConsumeItemID_ItemBoxUp_Upgrade,
		eConsumeItemID_FeverStart_Upgrade,
		eConsumeItemID_IncrementExp_Rare,
		eConsumeItemID_DoubleCoin_Rare,
		eConsumeItemID_IncrementScore_Rare,
		eConsumeItemID_SpecializeSports,
		eConsumeItemID_Count,
	}

	public enum eCostType
	{
		eCostType_Invalid = -1,					//[2016-09-28] 추가			
		eCostType_GameMoney = 0,
		eCostType_Cash,
		eCostType_Recommend,
		eCostType_Count,
	}

	public enum eDailyAttendanceRewardType
	{
		eDailyAttendanceRewardType_Invalid = -1,					//[2016-09-28] 추가		
		eDailyAttendanceRewardType_GameMoeny = 0,
		eDailyAttendanceRewardType_ConsumeItem,
		eDailyAttendanceRewardType_Cash,
		eDailyAttendanceRewardType_Count,
	}

	public enum eEquipType
	{
		eEquipType_Invalid = -1,					//[2016-09-28] 추가		
		eEquipType_A = 0,
		eEquipType_B,
		eEquipType_C,
		eEquipType_D,
		eEquipType_E,
		eEquipType_F,
		eEquipType_G,
		eEquipType_H,
		eEquipType_I,
		eEquipType_Count,
	}

	/// <summary>
	/// Unlike most enums here, Invalid is 0 and there is no Count, so a default value reads as
	/// Invalid rather than success; the last member is 76.
	/// </summary>
	public enum eErrorCode
	{
		eErrorCode_Invalid = 0,						//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eErrorCode_Common_Successed,				//[2016-09-28] 기존값 1;
		eErrorCode_Failed_Unknow,               
		eErrorCode_Failed_HavePenalty,
		eErrorCode_Failed_NotExistsUser,
		eErrorCode_Failed_LowClientVersion,
		eErrorCode_Failed_LowResourceVersion,   
		eErrorCode_Failed_NotExistsEquip,
		eErrorCode_Failed_LackGameMoney,        
		eErrorCode_Failed_LackCash,                
		eErrorCode_Failed_LowLev,                   
		eErrorCode_Failed_NotExistsChar,            
		eErrorCode_Failed_AlreadyMaxLev,           
		eErrorCode_Failed_LackRecommendCnt,        
		eErrorCode_Failed_NoPermission,            
		eErrorCode_Failed_AlreayHave,             
		eErrorCode_Failed_LackStamina,             
		eErrorCode_Failed_NotHave_ConditionEquip,  
		eErrorCode_Failed_PassedDateLimitSales,    
		eErrorCode_Failed_NotExistsRestoreEquip, 
		eErrorCode_Failed_LackDurability,
		eErrorCode_Failed_MercenaryCoolTimeIng, 	//[2016-09-28] 기존값 21 단, 기존값을 쓰지않고 계속 eErrorCode_Failed_MercenaryCoolTimeIng로 참조되어 그것 쓰기로 함.
		eErrorCode_Failed_NotExistsGift,        
		eErrorCode_Failed_NotExistsTargetUser,
		eErrorCode_Failed_DeniedReceiveStamina,
		eErrorCode_Failed_GiftBoxFull,
		eErrorCode_Failed_AlreadyMaxStamina,
		eErrorCode_Failed_NotExistsPurchaseToken,	//[2016-09-28] 기존 28로 되어있었으나 이전에 없었던 것 같아서 27로 변경함.
		eErrorCode_Failed_AlreayPaidPurchaseToken,
		eErrorCode_Failed_VerifyPurchase,			//[2016-09-28] 기존 30으로 되어있었으나 이전에 없었던 것 같아서 29로 변경함.
		eErrorCode_Failed_PassedEvent,
		eErrorCode_Failed_InvalidToken,
		eErrorCode_Failed_LackExp,
		eErrorCode_Failed_LackGiftPoint,
		eErrorCode_Failed_InvalidSelectedIndex,
		eErrorCode_Failed_AlreaySelectedIndex,
		eErrorCode_Failed_ExceedDailySaveGameMoneyMax,
		eErrorCode_Failed_AlreayWritedReview,
		eErrorCode_Failed_NotExistsChallenge,
		eErrorCode_Failed_ExceedDailyRecommendCnt,
		eErrorCode_Failure_AlreadyAdvanceReservation,
		eErrorCode_Failure_EndAdvanceReservation,
		eErrorCode_Common_Pending,
		eErrorCode_Failed_InvalidType,
		/// <summary>
		/// Members from here on drop the naming prefix but keep counting on from 44 with
		/// ProfileIsOnClosed.
		/// </summary>
		ProfileIsOnClosed,
		DownTick,
		GamePause,
		GroupParticipated,
		GroupMangementFailure,
		GroupOutOfLimit,
		NoExistSearchFriend,
		NotLogin,
		GiftWallpaperAlreadyReceived,
		GroupCreateFailure,
		GroupMangementComplete,
		GroupParticipationFailure,
		IncreaseStaminaPayCash,
		IncreaseMaxStaminaPayCash,
		RankingNotEnough,
		Error,
		Fail,
		AutoCharacterCreation,
		TournamentChampion,
		ServerMaintenance,
		NoUserProfile,
		OverlapLogin,
		IsExistenceReward,
		NeedUpdate,
		NoEnoughGameMoney,
		NoEnoughCash,
		NoEnoughGold,
		LackFriendCondition,
		TournamentAlreadyParticipating,
		/// <summary>
		/// Failed_Not_Enough_Cash (74) and eErrorCode_Failed_Not_Enough_Cash (76) are different
		/// values despite their similar names, so a comparison against one never matches the other.
		/// </summary>
		Failed_Not_Enough_Money,
		Failed_Not_Enough_Cash,
		eErrorCode_Failed_Not_Enough_Point,
		eErrorCode_Failed_Not_Enough_Cash,
	}

	public enum eGachaItemID
	{
		eGachaItemID_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eGachaItemID_Cash = 0,
		eGachaItemID_GameMoney,
		/// <summary>
		/// The character grades ascend from C 2 through B 3, A 4 and S 5 to SS 6; these do not line
		/// up with eCharGrade, where S is 0.
		/// </summary>
		eGachaItemID_Char_C_Grade,
		eGachaItemID_Char_B_Grade,
		eGachaItemID_Char_A_Grade,
		eGachaItemID_Char_S_Grade,
		eGachaItemID_Char_SS_Grade,
		eGachaItemID_Count,
	}

	/// <summary>
	/// Values come in blocks of four per kind (character 0 to 3, equipment 4 to 7, pet 8 to 11),
	/// each block ordered Normal_1, Special_1, Normal_11, Special_11, so Equip_Special_11 is 4 + 3
	/// = 7.
	/// </summary>
	public enum eGachaType
	{
		eGachaType_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eGachaType_Char_Normal_1 = 0,
		eGachaType_Char_Special_1,
		eGachaType_Char_Normal_11,
		eGachaType_Char_Special_11,
		eGachaType_Equip_Normal_1,
		eGachaType_Equip_Special_1,
		eGachaType_Equip_Normal_11,
		eGachaType_Equip_Special_11,
		eGachaType_Pet_Normal_1,
		eGachaType_Pet_Special_1,
		eGachaType_Pet_Normal_11,
		eGachaType_Pet_Special_11,
		eGachaType_Count,
	}

	public enum eGiftDeleteType
	{
		eGiftDeleteType_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eGiftDeleteType_False = 0,
		eGiftDeleteType_True,
		eGiftDeleteType_Count,
	}

	/// <summary>
	/// IncrementTime through FeverStart are 3 to 6 here, not the 0 to 3 they have in
	/// eConsumeItemID, so item values cannot pass between the two enums unchanged.
	/// </summary>
	public enum eGiftItemID
	{
		eGiftItemID_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eGiftItemID_Stamina = 0,
		eGiftItemID_GameMoney,
		eGiftItemID_Cash,
		eGiftItemID_IncrementTime,
		eGiftItemID_FeverSpeedUp,
		eGiftItemID_ItemBoxUp,
		eGiftItemID_FeverStart,
		eGiftItemID_SpecializeSports,
		eGiftItemID_PreventLevDown,
		eGiftItemID_AssistLevUp,
		eGiftItemID_GiftPoint,
		eGiftItemID_Char,
		eGiftItemID_Equip,
		eGiftItemID_GiftCash,
		eGiftItemID_ScoreBonus,
		eGiftItemID_ExperienceBonus,
		eGiftItemID_GameMoneyBonus,
		eGiftItemID_GiftRoulette_BuffBundle,
		eGiftItemID_Count,
		/// <summary>
		/// CashBonus comes after Count, so it is 19 while Count is 18; a loop or array bounded by
		/// Count leaves it out.
		/// </summary>
		eGiftItemID_CashBonus,
	}

	public enum eKakaoSecurityLogType
	{
		eKakaoSecurityLogType_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eKakaoSecurityLogType_Create = 0,
		eKakaoSecurityLogType_Select,
		eKakaoSecurityLogType_Update,
		eKakaoSecurityLogType_Delete,
		eKakaoSecurityLogType_Count,
	}

	public enum eLevUpEquipResultType
	{
		eLevUpEquipResultType_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eLevUpEquipResultType_Successed = 0,
		eLevUpEquipResultType_Failed,
		eLevUpEquipResultType_PreventLevDown,
		eLevUpEquipResultType_Count,
	}

	public enum eLoginUserType
	{
		eLoginUserType_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eLoginUserType_New = 0,
		eLoginUserType_Existing,
		eLoginUserType_Count,
	}

	public enum eMercenaryType
	{
		eMercenaryType_Friend = 0,
		eMercenaryType_Recommend,
		eMercenaryType_Special,
		eMercenaryType_Count,
		/// <summary>
		/// Invalid is 255 and sits after Count (3); the default value 0 is Friend, not Invalid.
		/// </summary>
		eMercenaryType_Invalid = 255,		//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
	}

	public enum eOCBScoreEvent
	{
		/// <summary>
		/// Invaild is 0, so a default value is invalid and real events run 1 to 3; Count (4)
		/// includes the invalid slot, so an array of that length has index 0 unused by real events.
		/// </summary>
		eOCBScoreEvent_Invaild = 0,
		eOCBScoreEvent_GoalScore_Sports,
		eOCBScoreEvent_GoalScore_TotalSports,
		eOCBScoreEvent_ReNew_TotalSports,
		eOCBScoreEvent_Count,
	}

	public enum ePurchaseType
	{
		ePurchaseType_Invaild = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.	
		ePurchaseType_Me = 0,
		ePurchaseType_Gift,
		ePurchaseType_Count,
	}

	public enum eSalesType
	{
		eSalesType_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eSalesType_Everyday = 0,
		eSalesType_Limit,
		eSalesType_Count,
	}

	public enum eSendGiftCheckType		//[2016-09-28] 볼링왕 낙원에서 추가됨. 1602 최신클라에서도 활용되었었음.
	{				
		eSendGiftCheckType_Invalid = -1,
		eSendGiftCheckType_Exceed_WBScore = 0,		//CheerySports에서는 EnergyScore가 WBScore
		eSendGiftCheckType_Exceed_SpecificScore,	//CheerySports에서는 사용하지 않음.
		eSendGiftCheckType_NoCheck,					//CheerySports에서는 사용하지 않음.
		eSendGiftCheckType_Count,
	}

	public enum eSocialPetRewardType
	{	
		eSocialPetRewardType_Invalid = -1,			//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eSocialPetRewardType_ConsumeItem = 0,
		eSocialPetRewardType_GameMoney,
		eSocialPetRewardType_Cash,
		eSocialPetRewardType_Char,
		eSocialPetRewardType_Stamina,
		eSocialPetRewardType_Count,
	}

	public enum eSocialWallpaperType
	{
		eSocialWallpaperType_Invaild = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eSocialWallpaperType_LevelUp = 0,
		eSocialWallpaperType_LuckyReward,
		eSocialWallpaperType_NewRecord,
		eSocialWallpaperType_RankUp,
		eSocialWallpaperType_ChallengePush,
		eSocialWallpaperType_ChallengeWin,
		eSocialWallpaperType_Count,
	}

	public enum eSportsLeague
	{
		eSportsLeague_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eSportsLeague_Normal = 0,
		eSportsLeague_Amateur,
		eSportsLeague_Pro,
		eSportsLeague_AllStar,
		eSportsLeague_special,
		eSportsLeague_Count,
	}

	/// <summary>
	/// No Invalid or Count member: General is -1 and Specific is 0, so a default-initialized value
	/// reads as Specific.
	/// </summary>
	public enum eSportsRankingType
	{
		eSportsRankingType_General = -1,
		eSportsRankingType_Specific = 0,
	}

	/// <summary>
	/// Count is 16, covering Basketball 0 through Curling 15.
	/// </summary>
	public enum eSportsType
	{
		eSportsType_Invalid = -1,
		eSportsType_Basketball = 0,
		eSportsType_Bowling,
		eSportsType_Shooting,
		eSportsType_Dart,
		eSportsType_PingPong,
		eSportsType_Baseball,
		eSportsType_Soccer,
		eSportsType_Hurdle,
		eSportsType_Figure,
		eSportsType_Boxing,
		eSportsType_Golf,
		eSportsType_Football,
		eSportsType_Tennis,
		eSportsType_Archery,
		eSportsType_SkiJump,
		eSportsType_Curling,
		eSportsType_Count,
	}

	/// <summary>
	/// The first four members match eConsumeItemID in name and value (0 to 3); after that the two
	/// differ, with SpecializeSports being 4 here and 11 there.
	/// </summary>
	public enum eStoreConsumeItemID
	{
		eStoreConsumeItemID_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eStoreConsumeItemID_IncrementTime = 0,
		eStoreConsumeItemID_FeverSpeedUp,
		eStoreConsumeItemID_ItemBoxUp,
		eStoreConsumeItemID_FeverStart,
		eStoreConsumeItemID_SpecializeSports,
		eStoreConsumeItemID_SuperItem,
		eStoreConsumeItemID_Count,
	}

	public enum eUserConfigKey
	{
		eUserConfigKey_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eUserConfigKey_BuyCashCnt = 0,					// [소모형 코인(유료재화)를 소모한 수치]
		eUserConfigKey_ReNew_BScoreCnt,					// [B-Score(스태미나) 일일 소모량]
		eUserConfigKey_Count,
	}

	public enum eUserPenaltyType
	{
		eUserPenaltyType_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eUserPenaltyType_Leave = 0,
		eUserPenaltyType_Abuser,
		eUserPenaltyType_Count,
	}

	public enum eWeeklyEventType
	{
		eWeeklyEventType_Invalid = -1,					//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eWeeklyEventType_FriendRank = 0,
		eWeeklyEventType_Count,
	}
}
