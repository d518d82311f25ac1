/*
 * Loads two encrypted reference tables from the persistent data folder, decrypts each and parses
 * it as XML, then answers lookups from the cached results. The constructor runs LoadLevelInfo
 * before LoadEquipmentInfo, so both tables are in memory once Instance is first touched. Both
 * files must already exist by then, or File.ReadAllBytes throws. Level data sits in
 * per-equipment-type lists indexed by level, which back the cost and rate getters, while equipment
 * rows are keyed by ID. A limited-sale countdown is kept as an absolute end time.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.IO;
using System.Xml;

public class EquipmentInfoManager
{
	public const string		equipinfo_filename = "_RefEquip.xts";
	public const string		levelinfo_filename = "_RefEquipLevUp.xts";

	/// <summary>
	/// One parsed row of the level-up table, already scaled: scoreBonus01 is the raw value divided
	/// by 1000, and both rates are divided by 10.
	/// </summary>
	private class LevelInfo
	{
		public float			scoreBonus01;
		public int				gameMoney;
		public int				restoreCash;
		public int				defenceLevelDownCash;
		public int				assistLevelUpCash;
		public int				assistLevelUpRate;
		public int				LevelUpRate;

		public LevelInfo(float _scoreBonus01, int _gameMoney, int _restoreCash, int _defenceLevelDownCash, int _assistLevelUpCash, int _assistLevelUpRate, int _LevelUpRate)
		{
			scoreBonus01			= _scoreBonus01;
			gameMoney				= _gameMoney;
			restoreCash				= _restoreCash;
			defenceLevelDownCash	= _defenceLevelDownCash;
			assistLevelUpCash		= _assistLevelUpCash;
			assistLevelUpRate		= _assistLevelUpRate;
			LevelUpRate				= _LevelUpRate;
		}
	}

	/// <summary>
	/// Holds an absolute end moment on the TimeHelper.realtimeSinceStartup clock, not a remaining
	/// duration; LimitSalesEquipEndTime converts it back.
	/// </summary>
	private	float											m_limitSalesEquipEndTime;
	private static EquipmentInfoManager						m_instance;
	private	Dictionary<CommonDefine.Game, string>					m_dictDefaultResource			= new Dictionary<CommonDefine.Game, string>();
	/// <summary>
	/// For each equipment type, a list whose index is the level. Gaps left by missing levels hold
	/// null, so Count - 1 is the highest level seen.
	/// </summary>
	private Dictionary<int, List<LevelInfo>>				m_dictLevelUpInfo				= new Dictionary<int, List<LevelInfo>>();
	private Dictionary<int, EquipmentInfo>					m_dictEquipmentInfo				= new Dictionary<int, EquipmentInfo>();


	public EquipmentInfoManager()
	{
		LoadLevelInfo();
		LoadEquipmentInfo();
	}

	/// <summary>
	/// Created on first access and reused afterwards, so both file loads run once.
	/// </summary>
	public static EquipmentInfoManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new EquipmentInfoManager();
			}

			return m_instance;
		}
	}

	private void LoadLevelInfo()
	{
		byte[]	info				= File.ReadAllBytes( LevelInfoFilePath );
		MemoryStream xml			= new MemoryStream(CheerySportsCommon.XtsDecrypt.Decrypt(info));
		XmlDocument xmldoc			= new XmlDocument();
		xmldoc.Load( xml );

		// Every child element read below is required. A missing element makes SelectSingleNode
		// return null and the InnerText access throw, and non-numeric text makes Convert throw
		// FormatException.
		XmlNodeList nodeList		= xmldoc.SelectNodes( "_RefEquipLevUp/Node" );

		foreach( XmlNode node in nodeList )
		{
			int			equipType				= Convert.ToInt32( node.SelectSingleNode( "EquipType" ).InnerText );
			int			lev						= Convert.ToInt32( node.SelectSingleNode( "Lev" ).InnerText );
			// Scaling example: ScoreBonus 250 becomes 0.25, and SuccessProbability 755 becomes 75
			// because the integer division drops the remainder.
			float			scoreBonus01			= (float)Convert.ToDouble( node.SelectSingleNode( "ScoreBonus" ).InnerText ) / 1000;
			int			gameMoney				= Convert.ToInt32( node.SelectSingleNode( "GameMoneyCost" ).InnerText );
			int			restoreCash				= Convert.ToInt32( node.SelectSingleNode( "RestoreCashCost" ).InnerText );
			int			defenceLevelDownCash	= Convert.ToInt32( node.SelectSingleNode( "PreventLevDownCashCost" ).InnerText );
			int			assistLevelUpCash		= Convert.ToInt32( node.SelectSingleNode( "AssistLevUpCashCost" ).InnerText );
			int			assistLevelUpRate		= Convert.ToInt32( node.SelectSingleNode( "AssistLevUpSuccessProbability" ).InnerText ) / 10;
			int			LevelUpRate				= Convert.ToInt32( node.SelectSingleNode( "SuccessProbability" ).InnerText ) / 10;

			LevelInfo	levelInfo				= new LevelInfo( scoreBonus01, gameMoney, restoreCash, defenceLevelDownCash, assistLevelUpCash, assistLevelUpRate, LevelUpRate );

			if( !m_dictLevelUpInfo.ContainsKey(equipType) )
			{
				m_dictLevelUpInfo.Add( equipType, new List<LevelInfo>() );
			}
			List<LevelInfo>		list					= m_dictLevelUpInfo[equipType];

			// Grows the list with null placeholders up to index lev. Example: for rows with Lev 1
			// and then Lev 3, the list becomes [null, L1] and then [null, L1, null, L3]. A
			// repeated level overwrites the earlier row, so the last one in the file wins.
			if ( list.Count < ( lev + 1 ) )
			{
				int lackCount = ( lev - list.Count + 1 );
				for( int i = 0; i < lackCount; ++i )
				{
					list.Add( null );
				}
			}
			list[lev] = levelInfo;
		}
	}
	
	private void LoadEquipmentInfo()
	{
	    byte[]	infoBytes				= File.ReadAllBytes( EquipmentInfoFilePath );
	    MemoryStream xml			= new MemoryStream(CheerySportsCommon.XtsDecrypt.Decrypt(infoBytes));
	    XmlDocument xmldoc			= new XmlDocument();
	    xmldoc.Load( xml );

	    XmlNodeList nodeList		= xmldoc.SelectNodes( "_RefEquip/Node" );

		foreach( XmlNode node in nodeList )
		{
			int							id					= Convert.ToInt32( node.SelectSingleNode( "ID" ).InnerText );
			string						name				= Convert.ToString( node.SelectSingleNode( "Name" ).InnerText );
			int							equipType			= Convert.ToInt32( node.SelectSingleNode( "EquipType" ).InnerText );
			CommonDefine.Game							game				= (CommonDefine.Game)( Convert.ToInt32( node.SelectSingleNode( "SportsType" ).InnerText ) );
			int							storeIndex			= Convert.ToInt32( node.SelectSingleNode( "StoreIndex" ).InnerText );

			int							equipIdNeed			= Convert.ToInt32( node.SelectSingleNode( "ConditionHaveEquipID" ).InnerText );

			CommonDefine.CostType						costType			= (CommonDefine.CostType)( Convert.ToInt32( node.SelectSingleNode( "CostType" ).InnerText) );
			int							cost				= Convert.ToInt32( node.SelectSingleNode( "Cost" ).InnerText );

			CommonDefine.CostType						ignoreCostType		= (CommonDefine.CostType)( Convert.ToInt32( node.SelectSingleNode( "IgnoreCostType" ).InnerText ) );
			int							ignoreCost			= Convert.ToInt32( node.SelectSingleNode( "IgnoreCost" ).InnerText );

			CommonDefine.SalesType						salesType			= (CommonDefine.SalesType)( Convert.ToInt32( node.SelectSingleNode( "SalesType" ).InnerText ) );
			int							assetID				= Convert.ToInt32( node.SelectSingleNode( "AssetID" ).InnerText );

			string						desc				= Convert.ToString( node.SelectSingleNode( "Desc" ).InnerText );
			// Turns the two-character sequence backslash-n stored in the text into a real line
			// break.
			desc											= desc.Replace( "\\n", "\n" );
			EquipmentInfo.SkillType						skillType			= (EquipmentInfo.SkillType)( Convert.ToInt32( node.SelectSingleNode( "SkillID" ).InnerText ) );
			float							skillValue			= Convert.ToInt32( node.SelectSingleNode( "SkillEffectValue" ).InnerText );
			CommonDefine.StoreItemCondition 				itemCondition		= (CommonDefine.StoreItemCondition)( Convert.ToInt32( node.SelectSingleNode( "IsNew" ).InnerText ) );
			// Only the exact value 1 counts as shown; 0, 2 or any other number gives false.
			bool						isShowStore			= 1 == Convert.ToInt32( node.SelectSingleNode( "IsShowStore" ).InnerText );

			// For these four skill types the stored integer is in thousandths, so 150 becomes
			// 0.15. All other skill types keep the raw value.
			switch( skillType )
			{
			case EquipmentInfo.SkillType.GameMoneyUp:
			case EquipmentInfo.SkillType.ExpUp:
			case EquipmentInfo.SkillType.FeverGaugeUp:
			case EquipmentInfo.SkillType.ItemPercentUp:
				skillValue										/= 1000;
				break;
			default:
				break;
			}
			EquipmentInfo				info				= new EquipmentInfo( id, name, equipType, game, storeIndex, equipIdNeed, costType, cost, ignoreCostType, ignoreCost, salesType, assetID, skillType, skillValue, desc, itemCondition, isShowStore );

			// Rows with a repeated ID are dropped, so the first row in the file wins.
			if( !m_dictEquipmentInfo.ContainsKey( id ) )
			{
				m_dictEquipmentInfo.Add( id, info );
			}
		}
	}

	/// <summary>
	/// Returns null for an unknown ID instead of throwing.
	/// </summary>
	public EquipmentInfo GetEquipmentInfo( int id )
	{
		if( !m_dictEquipmentInfo.ContainsKey( id ) )
		{
			return null;
		}

		return m_dictEquipmentInfo[ id ];
	}

	/// <summary>
	/// Highest level index, Count - 1; with the list [null, L1, null, L3] this is 3. An equipType
	/// absent from the table makes this indexer, and those in the getters below, throw
	/// KeyNotFoundException.
	/// </summary>
	public int GetMaxLevel( int equipType )
	{
		return m_dictLevelUpInfo[equipType].Count - 1;
	}

	/// <summary>
	/// Also true for any level above the table's top.
	/// </summary>
	public bool IsMaxLevel( int equipType, int level )
	{
		return level >= GetMaxLevel( equipType );
	}

	public float GetScoreBonus01( int equipType, int level )
	{
		return m_dictLevelUpInfo[equipType][level].scoreBonus01;
	}

	/// <summary>
	/// Level 0 or below and levels past the table both give 0. The three cash getters that follow
	/// use the same bounds.
	/// </summary>
	public int GetLevelUpGameMoney( int equipType, int level )
	{
		if( level <= 0 || level >= m_dictLevelUpInfo[equipType].Count ) return 0;
		return m_dictLevelUpInfo[equipType][level].gameMoney;
	}

	public int GetRestoreCash( int equipType, int level )
	{
		if( level <= 0 || level >= m_dictLevelUpInfo[equipType].Count ) return 0;
		return m_dictLevelUpInfo[equipType][level].restoreCash;
	}

	public int GetDefenceLevelDownCash( int equipType, int level )
	{
		if( level <= 0 || level >= m_dictLevelUpInfo[equipType].Count ) return 0;
		return m_dictLevelUpInfo[equipType][level].defenceLevelDownCash;
	}

	public int GetAssistLevelUpCash( int equipType, int level )
	{
		if( level <= 0 || level >= m_dictLevelUpInfo[equipType].Count ) return 0;
		return m_dictLevelUpInfo[equipType][level].assistLevelUpCash;
	}

	/// <summary>
	/// Unlike the cost getters, level 0 or below yields 100, while a level past the table yields 0.
	/// GetLevelUpRate follows the same rule.
	/// </summary>
	public int GetAssistLevelUpRate( int equipType, int level )
	{
		if( level <= 0 ) return 100;
		if( level >= m_dictLevelUpInfo[equipType].Count ) return 0;
		return m_dictLevelUpInfo[equipType][level].assistLevelUpRate;
	}

	public int GetLevelUpRate( int equipType, int level )
	{
		if( level <= 0 ) return 100;
		if( level >= m_dictLevelUpInfo[equipType].Count ) return 0;
		return m_dictLevelUpInfo[equipType][level].LevelUpRate;
	}

	public string GetDefaultResource( CommonDefine.Game game )
	{
		return m_dictDefaultResource[game];
	}

	/// <summary>
	/// Copies the keys into a new array, in dictionary enumeration order rather than sorted.
	/// </summary>
	public int[] GetTotalEquipmentId()
	{
		List<int>					dictKey		= new List<int>();
		foreach( int equipId in m_dictEquipmentInfo.Keys )
		{
			dictKey.Add( equipId );
		}

		return dictKey.ToArray();
	}

	/// <summary>
	/// Keeps only equipment whose GameType equals gameType. Returns an empty array when none match.
	/// </summary>
	public int[] GetGameTotalEquipmentId(CommonDefine.Game gameType)
	{
		List<int>					dictKey		= new List<int>();
		foreach( KeyValuePair<int,EquipmentInfo> pair in m_dictEquipmentInfo )
		{
			if( pair.Value.GameType == gameType )
				dictKey.Add( pair.Key );
		}
		
		return dictKey.ToArray();
	}

	/// <summary>
	/// Stores remainTime added to the current clock reading. Example: remainTime 60 at a reading of
	/// 100 stores 160.
	/// </summary>
	public void SetLimitSalesEquipEndTime( float remainTime )
	{
		m_limitSalesEquipEndTime		= remainTime + TimeHelper.realtimeSinceStartup;
	}

	/// <summary>
	/// Time left until the stored end, clamped at zero. With an end of 160, a reading of 130 gives
	/// 30 and a reading of 200 gives 0.
	/// </summary>
	public float LimitSalesEquipEndTime
	{
		get
		{
			return Mathf.Max( 0, m_limitSalesEquipEndTime - TimeHelper.realtimeSinceStartup );
		}
	}

	private string LevelInfoFilePath
	{
		get
		{
			return Path.Combine(Application.persistentDataPath, levelinfo_filename );
		}
	}

	private string EquipmentInfoFilePath
	{
		get
		{
			return Path.Combine(Application.persistentDataPath, equipinfo_filename );
		}
	}
}
