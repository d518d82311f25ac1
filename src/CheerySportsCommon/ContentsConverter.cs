using System;

// This file is Cheery Sports's Contents Utility.
namespace CheerySportsCommon
{
	/// <summary>
	/// Maps the five consumable items between their gift id and their store id; any other value
	/// maps to the Invalid member of the target enum.
	/// </summary>
	public class ConverterItemID
	{
		public ConverterItemID ()
		{
		}

		// Cheery Sports //////////////////////////////////////////
		// GiftItemID -> StoreConsumeItemID
		public static eStoreConsumeItemID GiftItemID_To_StoreConsumeItemID( eGiftItemID itemID )
		{
			// Only these five items exist on both sides; any other gift id, GiftPoint for example,
			// has no store equivalent.
			switch( itemID )
			{
			case eGiftItemID.eGiftItemID_IncrementTime :
				return eStoreConsumeItemID.eStoreConsumeItemID_IncrementTime;
			case eGiftItemID.eGiftItemID_FeverSpeedUp :
				return eStoreConsumeItemID.eStoreConsumeItemID_FeverSpeedUp;
			case eGiftItemID.eGiftItemID_ItemBoxUp :
				return eStoreConsumeItemID.eStoreConsumeItemID_ItemBoxUp;
			case eGiftItemID.eGiftItemID_FeverStart :
				return eStoreConsumeItemID.eStoreConsumeItemID_FeverStart;
			case eGiftItemID.eGiftItemID_SpecializeSports :
				return eStoreConsumeItemID.eStoreConsumeItemID_SpecializeSports;
			}

			// Falling back to Invalid instead of throwing means the caller has to check for
			// Invalid before using the result.
			return eStoreConsumeItemID.eStoreConsumeItemID_Invalid;
		}
		// StoreConsumeItemID -> GiftItemID
		public static eGiftItemID StoreConsumeItemID_To_GiftItemID( eStoreConsumeItemID itemID )
		{
			// The exact inverse of the method above. An item added to one switch must be added to
			// the other as well, or the round trip breaks.
			switch( itemID )
			{
			case eStoreConsumeItemID.eStoreConsumeItemID_IncrementTime :
				return eGiftItemID.eGiftItemID_IncrementTime;
			case eStoreConsumeItemID.eStoreConsumeItemID_FeverSpeedUp :
				return eGiftItemID.eGiftItemID_FeverSpeedUp;
			case eStoreConsumeItemID.eStoreConsumeItemID_ItemBoxUp :
				return eGiftItemID.eGiftItemID_ItemBoxUp;
			case eStoreConsumeItemID.eStoreConsumeItemID_FeverStart :
				return eGiftItemID.eGiftItemID_FeverStart;
			case eStoreConsumeItemID.eStoreConsumeItemID_SpecializeSports :
				return eGiftItemID.eGiftItemID_SpecializeSports;
			}

			// A store id with no gift equivalent comes back as Invalid, so callers must check for
			// it.
			return eGiftItemID.eGiftItemID_Invalid;
		}
	}

	//Convert GMKey To string
	public class GMEventKey
	{
		/// <summary>
		/// The names of server settings. Each value is the same text as its constant name, so a
		/// renamed constant must keep its string value or the setting lookup will stop matching.
		/// </summary>
		public const string GiftPoint_Recommend 	= "GiftPoint_Recommend";		// 디바이스메모리
		public const string GiftPoint_Boast			= "GiftPoint_Boast";		// 디바이스메모리
		public const string GiftPoint_SendStamina	= "GiftPoint_SendStamina";		// 디바이스메모리
		public const string GiftPoint_EashSportsPlay= "GiftPoint_EashSportsPlay";		// 유저계정정보 + Sports타입별
		public const string DailyLimitCnt_Boast		= "DailyLimitCnt_Boast";	// 유저계정정보
		public const string DailyLimitCnt_SendStamina = "DailyLimitCnt_SendStamina";	// 유저계정정보
		public const string DailyLimitCnt_EashSportsPlay= "DailyLimitCnt_EashSportsPlay";	// 유저계정정보 + Sports타입별
		public const string SocialPetExp_Recommend		= "SocialPetExp_Recommend";
		public const string SocialPetExp_Boast			= "SocialPetExp_Boast";
		public const string SocialPetExp_SendStamina	= "SocialPetExp_SendStamina";
		public const string SummonMercenaryPoint	= "SummonMercenaryPoint";
		public const string MercenaryCoolTime		= "MercenaryCoolTime";
		public const string FriendMercenaryCoolTime	= "FriendMercenaryCoolTime";		
		public const string StaminaRecoverySec		= "StaminaRecoverySec";		
		public const string SendStaminaDelayTime	= "SendStaminaDelayTime";		// 스테미나 보내고 난 후 딜레이	
		public const string MaxStaminaCnt			= "MaxStaminaCnt";			// 게임종료펼쳐짐버튼부분에 표시
		public const string CashShop_IncrementMaxStaminaCashCost = "CashShop_IncrementMaxStaminaCashCost";
		public const string BuyChar_DefaultLev			= "BuyChar_DefaultLev";		// 유저계정정보 + Sports타입별
		public const string BuyEquip_DefaultLev			= "BuyEquip_DefaultLev";	// Sports타입별					
		public const string EquipDurabilityMax		= "EquipDurabilityMax";				// 장비내구도	
		public const string EquipRepairGameMoney	= "EquipRepairGameMoney";				// 장비 내구도 수리비	
		public const string RecommendDefaultStaminaCnt = "RecommendDefaultStaminaCnt";	// 첫 추천시 주어지는 스테미나갯수
		public const string FinalMatchItemGameMoney	= "FinalMatchItemGameMoney";				// 대표경기 아이템 비용	
		public const string FinalMatchItemCash		= "FinalMatchItemCash";					// 대표경기 아이템 사용처리 한번에 하기 비용	

