using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// League rules per sport and league from the league table: default score, stamina per game,
/// difficulty, and what unlocks the league (plays of the sport and the player's level, or enough
/// friends invited since the leagues came).
/// </summary>
public class SportLeague
{
	/// <summary>
	/// The league table ships as a tab-separated text resource: sport, league, default score,
	/// stamina per game, plays, level and invites that unlock it, difficulty in thousandths.
	/// </summary>
	public const string sportleagueinfo_resource = "SportLeague";

	class LeagueInfo
	{
		public int		defaultScore;
		public int		consumeStaminaCnt;
		public int		conditionPlayCnt;
		public int		conditionLevel;
		public int		conditionRecommendCnt;
		public float	difficulty;
	}

	private Dictionary<CommonDefine.Game, Dictionary<CommonDefine.GameSportLeague, LeagueInfo>> m_dictLeagueInfo = new Dictionary<CommonDefine.Game, Dictionary<CommonDefine.GameSportLeague, LeagueInfo>>();

	public void LoadSportLeagueInfo()
	{
		TextAsset table				= Resources.Load<TextAsset>( sportleagueinfo_resource );

		m_dictLeagueInfo.Clear();
		foreach( string line in table.text.Split( '\n' ) )
		{
			if( line.Trim().Length == 0 || line.StartsWith( "#" ) ) continue;
			string[] node = line.Trim().Split( '\t' );
			CommonDefine.Game				game		= (CommonDefine.Game)Convert.ToInt32( node[0] );
			CommonDefine.GameSportLeague	league		= (CommonDefine.GameSportLeague)Convert.ToInt32( node[1] );
			LeagueInfo						leagueInfo	= new LeagueInfo();
			leagueInfo.defaultScore						= Convert.ToInt32( node[2] );
			leagueInfo.consumeStaminaCnt				= Convert.ToInt32( node[3] );
			leagueInfo.conditionPlayCnt					= Convert.ToInt32( node[4] );
			leagueInfo.conditionLevel					= Convert.ToInt32( node[5] );
			leagueInfo.conditionRecommendCnt			= Convert.ToInt32( node[6] );
			// The table stores the difficulty in thousandths, so 1500 becomes 1.5.
			leagueInfo.difficulty						= Convert.ToInt32( node[7] ) / 1000f;

			if( !m_dictLeagueInfo.ContainsKey( game ) )
			{
				m_dictLeagueInfo.Add( game, new Dictionary<CommonDefine.GameSportLeague, LeagueInfo>() );
			}
			m_dictLeagueInfo[game][league] = leagueInfo;
		}
	}

	/// <summary>
	/// A league the table does not hold has no cost and no condition.
	/// </summary>
	private LeagueInfo GetLeagueInfo(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
	{
		Dictionary<CommonDefine.GameSportLeague, LeagueInfo> leagues;
		LeagueInfo leagueInfo;
		if( m_dictLeagueInfo.TryGetValue( game, out leagues ) && leagues.TryGetValue( sportLeague, out leagueInfo ) )
			return leagueInfo;

		return new LeagueInfo();
	}

	public int GetDefaultScore(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
	{
		return GetLeagueInfo( game, sportLeague ).defaultScore;
	}

	public int GetConsumeStaminaCnt(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
	{
		return GetLeagueInfo( game, sportLeague ).consumeStaminaCnt;
	}

	public int GetConditionPlayCnt(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
	{
		return GetLeagueInfo( game, sportLeague ).conditionPlayCnt;
	}

	public int GetConditionLevel(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
	{
		return GetLeagueInfo( game, sportLeague ).conditionLevel;
	}

	public float GetDifficulty(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
	{
		return GetLeagueInfo( game, sportLeague ).difficulty;
	}

	/// <summary>
	/// The play and level condition alone.
	/// </summary>
	public bool IsConditionSportUnlock(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague, int playCount, int level, int recommendCount)
	{
		LeagueInfo leagueInfo = GetLeagueInfo( game, sportLeague );
		return playCount >= leagueInfo.conditionPlayCnt && level >= leagueInfo.conditionLevel;
	}

	/// <summary>
	/// Open when the play and level condition is met, or when enough friends were invited.
	/// </summary>
	public bool IsUnlock(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague, int playCount, int level, int recommendCount)
	{
		LeagueInfo leagueInfo = GetLeagueInfo( game, sportLeague );
		if( leagueInfo.conditionRecommendCnt > 0 && recommendCount >= leagueInfo.conditionRecommendCnt )
			return true;

		return IsConditionSportUnlock( game, sportLeague, playCount, level, recommendCount );
	}
}
