using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's social pet: its level and experience, and per level of the pet table (read on
/// first use) the experience needed, the game money it saves a minute and its reward count.
/// </summary>
public class SocialPetInfoManager
{
	#region 파일 이름(소셜펫 정보)

	/// <summary>
	/// The pet table ships as a tab-separated text resource: level, experience to the next level,
	/// game money saved a minute, reward count.
	/// </summary>
	public const string socialpetinfo_resource = "SocialPet";
	#endregion

	class LevelInfo
	{
		public int	needExp;
		public int	saveGameMoney;
		public int	rewardCnt;
	}

	#region 멤버 변수

	private static SocialPetInfoManager m_instance;

	private Dictionary<int, LevelInfo>	m_dictLevelInfo;
	private int							m_iLevel;
	private int							m_iExp;
	#endregion

	public static SocialPetInfoManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new SocialPetInfoManager();
			}

			return m_instance;
		}
	}

	private void LoadLevelInfo()
	{
		TextAsset table				= Resources.Load<TextAsset>( socialpetinfo_resource );

		Dictionary<int, LevelInfo> dict = new Dictionary<int, LevelInfo>();
		foreach( string line in table.text.Split( '\n' ) )
		{
			if( line.Trim().Length == 0 || line.StartsWith( "#" ) ) continue;
			string[] node = line.Trim().Split( '\t' );
			int			lev			= Convert.ToInt32( node[0] );
			LevelInfo	levelInfo	= new LevelInfo();
			levelInfo.needExp		= Convert.ToInt32( node[1] );
			levelInfo.saveGameMoney	= Convert.ToInt32( node[2] );
			levelInfo.rewardCnt		= Convert.ToInt32( node[3] );
			dict[lev]				= levelInfo;
		}

		m_dictLevelInfo = dict;
	}

	private LevelInfo GetLevelInfo(int level)
	{
		if( m_dictLevelInfo == null )
		{
			LoadLevelInfo();
		}

		LevelInfo levelInfo;
		return m_dictLevelInfo.TryGetValue( level, out levelInfo ) ? levelInfo : null;
	}

	#region 소셜펫

	public void SetSocialPet(int level, int exp)
	{
		m_iLevel	= level;
		m_iExp		= exp;
	}

	public void SetSocialPetExp(int exp)
	{
		m_iExp = exp;
	}

	public int GetSocialPetLevel()
	{
		return m_iLevel;
	}

	public int GetSocialPetExp()
	{
		return m_iExp;
	}

	/// <summary>
	/// The experience the current level needs for the next; -1 at the top level, which has no next.
	/// </summary>
	public int GetSocialPetMaxExp()
	{
		if( GetLevelInfo( m_iLevel + 1 ) == null )
			return -1;

		LevelInfo levelInfo = GetLevelInfo( m_iLevel );
		return ( levelInfo != null ) ? levelInfo.needExp : -1;
	}

	public int GetSocialPetSaveGameMoney()
	{
		return GetSaveGameMoney( m_iLevel );
	}

	/// <summary>
	/// Game money saved a minute at the level; 0 for a level the table does not hold.
	/// </summary>
	public int GetSaveGameMoney(int level)
	{
		LevelInfo levelInfo = GetLevelInfo( level );
		return ( levelInfo != null ) ? levelInfo.saveGameMoney : 0;
	}

	public int GetRewardCnt(int level)
	{
		LevelInfo levelInfo = GetLevelInfo( level );
		return ( levelInfo != null ) ? levelInfo.rewardCnt : 0;
	}
	#endregion
}
