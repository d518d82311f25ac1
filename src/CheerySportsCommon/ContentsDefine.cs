using UnityEngine;

// This file is Cheery Sports's Contents Utility.
namespace CheerySportsCommon
{
	/// <summary>
	/// Default game-balance values. Most are public static and not const, so they can be replaced
	/// at runtime with settings from the server; the const fields are fixed at compile time.
	/// </summary>
	public class ContentsDefine
	{
		// GM매뉴얼 값
		public static int 	i32GiftPoint_Recommend		= 25;	// 디바이스메모리
		public static int 	i32GiftPoint_Boast			= 6;	// 디바이스메모리
		public static int 	i32GiftPoint_SendStamina	= 6;	// 디바이스메모리
		public static int 	i32GiftPoint_EashSportsPlay	= 10;	// 유저계정정보 + Sports타입별
		public static byte 	btDailyLimitCnt_Recommend	= 30;	// 유저계정정보
		public static byte 	btDailyLimitCnt_Boast		= 30;	// 유저계정정보
		public static byte 	btDailyLimitCnt_SendStamina	= 30;	// 유저계정정보
		public static byte 	btDailyLimitCnt_EashSportsPlay= 1;	// 유저계정정보 + Sports타입별
		public static int 	i32GainSaveGameMoneyMax		= 1000;	// 디바이스메모리, 유저계정정보  참고 : ContentsDefine.i32GameFinishCopCnt
        public static int 	i32SocialPetExp_Recommend	= 10;
        public static int 	i32SocialPetExp_Boast		= 1;
        public static int 	i32SocialPetExp_SendStamina	= 1;
		public static int	i32SpendGiftPointForReward	= 100;		// 선물함포인트 상자보상으로 소비되는 포인트 갯수
		public static int	i32SelectGiftPointBoxMaxCnt	= 16;	// 선물포인트 보상갯수
		public static int	i32SummonMercenaryPoint		= 10;					
		/// <summary>
		/// In seconds: 10800 is 3 × 3600, which is three hours.
		/// </summary>
		public static int	i32MercenaryCoolTime		= 10800;			// (초단위, 3시간)
		public static int	i32FriendMercenaryCoolTime	= 10800;		// (초단위, 3시간)
		/// <summary>
		/// In seconds: 600 is 10 × 60, so one stamina point comes back every ten minutes.
		/// </summary>
		public static int	i32StaminaRecoverySec		= 600;		// (초단위, 10분)
		public static int	i32SendStaminaDelayTime		= 60;		// (1분) 스테미나 보내고 난 후 딜레이
		public static int	i32SendStaminaAmount		= 1;			//한번에 보내는 스테미나 개수
		public static short	i16DefaultStaminaCnt		= 5;	// 게임에 필요한 기본 스테미나 갯수
		public static short i16MaxStaminaCnt			= 10;	// 게임종료펼쳐짐버튼부분에 표시
		public static int	i32CashShop_IncrementMaxStaminaCashCost = 200;
		public static byte	btBuyChar_DefaultLev		= 1;
		/// <summary>
		/// No initial value is given, so this is 0 until it is assigned.
		/// </summary>
		public static byte	btBuyEquip_DefaultLev;			
		public static int	i32EquipDurabilityMax		= 20;					// 장비내구도	
		public static int	i32EquipRepairGameMoney		= 2000;					// 장비 내구도 수리비	
		/// <summary>
		/// Despite the bt prefix this is an int; 60000 would not fit in a byte, which tops out at
		/// 255.
		/// </summary>
		public static int	btDailyLimitCnt_SendGift= 60000;		// 선물보내기 일일개수 제한		// 유저계정정보
		public static eGiftItemID sendGiftItemID = eGiftItemID.eGiftItemID_GiftPoint;		// 선물보내기 아이템 종류
		public static int	i32SendGiftItemCnt_My			= 10;		// 선물보내기 : My선물함
		public static int	i32SendGiftItemCnt_Friend		= 10;		// 선물보내기 : 친구에게	
		public static int	i32SendGiftItemCnt_DormantUser	= 10;		// 선물보내기 : 휴먼유저에게
		public static int	i32RecommendDefaultStaminaCnt= 1;		// 첫 추천시 주어지는 스테미나갯수
		public static int	i32RecommendBonusStaminaCnt	= 10;		// 일정비율이상인 추천자가 추천할 때 주어지는 스테미나갯수
		public static int	i32RecommendBonusFriendCnt	= 10;		// 일정비율이상인 추천자가 추천할 때 추가되는 친구갯수
		public static int	i32FinalMatchItemGameMoney	= 3000;					// 대표경기 아이템 비용	
		public static int	i32FinalMatchItemCash		= 7;					// 대표경기 아이템 사용처리 한번에 하기 비용
		// 일일 출석보상
		public static byte	btDailyAttendanceRewardMaxCnt		= 3;	// 일일 출석보상 단계
		/// <summary>
		/// 180 seconds, three minutes, of waiting between the three attendance reward steps.
		/// </summary>
		public static int	i32DailyAttendanceNextRewardTime	= 180;	// 다음단계 대기시간(초단위)
		public static int	i32DailyAttendanceReward1_Amount	= 500;								// 보상갯수(게임머니)
		public static int	i32DailyAttendanceReward2_Amount	= 1;								// 보상갯수(캐쉬)
		public static int	i32DailyAttendanceReward3_Amount	= 3;								// 보상갯수(GP상자)
		// 신규유저 결제
		public static int	i32NewUserPaymentsGameMoney	= 2500;				// 결제시 증가게임머니
		public static int	i32NewUserPaymentsCash		= 5;				// 결제시 증가캐쉬
		// 신입회원 가입보상 
		public static int	i32NewUserPreventLevDownCnt	= 100;					// 리그 승급이후 강등불가 게임횟수 갯수
		// 지난 주 랭킹 보상
		public static eGiftItemID	LastWeeklyRankRewardType_Rank1 = eGiftItemID.eGiftItemID_GameMoney;
		public static int	i32LastWeeklyRankRewardAmount_Rank1 = 50000;
		public static eGiftItemID	LastWeeklyRankRewardType_Rank2 = eGiftItemID.eGiftItemID_GameMoney;
		public static int	i32LastWeeklyRankRewardAmount_Rank2 = 30000;
		public static eGiftItemID	LastWeeklyRankRewardType_Rank3 = eGiftItemID.eGiftItemID_GameMoney;
		public static int	i32LastWeeklyRankRewardAmount_Rank3 = 10000;
		// 도전자 모드
		public static int	i32ChallengeWinRewardGameMoney		= 500;		// 보상게임머니
		public static int	i32ReChallengeRewardGameMoney		= 100;		// 보복보상게임머니
		public static int	i32ChallengeEqualWinLadderScore		= 10;		// 동급유저한테 승리했을 때 승급포인트
		public static int	i32ChallengeEqualLoseLadderScore	= 10;		// 동급유저한테 패배했을 때 승급포인트
		public static int	i32ChallengeThanHighWinLadderScore	= 20;		// 고급자에게 승리했을 때 승급포인트
		public static int	i32ChallengeThanHighLoseLadderScore	= 5;		// 고급자에게 패배했을 때 승급포인트
		public static int	i32ChallengeThanLowWinLadderScore	= 5;		// 하급자에게 승리했을 때 승급포인트
		public static int	i32ChallengeThanLowLoseLadderScore	= 20;		// 하급자에게 패배했을 때 승급포인트
		// OCB 스코어 챌린지
		public static int	i32OCBScoreEvent_GoalScore_Sports		= 300000;	// 종목별)누적스코어 이상 달성 시
		public static int	i32OCBScoreEvent_GoalScore_TotalSports	= 6000000;	// 토탈)누적스코어 이상 달성 시
		public static eGiftItemID	OCBScoreEvent_GoalScore_Sports_RewardType		= eGiftItemID.eGiftItemID_Cash;			// 종목별)누적스코어 이상 달성 시 보상받기
		public static int 			i32OCBScoreEvent_GoalScore_Sports_RewardAmount		= 5;				// 종목별)누적스코어 이상 달성 시 보상받기
		public static eGiftItemID	OCBScoreEvent_GoalScore_TotalSports_RewardType	= eGiftItemID.eGiftItemID_Cash;		// 토탈)누적스코어 이상 달성 시 보상받기
		public static int 			i32OCBScoreEvent_GoalScore_TotalSports_RewardAmount= 30;			// 토탈)누적스코어 이상 달성 시 보상받기
		public static eGiftItemID	OCBScoreEvent_ReNew_TotalSports_RewardType		= eGiftItemID.eGiftItemID_Cash;		// 이벤트 참여 시 획득할 수 있는 보상갯수(이미참여+신규 별도 계산됨)
		public static int 			i32OCBScoreEvent_ReNew_TotalSports_RewardAmount	= 20;			// 이벤트 참여 시 획득할 수 있는 보상갯수(이미참여+신규 별도 계산됨)
		// Gacha
		public static int			i32Gacha_Char_Normal_1_Cost		= 15000;				// 가차가격 조정
		/// <summary>
		/// No initial value is given, so this holds eCostType's default, the member whose value is
		/// 0.
		/// </summary>
		public static eCostType		gacha_Char_Normal_1_CostType;	// 가차가격 조정
		public static int			i32Gacha_Char_Special_1_Cost	= 35;				// 가차가격 조정
		public static eCostType		gacha_Char_Special_1_CostType	= eCostType.eCostType_Cash;	// 가차가격 조정
		// Gift Roulette
		public static byte			GAME_EVENT_COMPENSATE_FOR_PLAY_GAME_REWARD_COUNT	= 3;				// 게임종료 후 연출대기시간경과후 구간별 랜덤확률로 선물보상 제공 회수(0:없음)
		public const  int 			GAME_EVENT_COMPENSATE_FOR_PLAY_GAME_REWARD_GAME_MONEY	= 1000;	// 게임 후 운좋은 친구 이벤트로 제공
		// 챌린지 미션
		public static bool	    IsChallengeMissionEvent				= false;	// 챌린지 미션 활성화 유무
		// 월드랭킹 타입
		public const int i32RankingType_WorldRecord					= 4096;
		public const int i32RankingType_AllSport_GlobalPlayer		= 1024;
		public const int i32RankingType_AllSport_CountryPlayer		= 512;
		public const int i32RankingType_SpecificSport_GlobalCountry	= 32;
		public const int i32RankingType_SpecificSport_GlobalPlayer	= 16;
		public const int i32RankingType_SpecificSport_CountryPlayer	= 8;
		// 보너스 펭귄 관련
		public const byte	btBonusBuffGradeMin		= 0;
		public const byte	btBonusBuffGradeMax		= 5;
		public const byte	btUserMaxLev			= 99;
		// 파베자책/AppleiTunes에 리뷰등록 보상
		public const int		i32WritedReviewCash	= 10;
		/// <summary>
		/// 4320 is 3 × 1440, three days counted in minutes if the unit is minutes; the unit is not
		/// shown here.
		/// </summary>
		public const int		i32GiftDeleteTime	= 4320;		// 선물함 수령빈이 없는 경우 제한시간 내에 받지 않으면 삭제하는데 필요한 시간
		public const int		i32GiftBoxMaxCnt	= 50;		// 선물박스 최대개수
		public const string		strGMFromUID		= "text_valredor";		// GM선물보낸이 UID
		// 출석부 챌린지
		public const int AdvanceReservationCheeryWinterCash = 50;
	}
}