		// 지난 주 랭킹 보상
		public const string LastWeeklyRankRewardType_Rank1		= "LastWeeklyRankRewardType_Rank1";	// 디바이스메모리
		public const string LastWeeklyRankRewardAmount_Rank1	= "LastWeeklyRankRewardAmount_Rank1";	// 디바이스메모리
		public const string LastWeeklyRankRewardType_Rank2		= "LastWeeklyRankRewardType_Rank2";	// 디바이스메모리
		public const string LastWeeklyRankRewardAmount_Rank2	= "LastWeeklyRankRewardAmount_Rank2";	// 디바이스메모리
		public const string LastWeeklyRankRewardType_Rank3		= "LastWeeklyRankRewardType_Rank3";	// 유저계정정보 + Sports타입별
		public const string LastWeeklyRankRewardAmount_Rank3	= "LastWeeklyRankRewardAmount_Rank3";	// 유저계정정보 + Sports타입별
		// 스페셜 버프 관련
		public const string RandBuffRate_A			= "RandBuffRate_A";				// 럭키럭키 버프 뽑힐 확률 (A) 
		public const string RandBuffRate_B			= "RandBuffRate_B";				// 럭키럭키 버프 뽑힐 확률 (B) 
		public const string RandBuffRate_C			= "RandBuffRate_C";				// 럭키럭키 버프 뽑힐 확률 (C) 
		public const string BonusBuff_Grade_1_KeepTime = "BonusBuff_Grade_1_KeepTime";		// 보너스 버프 (1) 능력치 유지 시간
		public const string BonusBuff_Grade_2_KeepTime = "BonusBuff_Grade_2_KeepTime";		// 보너스 버프 (2) 능력치 유지 시간
		public const string BonusBuff_Grade_3_KeepTime = "BonusBuff_Grade_3_KeepTime";		// 보너스 버프 (3) 능력치 유지 시간
		public const string BonusBuff_Grade_4_KeepTime = "BonusBuff_Grade_4_KeepTime";		// 보너스 버프 (4) 능력치 유지 시간
		public const string BonusBuff_Grade_5_KeepTime = "BonusBuff_Grade_5_KeepTime";		// 보너스 버프 (5) 능력치 유지 시간

		/// <summary>
		/// The key embeds the store product id; the comment gives the diamond amount sold.
		/// </summary>
		public const string CashShop_com_valredor_sportsdiamond_b	= "CashShop_com_valredor_sportsdiamond_b";	// 다이아 판매 아이템(360다이아)	
		public const string CashShop_com_valredor_sportsdiamond_c	= "CashShop_com_valredor_sportsdiamond_c";	// 다이아 판매 아이템(840다이아)	
		public const string CashShop_com_valredor_sportsdiamond_d	= "CashShop_com_valredor_sportsdiamond_d";	// 다이아 판매 아이템(1800다이아)	
		public const string CashShop_com_valredor_sportsdiamond_e	= "CashShop_com_valredor_sportsdiamond_e";	// 다이아 판매 아이템(4800다이아)	
		public const string CashShop_com_valredor_sportsdiamond_f	= "CashShop_com_valredor_sportsdiamond_f";	// 다이아 판매 아이템(7500다이아)	
		public const string CashShop_com_valredor_sportsdiamond_g	= "CashShop_com_valredor_sportsdiamond_g";	// 다이아 판매 아이템(26000다이아)	
	}
}
