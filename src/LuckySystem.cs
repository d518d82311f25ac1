/*
 * Triggers lucky events for a sport league at a fixed turn interval and picks their type by
 * weight. InitLuckySystem selects the configuration for the league and starts the count at 1. Each
 * UpdateLuckyCount adds one and, when the count is a multiple of luckyCount, draws a LuckyType by
 * createRate into MakeLuckyType. GetBonusScore returns the bonusRate configured for a type.
 */
using System;
using UnityEngine;

public class LuckySystem : MonoBehaviourObject {

	#region SubClass

	public enum LuckyType
	{
		None	= -1,

		TypeA	= 0,
		TypeB	= 1,
	}

	[Serializable]
	public class LuckyInfo
	{
		public CommonDefine.GameSportLeague sportLeague = CommonDefine.GameSportLeague.None;
		public int luckyCount = 0;
		public LuckyItemInfo[] luckyItemInfo;

	}

	[Serializable]
	public class LuckyItemInfo
	{
		public LuckyType luckyType = LuckyType.None;
		public float bonusRate = 0.0f;		//획득점수 증가
		public float createRate = 0.0f;		//LuckyType별 발생되는 획득률
	}

	#endregion

	public LuckyInfo[] luckyInfo;


	private int m_iLuckyCount = 0;

	private CommonDefine.GameSportLeague m_SportLeague = CommonDefine.GameSportLeague.None;
	private LuckyInfo m_LuckyInfo;

	private LuckyType m_MakeLuckyType = LuckyType.None;

	#region Proregy

	public bool IsLuckyInfo 
	{
		get { return (null != m_LuckyInfo); }
	}

	public LuckyType MakeLuckyType 
	{
		get { return m_MakeLuckyType; }
	}
	#endregion

	public void InitLuckySystem(CommonDefine.GameSportLeague sportLeague)
	{
		m_iLuckyCount = 1;
		m_SportLeague = sportLeague;
		m_LuckyInfo = GetLuckyInfo(sportLeague);
	}

	public bool IsLuckySystem(CommonDefine.GameSportLeague sportLeague)
	{
		foreach (LuckyInfo item in luckyInfo) 
		{
			if (item.sportLeague == sportLeague)
				return true;
		}

		return false;
	}

	public void UpdateLuckyCount()
	{
		if (IsLuckyInfo == true)
		{
			m_iLuckyCount++;

			MakeLucky();
		}
	}

	public bool IsMakeLucky()
	{
		// luckyCount must be nonzero, as it is the divisor. With luckyCount 3 the count runs 2, 3,
		// 4 after updates, so events fire at 3, 6 and so on.
		if (IsLuckyInfo == true && (m_iLuckyCount % m_LuckyInfo.luckyCount == 0))
			return true;

		return false;
	}
	
	public float GetBonusScore(LuckyType luckyType)
	{
		// Returns 0 when no league configuration was found or no entry has the type.
		if (IsLuckyInfo == true)
		{
			foreach (LuckyItemInfo luckyItem in m_LuckyInfo.luckyItemInfo) 
			{
				if (luckyItem.luckyType == luckyType)
					return luckyItem.bonusRate;
			}
		}

		return 0.0f;
	}

	private LuckyType MakeLucky()
	{
		if (IsMakeLucky() == true)
		{
			// Reset only when an event fires; on other turns MakeLuckyType keeps its last value.
			m_MakeLuckyType = LuckyType.None;

			float fltotRate = 0;
			foreach(LuckyItemInfo luckyItem in m_LuckyInfo.luckyItemInfo)
			{
				fltotRate += luckyItem.createRate;
			}

			float startRange = 0;

			float random = UnityEngine.Random.Range(0, fltotRate);
			
			foreach(LuckyItemInfo luckyItem in m_LuckyInfo.luckyItemInfo)
			{
				// Walks cumulative ranges. With TypeA 0.3 and TypeB 0.7 (total 1.0), a draw of 0.5
				// passes TypeA since 0.3 < 0.5 and lands on TypeB, while a draw of 0.3 or less
				// picks TypeA.
				if (startRange + luckyItem.createRate < random)
				{
					startRange += luckyItem.createRate;
					continue;
				}
				else
				{
					m_MakeLuckyType = luckyItem.luckyType;
					break;
				}
			}
		}

		return m_MakeLuckyType;
	}

	#region Util
	private LuckyInfo GetLuckyInfo(CommonDefine.GameSportLeague sportLeague)
	{
		foreach (LuckyInfo item in luckyInfo) 
		{
			if (item.sportLeague == sportLeague)
				return item;
		}
		
		return null;
	}
	#endregion
}
