using CheerySportsCommon;

namespace BraveRix
{
	/// <summary>
	/// Values are explicit, so reordering members does not change the codes.
	/// </summary>
	public enum eAppID
	{
		eAppID_Invalid = -1,						//[2016-09-18] 기존값 0부터 시작해서 invalid 상수를 추가함
		eAppID_CheerySports = 0,
		eAppID_HellGate = 1,
		eAppID_HalloWeen = 2,
		eAppID_GunZombie2forGlu = 3,				//[2016-09-28] 기존엔 보이지 않았지만, cs 소스상에는 있었음.
		eAppID_ZZBforKakao = 4,
		eAppID_ZZBforFaceBook = 5,
		eAppID_Muhansangsa = 6,
		eAppID_WinterSports = 7,
		eAppID_BowlingKing = 8,
		eAppID_Count = 9,
	}

	public enum eOSType
	{
		eOSType_Invalid = -1,				//[2016-09-18] 기존값 0부터 시작해서 invalid 상수를 추가함
		eOSType_Android = 0,
		eOSType_IOS = 1,
		eOSType_Count = 2,
	}

	/// <summary>
	/// Order differs from eOSType: iOS is 0 here but Android is 0 there, so the two never convert
	/// by cast.
	/// </summary>
	public enum ePushOSType
	{
		ePushOSType_Invalid = -1,
		ePushOSType_IOS = 0,				//[2016-11-03] 볼링왕 낙원, 본래 값 0
		ePushOSType_Android = 1,			//[2016-11-03] 볼링왕 낙원, 본래 값 1
		ePushOSType_Count = 2,				//[2016-11-03] 볼링왕 낙원, 본래 값 2
	}

	public enum ePushOnOff
	{
		ePushOnOff_OFF = 0,			//[2016-11-03] 볼링왕 낙원, 본래 값 0
		ePushOnOff_ON = 1,			//[2016-11-03] 볼링왕 낙원, 본래 값 1
	}

	public enum ePushTextID
	{
		ePushTextID_Invalid = -1,		//[2016-09-18] 기존값 0부터 시작해서 invalid 상수를 추가함
		ePushTextID_ChangeRanking = 0,
		ePushTextID_Count = 1,			//[2016-11-03] 볼링왕 낙원, 본래 값 1
	}
	
	public enum eStoreType
	{
		eStoreType_Invalid = -1,	//[2016-09-18] 기존값 0부터 시작해서 invalid 상수를 추가함	
		/// <summary>
		/// Android is implicitly 0, IOS 1, Tstore 2, NaverApp 3.
		/// </summary>
		eStoreType_Android,
		eStoreType_IOS,
		eStoreType_Tstore,
		eStoreType_NaverApp,	//[2016-09-28] 본래 값은 "LgstaoreApp"이었으나, 호출된 로직을 보니 NaverApp으로 변경되어야 하는 것으로 보임.
		eStoreType_Count,
	}

	/// <summary>
	/// Successed is 1 by position after Invalid at 0, matching the value noted beside it.
	/// </summary>
	public enum eVersionCheckErrorCode
	{
		eVersionCheckErrorCode_Invalid = 0,			//[2016-09-18] 기존에 보이지는 않았지만, 개별 소스코드 값에 있었음.	
		eVersionCheckErrorCode_Common_Successed,	//[2016-09-18] 기존값 1
		eVersionCheckErrorCode_Failed_Unknow,		//[2016-09-18] 기존값 2
		eVersionCheckErrorCode_Failed_LowClientVersion,		//[2016-09-18] 기존값 3
	}

	public enum eVersionCheckType
	{
		eVersionCheckType_Invalid = -1,		//[2016-09-18] 기존값 0부터 시작해서 invalid 상수를 추가함
		eVersionCheckType_LowVersion = 0,
		eVersionCheckType_NormalVersion,
		eVersionCheckType_HighVersion,
		eVersionCheckType_Count,
	}
}
